using System.Text.Json;

/// <summary>
/// The notification tile's resource logic (its ResourceHomeNotification.dll is in no part): the tile's UI JSON with
/// the unread count. No file shows the fields the home reads from it: the tile's type and its count under extension.
/// </summary>
public static class ResourceHomeNotification
{
	public static string CreateNotificationUIJsonData(int count)
	{
		return JsonSerializer.Serialize(new { type = "Notification", extension = new { count = count } });
	}
}
