using System;
using System.Collections.Generic;
using Tizen;

namespace SmartView
{

    /// <summary>
    /// A class to hold error details. 
    /// </summary>

    public class Error
    {
        /// <summary>
        /// The shared checker runs each time an Error is built, through whichever Create overload
        /// is used.
        /// </summary>
        static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";

        /// <summary>
        /// Name of the Error
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Error message. 
        /// </summary>
        public string Message {get;}
        /// <summary>
        /// Error Code
        /// </summary>

        public long Code;

        private Error(long code, string name, string message)
        {
            try 
            {
                privTest.PrivilegeChecker();
                this.Code = code;
                this.Name = name;
                this.Message = message;
            }
            catch (MethodAccessException e)
            {
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }
        }

        /// <summary>
        /// Create an error object.
        /// </summary>
        /// <param name="message">String message.</param>
        /// <returns>Error object</returns>
        public static Error Create(string message)
        {
            // Code -1 and name "error" are the defaults used when only a message is given.
            return Create(-1, "error", message);
        }

        /// <summary>
        /// Create an error object. 
        /// </summary>
        /// <param name="e">Exception object</param>
        /// <returns>Error object</returns>
        public static Error Create(Exception e)
        {
            // A null exception is rejected explicitly with NullReferenceException instead of
            // failing on e.Message.
            if (e == null)
            {
                throw new NullReferenceException();
            }
            return new Error(-1, "error", e.Message);
        }
        /// <summary>
        /// Create an Error object.
        /// </summary>
        /// <param name="code">Error code.</param>
        /// <param name="data">Dictionary of error details.</param>
        /// <returns>Error object</returns>
        public static Error Create(long code, Dictionary<string, object> data)
        {
            if (data == null)
            {
                throw new NullReferenceException();
            }
            object name = null;
            // A missing key and a null value are treated the same way, and both fall back to the
            // name "error".
            data.TryGetValue("name", out name);
            if (name == null)
            {
                name = "error";
            }
            // "message" is required. A missing key throws KeyNotFoundException, and a null value
            // throws NullReferenceException.
            string message = data["message"].ToString();
            return new Error(code, name.ToString(), message);
        }

        /// <summary>
        /// Create an error object.
        /// </summary>
        /// <param name="code">Error Code.</param>
        /// <param name="name">Name of the error.</param>
        /// <param name="message">Error message.</param>
        /// <returns>Error object</returns>
        public static Error Create(long code, string name, string message)
        {
            // Both name and message must be non-null. The code itself may be any long value.
            if (name == null || message == null)
            {
                throw new NullReferenceException();
            }
            return new Error(code, name, message);
        }

        /// <summary>
        /// To string.
        /// Return Error details as a string.
        /// </summary>
        public override string ToString()
        {
            return "code: " + Code.ToString() + "\nname: " + Name + "\nmessage: " + Message + "\n";
        }

    }
}
