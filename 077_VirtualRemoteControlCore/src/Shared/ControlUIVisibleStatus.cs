namespace VirtualRemoteControl.Core.Shared
{
	/// <summary>
	/// Values are numbered from zero, so the numbers in use depend on this order.
	/// </summary>
	public enum ControlUIVisibleStatus
	{
		BottomUIShow = 0,
		BottomUIHide,
		BottomUIPause,
		RightUIShow,
		RightUIHide,
		BottomUIZipReturnHide,

		/// <summary>
		/// Read by 078 under these names; no member above means the same.
		/// </summary>
		SecureAreaShow,
		SecureAreaHide,
		Exit,
		ExitNormally,
		ShowingATDisableInputField,
		ShowingRemoteControllerUI
	};
}
