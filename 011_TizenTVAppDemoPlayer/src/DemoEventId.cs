namespace Tizen.TV.App.DemoPlayer
{
    /// <summary>
    /// The demo events routed by DemoEventManager.
    /// </summary>
    internal enum DEMO_EVENT_ID
    {
        DEMO_EVENT_EXIT_DEMO_PLAYER = 0,
        DEMO_EVENT_CONTENT_CHANGED,
        DEMO_EVENT_PLAY_NEXT_CONTENT,
        DEMO_EVENT_ROTATE_PANEL,
        DEMO_EVENT_WINDOW_ROTATION_CHANGED,
        DEMO_EVENT_WINDOW_KEYDOWN,
    }
}
