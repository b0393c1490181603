namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Page names passed to SwitchTo are the ContentPageConstants values, which match the
    /// registered pages' x:Name.
    /// </summary>
    public interface INavigation
    {
        /// <summary>
        /// 지정된 페이지로 전환
        /// </summary>
        /// <param name="pageName">The pageName<see cref="string"/>.</param>
        void SwitchTo(string pageName);

        /// <summary>
        /// Open the toast.
        /// </summary>
        /// <param name="text">The text<see cref="string"/>.</param>
        /// <param name="durationInSeconds">The durationInSeconds<see cref="uint"/>.</param>
        void OpenToast(string text, uint durationInSeconds);

        /// <summary>
        /// Close the toast.
        /// </summary>
        void CloseToast();
    }
}
