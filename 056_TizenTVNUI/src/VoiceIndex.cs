namespace Tizen.TV.NUI
{
    /// <summary>Where a voice text points: the control and the item's place in it.</summary>
    public class VoiceIndex
    {
        public Control TargetControl;
        public int IndexOfXAxis;
        public int IndexOfYAxis;
        public int IndexOfZAxis;
    }
}
