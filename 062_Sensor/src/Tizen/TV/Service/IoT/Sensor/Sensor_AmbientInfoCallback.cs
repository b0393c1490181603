namespace Tizen.TV.Service.IoT.Sensor
{
    /// <summary>
    /// This delegate defines callback for Ambient Info.
    /// </summary>
    /// <param name="userData">The user data passed from the callback registration function</param>
    public delegate void AmbientInfoCallback(global::System.IntPtr userData);
}
