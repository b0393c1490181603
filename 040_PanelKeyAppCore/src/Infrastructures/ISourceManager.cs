namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ISourceManager" />.
    /// 입력 장치 제어를 추상화한다
    /// </summary>
    public interface ISourceManager
    {
        /// <summary>
        /// 소스매니저를 준비한다
        /// </summary>
        void PrepareSourceData();

        /// <summary>
        /// 다음 입력으로 전환할 수 있는지 여부
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanSwitchToNextSource();

        /// <summary>
        /// 다음 입력으로 전환한다
        /// </summary>
        void SwitchToNextSource();

        /// <summary>
        /// The IsPCSource.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsPCSource();

        /// <summary>
        /// The IsDPSource.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsDPSource();

        /// <summary>
        /// The IsExternalSource.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsExternalSource();

        /// <summary>
        /// Defines the bool is availble tv+ source or not.
        /// </summary>
        bool IsTVPlusAvailable();
    }
}
