using System.Text.Json;

/// <summary>
/// The notification tile's resource logic (its ResourceHomeNotification.dll is in no part): the tile's UI JSON with
/// the unread count, drawn by the view plug-in "MenuTopPreview" (075), whose badge shows extension.badge_number.
/// </summary>
public static class ResourceHomeNotification
{
	public static string CreateNotificationUIJsonData(int count)
	{
		return JsonSerializer.Serialize(new { type = "MenuTopPreview", extension = new { badge_number = count } });
	}
}
