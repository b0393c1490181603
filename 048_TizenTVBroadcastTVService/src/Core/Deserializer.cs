/*
 * Reads a tagged binary stream back into existing .NET objects. Every element starts with a 2-byte
 * header, whose top 6 bits give a node type and whose low 10 bits give a tag, followed by a 4-byte
 * payload length in bytes and then the payload. Deserialize hands an object to DeserializeRunner,
 * which lets ISpecialMarshal objects read themselves and sends everything else to
 * DeserializeRunnerTypes, where the runtime type decides how the payload is read. Wrappers,
 * strings, arrays, lists, dictionaries and hash sets are filled directly. Other classes are filled
 * field by field, matching each field's TagAttribute against the next header and recursing. All
 * methods share one stream cursor, so each read starts where the previous one stopped, and several
 * steps rewind the cursor to re-read a header.
 */
using Tizen.TV.Broadcast.TVService.Types;

/// <summary>
/// Represents namespace for Deserializer.
/// </summary>
namespace Tizen.TV.Broadcast.TVService.Core
{
    using global::System;
    using global::System.IO;
    using global::System.Runtime.InteropServices;
    using global::System.Reflection;
    using global::System.Text;
    using global::System.Collections;
    using global::System.Collections.Generic;

    /// <summary>
    /// CORE Deserializer.
    /// </summary>
    internal class Deserializer : IDisposable
    {
        /// <summary>
        /// The source of all reads; its Position is the single cursor that every method advances.
        /// This instance owns it: Dispose releases it and sets it to null.
        /// </summary>
        private Stream stream = null;
        /// <summary>
        /// Set by the first Dispose pass, so later calls return at once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="stream">stream e.g. MemoryStream</param>
        internal Deserializer(Stream stream)
        {
            // The stream is taken as is, without copying or rewinding, so reading starts from its
            // current position.
            this.stream = stream;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="that">this</param>
        internal Deserializer(Deserializer that)
        {
            // A null source leaves stream null, so any later read throws. Otherwise both instances
            // share one stream and one cursor, and disposing either one disposes the stream for
            // both.
            if (that != null)
            {
                this.stream = that.stream;
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Disposing true or false</param>
        internal virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            // Only an explicit Dispose releases the stream; the finalizer path passes false and
            // only marks the instance disposed, leaving the stream to its own finalization.
            if (disposing)
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Dispose()
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The stream has been released here, so the finalizer has nothing left to do and is
            // skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// destructor.
        /// </summary>
        ~Deserializer()
        {
            Dispose(false);
        }

        /// <summary>
        /// GetPosition.
        /// </summary>
        /// <returns>stream</returns>
        internal long GetPosition()
        {
            return stream.Position;
        }

        /// <summary>
        /// GetStreamLength.
        /// </summary>
        /// <returns>stream Length</returns>
        internal long GetStreamLength()
        {
            return stream.Length;
        }

        /// <summary>
        /// SetPosition.
        /// </summary>
        /// <param name="position">memory stream position</param>
        internal void SetPosition(long position)
        {
            // Accepts any position from 0 up to and including Length, so the cursor may sit at the
            // end; e.g. with Length 10, 10 is allowed and 11 throws.
            if (position > stream.Length || position < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            stream.Position = position;
        }

        /// <summary>
        /// MemoryStream Printing
        /// </summary>
        internal void PrintMemoryStream()
        {
            // Builds a hex dump of the whole stream, whatever the current position is, putting "|
            // " before every 4th byte and a line break before every 32nd, so the dump begins "| "
            // and a line break before the first byte.
            string str = "MemoryStream: ";
            for (int i = 0; i < stream.Length; i++)
            {
                if (i % 4 == 0)
                {
                    str += "| ";
                }
                if (i % 32 == 0)
                {
                    str += "\n";
                }
                // Works only on a MemoryStream; any other stream type makes the cast throw
                // InvalidCastException. The cursor is not moved.
                str += string.Format("{0:X2} ", ((MemoryStream)stream).ToArray()[i]);
            }
            Logger.Debug(str, "PrintMemoryStream");
        }

        /// <summary>
        /// Deserialize value based on type
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>object</returns>
        internal object DeserializeValue(Type type)
        {
            // Enums are read as a 4-byte int, so the boxed result is an int rather than the enum
            // type, and callers cast it.
            if (type.GetTypeInfo().IsEnum)
            {
                type = typeof(int);
            }
            // The byte count comes from the type's marshaled size, not from the stream, e.g. 2 for
            // short, 4 for int, 8 for long, and the bytes are interpreted in the machine's native
            // byte order.
            int size = Marshal.SizeOf(type);
            byte[] buff = new byte[size];
            stream.Read(buff, 0, size);
            // The raw bytes are copied into temporary unmanaged memory so PtrToStructure can build
            // the value; that memory is freed before returning.
            IntPtr intPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(buff, 0, intPtr, size);
            object obj = Marshal.PtrToStructure(intPtr, type);
            Marshal.FreeHGlobal(intPtr);
            return obj;
        }

        /// <summary>
        /// Copies bytes from the stream into the memory the wrapper points to.
        /// </summary>
        /// <param name="value">ValueWapper</param>
        /// <param name="size">size value</param>
        internal unsafe void DeserializeValueWrapper(ValueWrapper value, int size)
        {
            byte[] buff = new byte[size];
            stream.Read(buff, 0, size);
            // value.Value is used as a raw address and size bytes are written straight to it, so
            // the memory it points to must have room for at least size bytes.
            IntPtr intPtr = new IntPtr(value.Value);
            Marshal.Copy(buff, 0, intPtr, size);
        }

        /// <summary>
        /// GetNodeTypeFromHeader.
        /// </summary>
        /// <param name="header">value of header</param>
        /// <returns>TreeNodeType</returns>
        internal Formatter.TreeNodeType GetNodeTypeFromHeader(short header)
        {
            // The top 6 bits of the header hold the node type, e.g. header 0x0805 gives type 2.
            // The shift keeps the sign, so a header with its top bit set yields a negative type.
            short type = (short)(header >> 10);
            return (Formatter.TreeNodeType)type;
        }

        /// <summary>
        /// GetTagFromHeader.
        /// </summary>
        /// <param name="header">value of header</param>
        /// <returns>value of header</returns>
        internal short GetTagFromHeader(short header)
        {
            // The low 10 bits hold the tag, 0 to 1023; e.g. header 0x0805 gives tag 5.
            return (short)(header & 0x03FF);
        }

        /// <summary>
        /// DeserializeHeader.
        /// </summary>
        /// <returns>value of DeserializeValue</returns>
        internal short DeserializeHeader()
        {
            // Reads the 2-byte header that starts every element; callers that only need to skip it
            // discard the result.
            return (short)DeserializeValue(typeof(short));
        }

        /// <summary>
        /// DeserializeLen.
        /// </summary>
        /// <returns>value of DeserializeValue</returns>
        internal int DeserializeLen()
        {
            // Reads the 4-byte length that follows every header; it counts payload bytes, not
            // items.
            return (int)DeserializeValue(typeof(int));
        }

        /// <summary> GetStreamPosition.
        /// </summary>
        /// <returns>stream.Position</returns>
        internal long GetStreamPosition()
        {
            return stream.Position;
        }

        /// <summary>
        /// SetStreamPosition.
        /// </summary>
        /// <param name="pos">pos value</param>
        internal void SetStreamPosition(long pos)
        {
            // Unlike SetPosition, this moves the cursor without a range check.
            stream.Position = pos;
        }

        /// <summary>
        /// DeserializeStringUTF8
        /// </summary>
        /// <param name="len">len value</param>
        /// <returns>UTF8 string value</returns>
        internal string DeserializeStringUTF8(int len)
        {
            byte[] buff = new byte[len];
            stream.Read(buff, 0, buff.Length);
            return global::System.Text.Encoding.UTF8.GetString(buff);
        }
        /// <summary>
        /// DeserializeStringUTF16
        /// </summary>
        /// <param name="len">len value</param>
        /// <returns>UTF16 string value</returns>
        internal string DeserializeStringUTF16(int len)
        {
            byte[] buff = new byte[len];
            stream.Read(buff, 0, buff.Length);
            // UTF-16 text is decoded as big-endian, while numeric values are read in native order.
            // len is a byte count, so 8 bytes give 4 UTF-16 code units.
            return global::System.Text.Encoding.BigEndianUnicode.GetString(buff);
        }

        /// <summary>
        /// DeserializePremitive.
        /// </summary>
        /// <param name="type">DeserializePremitive type</param>
        /// <returns>DeserializeValue value based on type</returns>
        internal object DeserializePremitive(Type type)
        {
            // deal with premitive
            DeserializeHeader();
            // The length is consumed in every case but used only for strings; value types read
            // their own marshaled size instead.
            int len = DeserializeLen();
            if (type.GetTypeInfo().IsEnum)
            {
                // In C#, enum can be handled as an Integer
                return DeserializeValue(typeof(int));
            }
            else if (type.GetTypeInfo().IsValueType)
            {
                return DeserializeValue(type);
            }
            else if (type.Equals(typeof(string)))
            {
                // Exactly len bytes are consumed and decoded as UTF-8.
                return DeserializeStringUTF8(len);
            }
            // Any other reference type yields null after only its header and length were read; its
            // payload bytes remain in the stream.
            return null;
        }

        /// <summary>
        /// DeserializeRunner.
        /// </summary>
        /// <param name="obj">object </param>
        internal void DeserializeRunner(object obj)
        {
            // ISpecialMarshal types read their own header and payload; everything else is
            // dispatched on its runtime type.
            if (obj is ISpecialMarshal)
            {
                ((ISpecialMarshal)obj).Deserialize(this);
            }
            else
            {
                DeserializeRunnerTypes(obj);
            }
        }

        /// <summary>
        /// DeserializeRunnerTypes.
        /// </summary>
        /// <param name="obj">object </param>
        internal void DeserializeRunnerTypes(object obj)
        {
            Type type = obj.GetType();

            // The header's node type and tag are not checked here; the object's own type decides
            // how the payload is read.
            DeserializeHeader();
            int len = DeserializeLen();
            Logger.Debug("type.Name=" + type.Name);

            // An element with no payload leaves the object unchanged, and the cursor already sits
            // on the next element.
            if (len == 0)
            {
                // count is 0. not action
                return;
            }

            // Types are matched by runtime name, which for generics includes the arity, e.g.
            // List<int> is named "List`1".
            if (type.Name == "ValueWrapper")
            {
                DeserializeValueWrapper((ValueWrapper)obj, len);
            }
            // It is a special handling to deal with string.
            else if (type.Name == "StringUTF8Wrapper")
            {
                ((StringUTF8Wrapper)obj).Str = DeserializeStringUTF8(len).ToString();
            }
            // It is a special handling to deal with string.
            else if (type.Name == "StringUTF16Wrapper")
            {
                ((StringUTF16Wrapper)obj).Str = DeserializeStringUTF16(len).ToString();
            }
            // array type : only ValueType (primitive type)
            else if (type.IsArray)
            {
                // End of this element's payload; values are read until the cursor reaches it. The
                // array must already be large enough, e.g. 12 bytes of int fill indexes 0 to 2,
                // and a shorter array makes SetValue throw.
                long curPos = stream.Position + len;
                Type arg = type.GetElementType();
                int idx = 0;

                if (arg == null || !arg.GetTypeInfo().IsValueType)
                {
                    throw new ArgumentException("Only ValueType is supported");
                }

                while (stream.Position < curPos)
                {
                    object o = DeserializeValue(arg);
                    ((Array)obj).SetValue(o, idx);
                    idx++;
                }
            }
            // List type
            else if (type.Name == "List`1")
            {
                long curPos = stream.Position + len;
                IList destList = ((IList)obj);
                // The element type comes from the list's generic argument, e.g. int for List<int>.
                Type innerType = type.GetTypeInfo().GetGenericArguments()[0];

                // For List<object> the element types are unknown, so the list must already hold
                // one instance per expected element; each is filled in place, in order, and
                // nothing is added.
                if (innerType.Equals(typeof(object)))
                {
                    // convert obj to IList<object>
                    // type paramter must not be empty sinc it has no information on what the actual type is.
                    if (destList.Count == 0)
                    {
                        throw new ArgumentNullException();
                    }

                    IEnumerable enumerable = (IEnumerable)obj;

                    foreach (object valueObj in enumerable)
                    {
                        if (valueObj is ISpecialMarshal)
                        {
                            ((ISpecialMarshal)valueObj).Deserialize(this);
                        }
                        else
                        {
                            DeserializeRunner(valueObj);
                        }
                    }
                }
                else
                {
                    // Value-type lists wrap their packed values in one nested header and length;
                    // e.g. an inner length of 8 for List<int> adds two items.
                    if (innerType.GetTypeInfo().IsValueType)
                    {
                        // In case of premitive type
                        DeserializeHeader();
                        int size = DeserializeLen();
                        long currPos = stream.Position + size;

                        while (stream.Position < currPos)
                        {
                            object o = DeserializeValue(innerType);
                            destList.Add(o);
                        }
                    }
                    else
                    {
                        // Reference-type items are separate elements, each with its own header,
                        // read one after another until the outer length is used up.
                        while (stream.Position < curPos)
                        {
                            object item;
                            if (innerType.Equals(typeof(string)))
                            {
                                item = DeserializePremitive(innerType);
                            }
                            else
                            {
                                // Non-string items need a public parameterless constructor; the
                                // new instance is then filled recursively.
                                item = Activator.CreateInstance(innerType);
                                DeserializeRunner(item);
                            }

                            if (item != null)
                            {
                                destList.Add(item);
                            }
                        }
                    }
                }
            }
            // Dictionary type
            else if (type.Name == "SortedDictionary`2" || type.Name == "Dictionary`2")
            {
                // Each pair is a key element followed by a value element, read until the payload
                // length is used up.
                long curPos = stream.Position + len;
                IDictionary destList = ((IDictionary)obj);
                Type innerTypeKey = type.GetTypeInfo().GetGenericArguments()[0];
                Type innerTypeValue = type.GetTypeInfo().GetGenericArguments()[1];

                while (stream.Position < curPos)
                {
                    object key;
                    // Strings and value types are read as primitive elements; other types are
                    // constructed and filled recursively, the same rule the value uses below.
                    if (innerTypeKey.Equals(typeof(string)) || innerTypeKey.GetTypeInfo().IsValueType)
                    {
                        key = DeserializePremitive(innerTypeKey);
                    }
                    else
                    {
                        key = Activator.CreateInstance(innerTypeKey);
                        DeserializeRunner(key);
                    }

                    object value;
                    if (innerTypeValue.Equals(typeof(string)) || innerTypeValue.GetTypeInfo().IsValueType)
                    {
                        value = DeserializePremitive(innerTypeValue);
                    }
                    else
                    {
                        value = Activator.CreateInstance(innerTypeValue);
                        DeserializeRunner(value);
                    }

                    // The indexer is used, so a repeated key overwrites the earlier value instead
                    // of throwing.
                    destList[key] = value;
                }
            }
            else if (type.Name == "HashSet`1")
            {
                Type argType = type.GetTypeInfo().GetGenericArguments()[0];
                Logger.Debug(string.Format("valueType={0}", argType));
                // Only HashSet<AntennaConnectionStatus> is handled; for any other element type the
                // set is logged, and nothing beyond its header and length is read.
                if (argType.Equals(typeof(AntennaConnectionStatus)))
                {
                    long curPos = stream.Position + len;
                    HashSet<AntennaConnectionStatus> hashSet = (HashSet<AntennaConnectionStatus>)obj;

                    if (argType.GetTypeInfo().IsValueType)
                    {
                        while (stream.Position < curPos)
                        {
                            // The payload is a series of nested groups, each with its own header
                            // and length around packed values; a value already in the set is
                            // dropped by Add.
                            DeserializeHeader();
                            int size = DeserializeLen();
                            long currPos = stream.Position + size;

                            while (stream.Position < currPos)
                            {
                                object o = DeserializeValue(argType);
                                hashSet.Add((AntennaConnectionStatus)o);
                            }
                        }
                    }
                }
                else
                {
                    Logger.Fatal(string.Format("HashSet of {0} is not supported", argType));
                }
            }
            else
            {
                // Other classes are filled field by field, in the order reflection returns their
                // public and non-public instance fields, each field being matched to the next
                // element through its TagAttribute.
                FieldInfo[] finfo = type.GetTypeInfo().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                // True when the last header was consumed by a field, so a fresh header must be
                // read; false keeps the pending header to test against the next field.
                bool validTag = true;
                short header = 0;
                short tag = 0;
                long headerPos = 0;

                foreach (FieldInfo fieldInfo in finfo)
                {
                    if (validTag)
                    {
                        // Remembered so an unmatched header can be put back after the loop.
                        headerPos = stream.Position;
                        header = DeserializeHeader();
                        tag = GetTagFromHeader(header);
                    }
                    TagAttribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(TagAttribute), false) as TagAttribute;

                    // A field without a TagAttribute or with a different tag is skipped, and the
                    // same header is tried on the following field; e.g. with fields tagged 1 and 3
                    // and a header of tag 3, the tag-1 field is skipped and the tag-3 field reads
                    // it.
                    if (attribute == null || tag != attribute.Tag)
                    {
                        validTag = false;
                    }
                    else
                    {
                        validTag = true;
                        Type fieldType = fieldInfo.FieldType;

                        // Steps back over the 2-byte header just read so the handler below reads
                        // the whole element itself.
                        stream.Position = stream.Position - 2;

                        // premivite type
                        if (fieldType.GetTypeInfo().IsValueType || fieldType.Equals(typeof(string)))
                        {
                            fieldInfo.SetValue(obj, DeserializePremitive(fieldType));
                        }
                        // array type
                        else if (fieldType.IsArray)
                        {
                            // header param for array
                            header = DeserializeHeader();
                            // Peeks at the header and length to size the array; stepping back 6
                            // bytes (2 for the header, 4 for the length) lets DeserializeRunner
                            // read them again.
                            len = DeserializeLen();
                            stream.Position = stream.Position - 6;

                            Type argType = fieldType.GetElementType();
                            if (argType == null || !argType.GetTypeInfo().IsValueType)
                            {
                                throw new ArgumentException("Only ValueType is supported");
                            }

                            // The element count is the byte length divided by the element size,
                            // e.g. 20 bytes of int give 5 elements; any remainder is dropped.
                            Array arrayObj = Array.CreateInstance(argType, len / Marshal.SizeOf(argType));
                            fieldInfo.SetValue(obj, arrayObj);
                            // The array is attached to the field first and then filled in place by
                            // the array branch above.
                            DeserializeRunner(arrayObj);
                        }
                        // otherwise
                        else
                        {
                            // Nested classes need a public parameterless constructor and are
                            // filled recursively.
                            object fieldObj = Activator.CreateInstance(fieldType);
                            fieldInfo.SetValue(obj, fieldObj);
                            DeserializeRunner(fieldObj);
                        }
                    }
                }
                // When the fields run out with a header still unmatched, the cursor returns to
                // that header, so the element stays in the stream for the caller's next read.
                if (!validTag)
                {
                    stream.Position = headerPos;
                }
            }
        }

        /// <summary>
        /// Deserialize a list by parsing a binary stream
        /// </summary>
        /// <param name="obj">
        /// Data list to decode the parsed binary stream
        /// </param>
        internal void Deserialize(object obj)
        {
            // The object must already exist; it is filled in place starting from the current
            // position.
            DeserializeRunner(obj);
        }
    }
}
