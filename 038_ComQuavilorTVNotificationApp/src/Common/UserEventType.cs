namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// What the user or the app did with a notification, reported through
    /// <see cref="NotificationDataController.SendEvent"/>. A pressed button's index is cast to this type, so the
    /// buttons come first: index 0 is Button1.
    /// </summary>
    public enum UserEventType
    {
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6,
        Button7,
        Button8,
        Button9,
        Button10,
        ClickOnThumbnail,
        HiddenByUser,
        HiddenByTimeout,
        DeleteNotification,
        Displayed,
        UnDisplayed,
        UpdatedBeforeShow,
        Closed,
    }
}
