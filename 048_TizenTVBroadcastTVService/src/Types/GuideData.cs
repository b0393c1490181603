namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// A program of the guide, filled by <see cref="API.Interface.IServiceGuide.GetPresentProgram"/>. No file names
    /// its fields, so it carries none.
    /// </summary>
    public class ProgramData
    {
        /// <summary>The tags of its fields.</summary>
        public enum Tag
        {
        }
    }

    /// <summary>
    /// A satellite of <see cref="API.Interface.ISatellite.FindSatelliteList"/>. No file names its fields.
    /// </summary>
    public class SatelliteData
    {
        /// <summary>The tags of its fields.</summary>
        public enum Tag
        {
        }
    }

    /// <summary>
    /// A transponder of <see cref="API.Interface.ISatellite.FindTransponderList"/>. No file names its fields.
    /// </summary>
    public class TransponderData
    {
        /// <summary>The tags of its fields.</summary>
        public enum Tag
        {
        }
    }
}
