// Stand-in for the OS UI toolkit's motion value (Tizen.NUI.Scene3D.MotionValue): the key frames of one motion, kept.
namespace Tizen.NUI.Scene3D
{
    public class MotionValue
    {
        public MotionValue() { }

        public MotionValue(KeyFrames keyFrames)
        {
            KeyFramesValue = keyFrames;
        }

        public KeyFrames KeyFramesValue { get; set; }
    }
}
