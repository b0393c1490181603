// Stand-in for the TV's event log service (Tizen.TV.Logger.LoggerException): its failure.
namespace Tizen.TV.Logger
{
    public class LoggerException : global::System.Exception
    {
        public LoggerException(string message) : base(message) { }
    }
}
