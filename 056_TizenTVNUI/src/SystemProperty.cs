namespace Tizen.TV.NUI
{
    /// <summary>The widgets' system-wide properties, one instance for the process; a value set is kept.</summary>
    public class SystemProperty
    {
        private static readonly SystemProperty instance = new SystemProperty();

        public static SystemProperty Instance => instance;

        /// <summary>The UI's writing direction; left to right until set.</summary>
        public UIDirection UIDirection { get; set; } = UIDirection.LTR;

        /// <summary>The accessibility enlarged-text mode; off until set.</summary>
        public bool Enlarge { get; set; }

        /// <summary>The accessibility high-contrast mode; off until set.</summary>
        public bool HighContrast { get; set; }
    }
}
