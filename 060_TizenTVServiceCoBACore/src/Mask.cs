namespace Tizen.TV.Service.CoBA.Core.Mask
{
	/// <summary>The bit of each component event in a ComponentObserver listener's mask.</summary>
	public static class EventType
	{
		public const uint Focused = 1u << (int)CompEventType.Focused;
		public const uint Unfocused = 1u << (int)CompEventType.Unfocused;
		public const uint Selected = 1u << (int)CompEventType.Selected;
		public const uint Run = 1u << (int)CompEventType.Run;
		public const uint MenuSet = 1u << (int)CompEventType.MenuSet;
		public const uint AddItem = 1u << (int)CompEventType.AddItem;
		public const uint UpdateItem = 1u << (int)CompEventType.UpdateItem;
		public const uint InsertItem = 1u << (int)CompEventType.InsertItem;
		public const uint Show = 1u << (int)CompEventType.Show;
		public const uint Hide = 1u << (int)CompEventType.Hide;
	}

	/// <summary>The bit of each component notification in a ComponentObserver listener's mask.</summary>
	public static class NotifyType
	{
		public const uint Run = 1u << (int)CompNotifyType.Run;
		public const uint Exit = 1u << (int)CompNotifyType.Exit;
		public const uint MenuSelected = 1u << (int)CompNotifyType.MenuSelected;
		public const uint Create = 1u << (int)CompNotifyType.Create;
	}
}
