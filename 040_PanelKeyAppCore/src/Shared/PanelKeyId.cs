namespace PanelKeyApp.Core.Shared
{
    /// <summary>
    /// Defines the <see cref="PanelKeyId" />.
    /// FiveWay판넬키 기준의 키 정보
    /// - FiveWayPannelKey : PanelKeyEnter, PanelKeyUp, PanelKeyDown, PanelKeyMinus, PanelKeyPlus, PanelKeyExit
    /// - OneWayPowerPannelKey : Power, ChannelUp, ChannelDown, VolumeUp, VolumeDown
    /// </summary>
    public enum PanelKeyId
    {
        /// <summary>
        /// PanelKey가 5Way일때 기본값은 Enter 이다
        /// </summary>
        PanelKeyEnter,
        /// <summary>
        /// 위화살표 버튼: Up
        /// </summary>
        PanelKeyUp,
        /// <summary>
        /// 아래화살표 버튼 : Down
        /// </summary>
        PanelKeyDown,
        /// <summary>
        /// 왼쪽 화살표 버튼: Left
        /// </summary>
        PanelKeyMinus,
        /// <summary>
        /// 오른쪽 화살표 버튼: Right
        /// </summary>
        PanelKeyPlus,
        /// <summary>
        /// PanelKey가 5Way일때 사용하지 않는다 (항상 값은 0임) -> Back 으로 매핑
        /// </summary>
        PanelKeyExit,
        /// <summary>
        /// PNK5040, PNK5041, PNK5043 에만 있는 Power 버튼
        /// </summary>
        Power,
        /// <summary>
        /// Up
        /// </summary>
        ChannelUp,
        /// <summary>
        /// Dwon
        /// </summary>
        ChannelDown,
        /// <summary>
        /// Right
        /// </summary>
        VolumeUp,
        /// <summary>
        /// Left
        /// </summary>
        VolumeDown,
        /// <summary>
        /// Sent by the Rotation menu item; it has no one-way or five-way panel button listed in the
        /// summary above.
        /// </summary>
        Rotate,
        /// <summary>
        /// The Focus keys and Back come after the one-way keys; appending keeps the existing values
        /// stable.
        /// </summary>
        FocusUp,
        FocusDown,
        FocusLeft,
        FocusRight,
        FocusSelect,
        Back
    }
}
