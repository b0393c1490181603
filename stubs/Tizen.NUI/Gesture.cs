// Stand-in for the OS UI toolkit (Tizen.NUI): a gesture a detector recognised (its state and what made it).
namespace Tizen.NUI
{
    public class Gesture : BaseHandle
    {
        public enum StateType
        {
            Started,
            Continuing,
            Finished,
            Cancelled,
        }

        public enum SourceType
        {
            Touch,
            Mouse,
        }

        public Gesture() { }

        public StateType State { get; set; }

        public SourceType Source { get; set; } = SourceType.Touch;
    }
}
