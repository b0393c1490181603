/*
 * Writes an object graph into a stream as a tree of tagged nodes, walking the object by
 * reflection. Serialize hands the root to SerializeRunner, which lets an ISpecialMarshal object
 * write itself and otherwise dispatches on the runtime type in SerializeRunnerTypes.
 * SerializeRunnerTypes recurses back through SerializeRunner for list items, map entries, tuple
 * items and class fields. Each node is a 2-byte header from WriteHeader, then a 4-byte length slot
 * reserved by WriteDummyLength, then the payload. Writelenth then patches the slot and moves back
 * to the end, so every write must append. Disposing the Serializer closes the stream that was
 * handed to its constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
	internal class Serializer: IDisposable
	{
        /// <summary>
        /// The stream comes from the caller but is closed by Dispose(true). Every write helper
        /// writes at the current position, and the length patching assumes that position is the end
        /// of the stream.
        /// </summary>
        private Stream stream;
        bool disposed = false;

        /// <summary>
        /// The stream is stored without any check; a null stream fails only at the first write.
        /// </summary>
        internal Serializer(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Releases the managed resources used by the Serializer if it's want to do.<br />
        /// Releases the unmanaged resources used by the Serializer. 
        /// </summary>
        /// <param name="disposing">Setting that want to release The managed resources or not.<br />
        /// If its Valued is True, wants to release the managed resources.<br />
        /// If its Valued is False, do not want to release the managed resources.<br />
        /// </param>
        internal virtual void Dispose(bool disposing)
        {
            if (disposed == true)
            {
                return;
            }

            if (disposing == true )
            {
                //Dispose Managed Resources.
            }

            // The stream is disposed only on an explicit Dispose, not from the finalizer. Every Serializer that
            // shares this stream loses it at the same time.
            if (disposing == true && stream != null)
            {
                stream.Dispose();
                stream = null;
            }

            disposed = true;
        }

        /// <summary>
        /// Is the public dispose function to release resources.<br />
        /// Calls the Dispose(Boolean) function, and then avoid GC's finalization.<br />
        /// </summary>
        public void Dispose()
        {
            // 1) Calls the Dispose() function to release resources that are in the class.
            //  Because user uses the Disposed() function, all resource release code call in Dispose(bool) first.
            // 2) Avoid finalizing when GC release resources.
            // If not doing this, GC calls the destructor and sends Dispose(false) to release resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Serializer()
        {
            Dispose(false);
        }

        /// <summary>
        /// A copy Constructor of the class.
        /// </summary>
        internal Serializer(Serializer that)
        {
            // With a null source the new Serializer has no stream. Otherwise both objects write
            // through one stream and advance one shared position.
            if (that != null)
            {
                this.stream = that.stream;
            }
        }


        /// <summary>
        /// The long position is cast to int, so it fits only for streams under 2 GiB; the same
        /// holds for GetStreamLength.
        /// </summary>
        internal int GetStreamPosition()
        {
            return (int)stream.Position;
        }
        
        internal int GetStreamLength()
        {
            return (int)stream.Length;
        }

        /// <summary>
        /// Writes the unmanaged layout of a value as raw bytes, with no header or length.
        /// Marshal.SizeOf gives the size, StructureToPtr fills a temporary native buffer, and those
        /// bytes are copied out and appended. A bool marshals as 4 bytes by default.
        /// </summary>
        internal void WriteStructedObject(Object obj)
        {
            Type objType = obj.GetType();

            // Enums are boxed again as Int32, so every enum takes 4 bytes, whatever its underlying
            // type.
            if (objType.GetTypeInfo().IsEnum)
            {
                try
                {
                    obj = Convert.ToInt32(obj);
                }
                catch (InvalidCastException)
                {
                    // If Convert.ToInt32 rejects the enum, the type, its base type and, for
                    // Profile, the value are logged, and then the exception is rethrown unchanged.
                    TypeInfo objTypeInfo = objType.GetTypeInfo();
                    Logger.Debug(String.Format("{0} inherits from {1}.", objTypeInfo, objTypeInfo.BaseType), "WriteStructedObject");
                    Logger.Debug("full name=" + objTypeInfo.FullName + ".", "WriteStructedObject");

                    if (objType == typeof(TVService.Types.Profile))
                    {
                        Logger.Debug(String.Format("profile={0}", (TVService.Types.Profile)obj), "WriteStructedObject");
                    }
                    throw;
                }
            }

            int writeSize = Marshal.SizeOf(obj);
            byte[] data = new byte[writeSize];
            IntPtr buff = Marshal.AllocHGlobal(writeSize);
            Marshal.StructureToPtr(obj, buff, false);
            Marshal.Copy(buff, data, 0, writeSize);
            Marshal.FreeHGlobal(buff);
            stream.Write(data, 0, writeSize);
        }

        /// <summary>
        /// No length prefix or terminator is written, so the byte count lives only in the enclosing
        /// length slot. An empty string writes no bytes.
        /// </summary>
        internal void WriteStringUTF8(String str)
        {
            byte[] buffer = global::System.Text.Encoding.UTF8.GetBytes(str);
            stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// BigEndianUnicode puts the high byte first, so "AB" becomes 00 41 00 42.
        /// </summary>
        internal void WriteStringUTF16(String str)
        {
            byte[] buffer = global::System.Text.Encoding.BigEndianUnicode.GetBytes(str);
            stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Reserves the 4-byte length slot that Writelenth later overwrites. The caller must record
        /// stream.Position before this call.
        /// </summary>
        internal void WriteDummyLength()
        {
            stream.WriteByte(0);
            stream.WriteByte(0);
            stream.WriteByte(0);
            stream.WriteByte(0);
        }

        /// <summary>
        /// Marshals the int to its 4 native bytes and overwrites them at the given position. It
        /// then moves back to the end of the stream, so later writes append after the patched node.
        /// </summary>
        internal void Writelenth(long position, int len)
        {
            Object size = len;
            int writeSize = Marshal.SizeOf(size);
            byte[] data = new byte[writeSize];
            IntPtr buff = Marshal.AllocHGlobal(writeSize);
            Marshal.StructureToPtr(size, buff, false);
            Marshal.Copy(buff, data, 0, writeSize);
            Marshal.FreeHGlobal(buff);

            stream.Position = position;
            stream.Write(data, 0, writeSize);
            stream.Position = stream.Length;
        }

        /// <summary>
        /// Packs the node type and a 10-bit tag into 16 bits, written low byte first. header[0]
        /// holds the type in bits 2–7 and tag bits 8–9 in bits 0–1, and header[1] holds the low 8
        /// tag bits. Example: BranchList (2) with tag 0x105 gives header[0] = 0x08 | 0x01 = 0x09
        /// and header[1] = 0x05, written as 05 09. A null tag writes tag 0. Tag bits above 9 and
        /// type bits above 5 are dropped.
        /// </summary>
        internal void WriteHeader(Formatter.TreeNodeType nodeType, TagAttribute tagAttr)
        {
            byte[] header = new byte[2];

            if (tagAttr == null)
            {
                header[0] = (byte)(((short)nodeType & 0x3f) << 2);
                header[1] = 0;
            }
            else
            {
                header[0] = (byte)((((short)nodeType & 0x3f) << 2) | (((tagAttr.Tag & 0x300) >> 8)));
                header[1] = (byte)tagAttr.Tag;
            }

            stream.WriteByte(header[1]);
            stream.WriteByte(header[0]);
        }

        /// <summary>
        /// Dumps the whole stream in hex to the debug log, putting "| " before every 4 bytes and a
        /// newline before every 32. An empty stream logs only the prefix. Otherwise the stream is
        /// cast to MemoryStream, so any other stream type throws InvalidCastException.
        /// </summary>
        internal void PrintMemoryStream()
        {
            string msg = "MemoryStream: ";
            for (int i = 0; i < stream.Length; ++i)
            {
                if (i % 4 == 0)
                    msg += "| ";
                if (i % 32 == 0)
                    msg += "\n";
                msg += string.Format("{0:X2} ", ((MemoryStream)stream).ToArray()[i]);
            }
            Logger.Debug(msg, "PrintMemoryStream");
        }

        internal void PrintMemoryStream(string msg)
        {
            Logger.Debug(msg, "PrintMemoryStream");
            PrintMemoryStream();
        }
        
        /// <summary>
        /// Objects that implement ISpecialMarshal write their own node through this Serializer and
        /// tag. Nested items also pass through here, so the check applies at every depth.
        /// </summary>
        internal void SerializeRunner(TagAttribute objTagData, Object obj)
        {
            if (obj is ISpecialMarshal)
            {
                ((ISpecialMarshal)obj).Serialize(this, objTagData);
            }
            else
            {
                SerializeRunnerTypes(objTagData, obj);
            }
        }

        /// <summary>
        /// Lazily yields Item1 and then Item2 of a Tuple&lt;,&gt;, read through reflection. Any
        /// other type yields nothing.
        /// </summary>
        private static IEnumerable<object> TupleToEnumerable(object tuple)
        {
            Type tupleType = tuple.GetType();
            Logger.Debug(string.Format("tuple={0}, t={1}", tuple, tupleType), "TupleToEnumerable");

            if (tupleType.IsGenericType && tupleType.GetGenericTypeDefinition() == typeof(Tuple<,>))
            {
                Logger.Debug("isTuple", "TupleToEnumerable");

                Type[] tupleGenericArgs = tupleType.GetGenericArguments();

                for (int i = 0; i < tupleGenericArgs.Length; ++i)
                {
                    PropertyInfo itemProperty = tupleType.GetProperty(String.Format("Item{0}", i + 1));
                    if (itemProperty != null)
                    {
                        object itemValue = itemProperty.GetValue(tuple);
                        Logger.Debug(string.Format("itemValue={0}", itemValue), "TupleToEnumerable");
                        yield return itemValue;
                    }
                }
            }
        }

        /// <summary>
        /// Every branch writes a header, then a length slot, then the payload, then patches the
        /// slot with the payload size, which excludes the 4 slot bytes. The header gets the tag;
        /// nested items get a null tag. A null value is a leaf with an empty payload.
        /// </summary>
        internal void SerializeRunnerTypes(TagAttribute objTagData, Object obj)
        {
            // A null value takes six bytes: the header and a zero length slot, which is never
            // patched.
            if (obj == null)
            {
                WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);
                WriteDummyLength();
                return;
            }

            Type objType = obj.GetType();

            Logger.Debug("type=" + objType.FullName, "SerializeRunnerTypes");

            long tempStreamLength = stream.Position;

            // Any struct, including enums, bool and nested structs, is written whole as raw
            // marshaled bytes, not field by field. Example on a little-endian machine: an int 7
            // with tag 3 writes 03 04 as the header, 04 00 00 00 as the length and 07 00 00 00 as
            // the payload, ten bytes in all.
            if (objType.GetTypeInfo().IsValueType)
            {
                Logger.Debug("ValueType", "SerializeRunnerTypes");
                //* ValueType             TreeNodeType.LeafVariable Length WriteStructedObject
                WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                tempStreamLength = stream.Position;
                WriteDummyLength(); //LeafVariable4 + (length

                WriteStructedObject(obj);
                // The length is taken from stream.Length, not Position, which gives the payload
                // size only because every helper leaves the position at the end.
                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4); //Writelenth - 4

            }
            else if (objType.Equals(typeof(string)))
            {
                Logger.Debug("string", "SerializeRunnerTypes");
                WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                tempStreamLength = stream.Position;
                WriteDummyLength(); //LeafVariable4 + (length

                WriteStringUTF8(obj as String);
                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
            }
            else if (objType.Name == "StringUTF8Wrapper") //Special Wrappers
            {
                // The wrapper branches match on the type's simple name. A type with the same name
                // from elsewhere fails the as-cast and writes nothing, not even a header.
                Logger.Debug("StringUTF8Wrapper", "SerializeRunnerTypes");
                StringUTF8Wrapper strUTF8 = obj as StringUTF8Wrapper;

                if (strUTF8 != null)
                {
                    WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                    tempStreamLength = stream.Position;
                    WriteDummyLength();

                    WriteStringUTF8(strUTF8.Str);
                    Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
                }
            }
            else if (objType.Name == "StringUTF16Wrapper")
            {
                Logger.Debug("StringUTF16Wrapper", "SerializeRunnerTypes");
                StringUTF16Wrapper strUTF16 = obj as StringUTF16Wrapper;

                if (strUTF16 != null)
                {
                    WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                    tempStreamLength = stream.Position;
                    WriteDummyLength();

                    WriteStringUTF16(strUTF16.Str);
                    Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
                }
            }
            else if (objType.IsArray)
            {
                Logger.Debug("Array", "SerializeRunnerTypes");
                //* ArrayType             TreeNodeType.LeafVariable Length WriteStructedObject
                WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                tempStreamLength = stream.Position;
                WriteDummyLength();

                Type arrayElementType = objType.GetElementType();
                Array array = obj as Array;
                // This check runs after the header and slot are written, so the exception leaves
                // both in the stream with the slot still zero.
                if (arrayElementType == null || !arrayElementType.GetTypeInfo().IsValueType)
                {
                    throw new ArgumentException("Only ValueType is supported");
                }

                // Elements are packed back to back with no per-item header, so a reader needs the
                // element size to split them. An empty array gives a zero length.
                foreach (var item in array)
                {
                    WriteStructedObject(item);
                }
                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
                //end
            }
            else if (objType.Name == "List`1")
            {
                // Example: a List<int> {1, 2} writes the outer BranchList header and slot, then
                // one untagged LeafVariable header whose slot holds 8, then the two ints. The
                // outer slot then holds 2 + 4 + 8 = 14.
                Logger.Debug("List", "SerializeRunnerTypes");

                WriteHeader(Formatter.TreeNodeType.BranchList, objTagData);
                tempStreamLength = stream.Position;
                WriteDummyLength(); //BranchList8 + (length

                Type genericArgType = objType.GetTypeInfo().GetGenericArguments()[0];
                IList list = obj as IList;
                IEnumerable enumerable = obj as IEnumerable;
                // An empty list writes no inner node, so its outer length is 0. A non-empty
                // value-type list always has the inner leaf.
                if (list.Count != 0)
                {
                    if (genericArgType.GetTypeInfo().IsValueType)
                    {
                        long elementsStreamLength = stream.Position;
                        WriteHeader(Formatter.TreeNodeType.LeafVariable, null); //array의경우 dummy header
                        elementsStreamLength = stream.Position;
                        WriteDummyLength(); //LeafVariable4 + (length

                        foreach (var item in enumerable)
                        {
                            WriteStructedObject(item);
                        }
                        Writelenth(elementsStreamLength, (int)(stream.Length - elementsStreamLength) - 4);
                    }
                    else
                    {
                        // Each reference-type item becomes a full node with a null tag; a null
                        // item becomes a six-byte leaf.
                        foreach (var item in enumerable)
                        {
                            SerializeRunner(null, item);
                        }
                    }
                }

                // end
                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
            }
            else if (objType.Name == "SortedDictionary`2" || objType.Name == "Dictionary`2")
            {
                // found a map
                Logger.Debug("start " + objType.Name, "SerializeRunnerTypes");

                // Maps use the BranchList node type, not BranchMap, and hold key and value nodes
                // alternately with null tags, so a reader pairs them by position. Dictionary
                // enumerates in its own order, SortedDictionary in key order.
                WriteHeader(Formatter.TreeNodeType.BranchList, objTagData);
                tempStreamLength = stream.Position;
                WriteDummyLength();

                IDictionary dicList = obj as IDictionary;
                foreach (DictionaryEntry dicEntry in dicList)
                {
                    SerializeRunner(null, dicEntry.Key);
                    SerializeRunner(null, dicEntry.Value);
                }

                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
            }
            else if (objType.Name == "Tuple`2")
            {
                Logger.Debug("Tuple", "SerializeRunnerTypes");

                // The tuple node is marked LeafVariable even though its payload is two complete
                // nested nodes, Item1 then Item2.
                WriteHeader(Formatter.TreeNodeType.LeafVariable, objTagData);

                tempStreamLength = stream.Position;
                WriteDummyLength();

                IEnumerable tupleList = TupleToEnumerable(obj);
                foreach (var item in tupleList)
                {
                    SerializeRunner(null, item);
                }

                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
            }
            else  //class
            {
                Logger.Debug("start else", "SerializeRunnerTypes");
                // Reflection returns all instance fields, public and private, including
                // compiler-generated property backing fields. Each field becomes a child node
                // tagged by its TagAttribute, or untagged if it has none, in the order GetFields
                // returns them.
                FieldInfo[] fieldsInfo = objType.GetTypeInfo().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

                WriteHeader(Formatter.TreeNodeType.BranchList, objTagData);
                tempStreamLength = stream.Position;
                WriteDummyLength(); //BranchList8 + (length

                foreach (FieldInfo field in fieldsInfo)
                {
                    TagAttribute fieldTagData = field.GetCustomAttribute(typeof(TagAttribute), false) as TagAttribute;
                    object value = field.GetValue(obj);

                    SerializeRunner(fieldTagData, value);
                }
                Writelenth(tempStreamLength, (int)(stream.Length - tempStreamLength) - 4);
            }
        }


        /// <summary>
        /// Each call appends one complete root node to the stream; repeated calls append further
        /// roots after it.
        /// </summary>
        internal void Serialize(TagAttribute attr, Object obj)
        {
            SerializeRunner(attr, obj);
        }
	}
}
