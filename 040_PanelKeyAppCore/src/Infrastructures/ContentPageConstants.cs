namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ContentPageConstants" />.
    /// ContentPage의 x:Name으로 사용됨 CoreForm.RegisterContentPage() 함수로 등록되어있음
    /// </summary>
    public static class ContentPageConstants
    {
        #region OneWay
        /// <summary>
        /// Defines the OneWayLockContentPage.
        /// </summary>
        public const string OneWayLockContentPage = nameof(OneWayLockContentPage);

        /// <summary>
        /// Defines the OneWayGuidanceContentPage.
        /// </summary>
        public const string OneWayGuidanceContentPage = nameof(OneWayGuidanceContentPage);

        /// <summary>
        /// Defines the OneWayMenuContentPage.
        /// </summary>
        public const string OneWayMenuContentPage = nameof(OneWayMenuContentPage);
        #endregion

        #region FiveWay
        /// <summary>
        /// Defines the FiveWayLockContentPage.
        /// </summary>
        public const string FiveWayLockContentPage = nameof(FiveWayLockContentPage);

        /// <summary>
        /// Defines the FiveWayGuidanceContentPage.
        /// PanelKey Normal & TV Pure 일때 적용된다
        /// </summary>
        public const string FiveWayGuidanceContentPage = nameof(FiveWayGuidanceContentPage);

        /// <summary>
        /// Defines the FiveWayGuidanceInvisibleContentPage.
        /// PanelKey Hidden 일때 적용된다
        /// </summary>
        public const string FiveWayGuidanceInvisibleContentPage = nameof(FiveWayGuidanceInvisibleContentPage);

        /// <summary>
        /// Defines the FiveWayMenuContentPage.
        /// </summary>
        public const string FiveWayMenuContentPage = nameof(FiveWayMenuContentPage);

        /// <summary>
        /// Defines the FiveWayUIGuidanceContentPage.
        /// Fiveway guide UI contentpage
        /// </summary>
        public const string FiveWayUIGuidanceContentPage = nameof(FiveWayUIGuidanceContentPage);

        /// <summary>
        /// Defines the FiveWayUIGuidanceInvisibleContentPage.
        /// Fiveway guide UI contentpage - invisible
        /// </summary>
        public const string FiveWayUIGuidanceInvisibleContentPage = nameof(FiveWayUIGuidanceInvisibleContentPage);
        #endregion
    }
}
