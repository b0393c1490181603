// Stand-in for the TV's UI framework (FLUX): the UI's system properties; a value set is kept and read back.
namespace Tizen.TV.FLUX
{
    /// <summary>The UI's system-wide properties, one instance for the process.</summary>
    public class SystemProperty
    {
        private static readonly SystemProperty instance = new SystemProperty();

        public static SystemProperty Instance => instance;

        /// <summary>The UI's writing direction; left to right until set.</summary>
        public UIDirection UIDirection { get; set; } = UIDirection.LTR;

        /// <summary>The accessibility high-contrast mode: the TV window library's setting (off until set).</summary>
        public bool HighContrast
        {
            get => Tizen.TV.Application.Window.AccessibilityManager.Instance.HighContrast;
            set => Tizen.TV.Application.Window.AccessibilityManager.Instance.HighContrast = value;
        }

        /// <summary>The accessibility enlarged-text mode: the TV window library's setting (off until set).</summary>
        public bool Enlarge
        {
            get => Tizen.TV.Application.Window.AccessibilityManager.Instance.Enlarge;
            set => Tizen.TV.Application.Window.AccessibilityManager.Instance.Enlarge = value;
        }
    }
}
