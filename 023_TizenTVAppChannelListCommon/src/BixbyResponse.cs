namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The app's answer to a voice assistant request: the request's key, the result and a text
    /// </summary>
    public class BixbyResponse
    {
        public int responseKey;
        public BixbyResponseStatus status;
        public string description;

        public BixbyResponse(int responseKey, BixbyResponseStatus status, string description = "")
        {
            this.responseKey = responseKey;
            this.status = status;
            this.description = description;
        }
    }

    /// <summary>
    /// The app's answer to a voice assistant request it cannot carry out: the request's key and
    /// the exception's id
    /// </summary>
    public class BixbyExceptionResponse
    {
        public int responseKey;
        public string exception;

        public BixbyExceptionResponse(int responseKey, string exception)
        {
            this.responseKey = responseKey;
            this.exception = exception;
        }
    }
}
