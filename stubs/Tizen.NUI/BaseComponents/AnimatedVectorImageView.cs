// Stand-in for the OS UI toolkit (Tizen.NUI): a vector animation image (nothing is played).
using System;

namespace Tizen.NUI.BaseComponents
{
    public class AnimatedVectorImageView : ImageView
    {
    }
}
