namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// A handler EventMediator keeps under an event name; Trigger passes it its parameter.
    /// </summary>
    public delegate void _EventHandler(object para);
}
