using System;

namespace Tizen.TV.Service.Ambient.Util
{
    
    /// <summary>
    /// Exception thrown when the work is already in progress.
    /// </summary>
    public class AleadyWorkingException : Exception
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public AleadyWorkingException() { }

        /// <summary>
        /// Initializes a new instance with a message.
        /// </summary>
        /// <param name="message">exception message</param>
        public AleadyWorkingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance with a message and an inner exception.
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public AleadyWorkingException(string message, Exception inner) : base(message, inner) { }
    }
}
