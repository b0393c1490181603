namespace Tizen.TV.Service.IoT.Sensor
{
    /// <summary>
    /// This delegate defines callback for Sensor activation.
    /// </summary>
    /// <param name="userData">The user data passed from the callback registration function</param>
    public delegate void Callback(global::System.IntPtr userData);
}
