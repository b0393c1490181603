/*
 * Extends Info_Area1_L_FlexH_0833D435 without adding behavior; its empty constructor only
 * implicitly runs the base parameterless constructor.
 */
using Tizen.Applications;

namespace Tizen.TV.Prism.CH_Manager
{
    public class Info_Area1_L_FlexH_0833D435Ex : Info_Area1_L_FlexH_0833D435
    {
        public Info_Area1_L_FlexH_0833D435Ex()
        {

        }
    }
}
