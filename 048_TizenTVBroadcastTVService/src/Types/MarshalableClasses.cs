namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// MarshalableStringUTF8 class 
    /// </summary>
    public class MarshalableStringUTF8
    {
        /// <summary>
        /// Tags for the length and string.
        /// </summary>
        public enum StringTag
        {
            /// <summary>length tag</summary>
            Length,
            /// <summary>string tag</summary>
            String
        }

        /// <summary>
        /// [Tag] resolves to TagAttribute. Only the private fields carry tags, not the properties.
        /// </summary>
        [Tag(StringTag.Length)]
        private int length;

        [Tag(StringTag.String)]
        private string str;

        /// <summary>Length property set.</summary>
        /// <returns>length</returns>
        public int Length
        {
            get { return length; }
        }

        /// <summary>Str property set.</summary>
        /// <returns>str</returns>
        public string Str
        {
            get { return str; }
            set 
            {
                str = value;
                // Length counts UTF-16 chars, not UTF-8 bytes: "héllo" gives 5, though it is 6
                // bytes in UTF-8. A null value throws NullReferenceException.
                length = str.Length;
            }
        }

        /// <summary>Initializes a new instance of the MarshalableStringUTF8 class.</summary>
        /// <param name="str">string.</param>
        public MarshalableStringUTF8(string str)
        {
            // The parameterless constructor leaves str null and length 0.
            Str = str;
        }

        /// <summary>Initializes a new instance of the MarshalableStringUTF8 class.</summary>
        public MarshalableStringUTF8()
        {
        }
    }

    /// <summary>
    /// MarshalableStringUTF16 class 
    /// </summary>
    public class MarshalableStringUTF16
    {
        /// <summary>
        /// Tags for the length and string.
        /// </summary>
        public enum StringTag
        {
            /// <summary>length tag</summary>
            Length,
            /// <summary>string tag</summary>
            String,
        }

        [Tag(StringTag.Length)]
        private int length;        
        
        /// <summary>Length property set.</summary>
        /// <returns>length</returns>
        public int Length
        {
            get { return length; }
        }

        /// <summary>Str property set.</summary>
        /// <returns>str</returns>
        public string Str
        {
            get { return str.Str; }
            set
            {
                str = new StringUTF16Wrapper(value);
                // Length is in bytes at 2 per char, so "abc" gives 6. A null value throws
                // NullReferenceException.
                length = value.Length * 2;
            }
        }

        /// <summary>
        /// The field initializer runs before any constructor body, so the Str getter on a default
        /// instance returns null instead of throwing.
        /// </summary>
        [Tag(StringTag.String)]
        private StringUTF16Wrapper str = new StringUTF16Wrapper();

        /// <summary>Initializes a new instance of the MarshalableStringUTF16 class.</summary>
        /// <param name="str">string.</param>
        public MarshalableStringUTF16(string str)
        {
            Str = str;
        }

        /// <summary>Initializes a new instance of the MarshalableStringUTF16 class.</summary>
        public MarshalableStringUTF16()
        {
        }
    }

    /// <summary>
    /// StringUTF8Wrapper class 
    /// </summary>
    public class StringUTF8Wrapper
    {
        /// <summary>
        /// A separate wrapper type lets the writer choose the encoding by type:
        /// ServiceData.WriteItem writes this one as UTF-8 and a plain string as UTF-16.
        /// </summary>
        private string str;

        /// <summary>Str property set.</summary>
        /// <returns>str</returns>
        public string Str
        {
            get { return str; }
            set { str = value; }
        }

        /// <summary>Initializes a new instance of the StringUTF8Wrapper class.</summary>
        /// <param name="str">string.</param>
        public StringUTF8Wrapper(string str)
        {
            Str = str;
        }

        /// <summary>Initializes a new instance of the StringUTF8Wrapper class.</summary>
        public StringUTF8Wrapper()
        {
        }
    }

    /// <summary>
    /// StringUTF16Wrapper class 
    /// </summary>
    public class StringUTF16Wrapper
    {
        private string str;

        /// <summary>Str property set.</summary>
        /// <returns>str</returns>
        public string Str
        {
            get { return str; }
            set { str = value; }
        }

        /// <summary>Initializes a new instance of the StringUTF16Wrapper class.</summary>
        /// <param name="str">string.</param>
        public StringUTF16Wrapper(string str)
        {
            Str = str;
        }

        /// <summary>Initializes a new instance of the StringUTF16Wrapper class.</summary>
        public StringUTF16Wrapper()
        {
        }
    }
}
