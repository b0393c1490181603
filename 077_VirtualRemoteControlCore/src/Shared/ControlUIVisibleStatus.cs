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
		BottomUIZipReturnHide
	};
}
