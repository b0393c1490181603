namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList
    {
        /// <summary>The list's hot keys (imported by its users; no caller names one).</summary>
        public static class HotKeys
        {
        }

        /// <summary>The UI direction the list's view starts with: the list's own.</summary>
        private UIDirection InitialDirection()
        {
            return UIDirection;
        }
    }
}
