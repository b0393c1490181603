// Stand-in for the app store's common service error (Tizen.TV.DownloadableApplications.ComSS.ComSSAPIException).
using System;

namespace Tizen.TV.DownloadableApplications.ComSS
{
    public class ComSSAPIException : Exception
    {
        public ComSSAPIException(int errorCode, string errorMessage) : base(errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; }

        public string ErrorMessage { get; }
    }
}
