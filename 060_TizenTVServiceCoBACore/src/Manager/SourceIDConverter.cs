namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// The class id of a source's tile: "s/source.layer." and the source type's name in lower case without its port
	/// number (HDMI1: "s/source.layer.hdmi", USB_C: "s/source.layer.usb_c"), as the source list's tiles (009) are
	/// named and 007 and 009 read them back ("s/source.layer" ids, the instance starting with the upper-case kind).
	/// </summary>
	public static class SourceIDConverter
	{
		public static string SourceClassID(SourceType sourceType)
		{
			return "s/source.layer." + sourceType.ToString().TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').ToLowerInvariant();
		}
	}
}
