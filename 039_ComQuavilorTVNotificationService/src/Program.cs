namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>The service app's start: the OS runs it with the launch request's extra data.</summary>
    static class Program
    {
        static void Main(string[] args)
        {
            new NotificationServiceApp().Run(args);
        }
    }
}
