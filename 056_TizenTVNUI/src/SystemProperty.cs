namespace Tizen.TV.NUI
{
    /// <summary>The widgets' system-wide properties, one instance for the process; a value set is kept.</summary>
    public class SystemProperty
    {
        private static readonly SystemProperty instance = new SystemProperty();

        public static SystemProperty Instance => instance;

        /// <summary>The UI's writing direction; left to right until set.</summary>
        public UIDirection UIDirection { get; set; } = UIDirection.LTR;
    }
}
