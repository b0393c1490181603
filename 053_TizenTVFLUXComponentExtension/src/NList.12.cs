namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList
    {
        /// <summary>The UI direction the list's view starts with: the list's own.</summary>
        private UIDirection InitialDirection()
        {
            return UIDirection;
        }
    }
}
