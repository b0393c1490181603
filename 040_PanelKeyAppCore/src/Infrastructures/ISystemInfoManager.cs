using PanelKeyApp.Core.Shared;

namespace PanelKeyApp.Core.Infrastructures
{
    /// <summary>
    /// Defines the <see cref="ISystemInfoManager" />.
    /// 플랫폼 정보 및 하드웨어 제어를 추상화한다
    /// </summary>
    public interface ISystemInfoManager
    {
        /// <summary>
        /// 파워패널키가 5Way 타입인지 여부를 반환 한다
        /// </summary>
        /// <returns>TRUE : 5Way인 경우</returns>
        bool IsFiveWay();

        /// <summary>
        /// The IsPanelKeyLocked.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsPanelKeyLocked();

        /// <summary>
        /// The IsSignage.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsSignage();

        /// <summary>
        /// The IsFlip.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsFlip();

        /// <summary>
        /// The IsSero.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsSero();

        /// <summary>
        /// Defines the IsSmartMonitor.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsSmartMonitor();

        /// <summary>
        /// Defines the IsNonSmartMonitor.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsNonSmartMonitor();

        /// <summary>
        /// Defines the bool is availble tv+ source or not.
        /// </summary>
        bool IsTVPlusAvailable();

        /// <summary>
        /// The PrepareSourceData.
        /// </summary>
        void PrepareSourceData();

        /// <summary>
        /// The CanSwitchToNextSource.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanSwitchToNextSource();

        /// <summary>
        /// The SwitchToNextSource.
        /// </summary>
        void SwitchToNextSource();

        /// <summary>
        /// 키 이벤트를 전송한다
        /// </summary>
        /// <param name="keyId">The keyId<see cref="PanelKeyId"/>.</param>
        void SendKey(PanelKeyId keyId);

        /// <summary>
        /// Sends the buttompress event  for continous input start.
        /// </summary>
        /// <param name="keyId">The keyId<see cref="PanelKeyId"/>.</param>
        void SendKeyPress(PanelKeyId keyId);

        /// <summary>
        /// Sends the buttonrelease event for continous input end.
        /// </summary>
        /// <param name="keyId">The keyId<see cref="PanelKeyId"/>.</param>
        void SendKeyRelease(PanelKeyId keyId);

        /// <summary>
        /// Quit: 현제 앱종료
        /// </summary>
        void QuitApp();

        /// <summary>
        /// 채널변경이 지원되는지 여부
        /// [ACT] 기존 Autotest 에서 사용하던 CanChangeChannel 함수가 사용되지 않음
        /// 따라서 네이밍을 재정의하여 사용함
        /// </summary>
        bool CanChangeChannel();

        /// <summary>
        /// Defines the bool is game screen.
        /// </summary>
        bool IsGameScreenMonitor();

        /// <summary>
        /// GPIO를 이용해 제품의 ROTATION 각도를 반환한다.
        /// </summary>
        /// <returns>The ScreenRotationDegree<see cref="ScreenRotationDegree"/>.</returns>
        ScreenRotationDegree GetScreenRotationDegree();

        /// <summary>
        /// 시스템의 Home 앱을 Launch 한다.
        /// </summary>
        void LaunchHomeApp();

        /// <summary>
        /// 시스템의 Setting 앱을 Launch 한다.
        /// </summary>
        void LaunchSettingApp();

        /// <summary>
        /// 시스템의 Game Settings 앱을 Launch 한다.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool LaunchGameSettingApp();

        /// <summary>
        /// 시스템의 Input Source 앱을 Launch 한다.
        /// </summary>
        void LaunchSourceApp();

        /// <summary>
        /// System EyeSaverMode 앱을 Launch 한다.
        /// </summary>
        void LaunchEyeSaverModeApp();

        /// <summary>
        /// Window 의 width/Height를 취득하여 Portrait 여부 확인
        /// </summary>
        bool IsWindowPortrait();

        /// <summary>
        /// Defines the IsOsdDisplaying.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsOsdDisplaying();

        /// <summary>
        /// Defines the UnlockPanelKey.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool UnlockPanelKey();

        /// <summary>
        /// Defines the IsTtsOn.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool IsTtsOn();
    }
}
