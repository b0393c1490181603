using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Tizen.TV.Broadcast.TVService.Core;
using TreeNodeType = Tizen.TV.Broadcast.TVService.Core.Formatter.TreeNodeType;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Provides details for a service databasedb.
    /// </summary>
    public class ServiceData : ISpecialMarshal, IDisposable
    {
        /// <summary>
        /// Constants detailing available serviceDataTags.
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// The marshalable class ServicedataTree 
            /// </summary>
            Tree,
            /// <summary>
            /// Data size
            /// </summary>
            TreeSize,
            /// <summary>
            /// Data Bufer
            /// </summary>
            TreeData,
            /// <summary>
            /// Favorite
            /// </summary>
            Favorites,
        };

        /// <summary>
        /// Map from the Int16 value of a ServiceDataTag to its stored value. The values are int,
        /// ulong, string, enum, UInt16 or StringUTF8Wrapper as set, or boxed int, ulong and string
        /// once read from a stream.
        /// </summary>
        private ConcurrentDictionary<Int16, object> dir;

        /// <summary>
        /// The marshal calls store the Serializer and Deserializer passed to them here, and Dispose
        /// disposes whatever these fields hold.
        /// </summary>
        private Serializer serializer;
        private Deserializer deserializer;

        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the ServiceData class.
        /// </summary>
        public ServiceData()
          {
            // A new instance holds no tags, so every Get throws until the matching Set has run.
            dir = new ConcurrentDictionary<Int16, object>();
            serializer = null;
            deserializer = null;
        }

        /// <summary>
        /// Initializes a new instance of the ServiceData class with passed value.
        /// </summary>
        /// <param name="that">ServiceData instance.</param>
        public ServiceData(ServiceData that)
        {
            if (that != null)
            {
                // The map itself is new, but the stored value objects are the same references as
                // in the source.
                dir = new ConcurrentDictionary<Int16, object>(that.dir);
                // These are new objects built from the source's, so disposing this instance does
                // not dispose the source's serializer or deserializer.
                serializer = new Serializer(that.serializer);
                deserializer = new Deserializer(that.deserializer);
            }
        }

        /// <summary>
        /// Destroy ServiceData class.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // A second call, from Dispose or the finalizer, returns here and does nothing.
            if (disposed)
            {
                // Cleanup is Already Done.
                return;
            }

            // The map is cleared only on an explicit Dispose; the finalizer path leaves it alone.
            if (disposing)
            {
                if (dir != null)
                {
                    dir.Clear();
                    dir = null;
                }
            }

            // These run only on an explicit Dispose; from the finalizer the stream they may share
            // with the source of a copy is left alone.
            if (disposing && null != serializer)
            {
                Logger.Debug("serializer");
                serializer.Dispose();
                serializer = null;
            }


            if (disposing && null != deserializer)
            {
                Logger.Debug("deserializer");
                deserializer.Dispose();
                deserializer = null;
            }

            // Set last, so any later call returns at the guard above.
            disposed = true;
        }

        /// <summary>
        /// Destroy ServiceData class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer does not need to run again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the ServiceData class.
        /// </summary>
        ~ServiceData()
        {
            Dispose(false);
        }

        /// <summary>
        /// Set property values using DataTag.
        /// </summary>
        /// <param name="tag">serviceDataTag</param>
        /// <param name="data">value</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen> 4</since_tizen>
        public void Set(ServiceDataTag tag, object data)
        {
            // A null data throws NullReferenceException here, so null can never be stored through
            // Set.
            Type type = data.GetType();
            if (type.Equals(typeof(bool)))
            {
                // A bool is stored as 1 or 0 because WriteItem has no branch for bool but writes
                // Int32 as a fixed leaf. GetDigital turns it back with Convert.ToBoolean.
                dir[((Int16)tag)] = Convert.ToInt32(data);
                return;
            }

            // This replaces any earlier value for the same tag. A type that WriteItem does not
            // handle is kept here but logged and left out when serialized.
            dir[((Int16)tag)] = data;
        }

        /// <summary>
        /// Returns property values using DataTag.
        /// </summary>
        /// <param name="tag">serviceDataTag</param>
        /// <returns>property value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public object Get(ServiceDataTag tag)
        {
            object data = null;
            // A missing tag throws rather than returning null, so Get cannot be used to test
            // whether a tag is present.
            bool bOk = dir.TryGetValue((Int16)tag, out data);
            if (bOk == false)
            {
                throw new ArgumentException("Key " + tag.ToString() + " is not present in map.");
            }

            return data;
        }


        /// <summary>
        /// Get ChannelType information of ServiceData Class
        /// </summary>
        /// <returns>ChannelType value. </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public ChannelType GetChannelType()
        {
            // Enum.ToObject accepts both the enum stored by SetChannelType and the plain int that
            // DeserializeRunner stores for fixed leaves.
            return (ChannelType)Enum.ToObject(typeof(ChannelType), this.Get(ServiceDataTag.ChannelType));
        }

        /// <summary>
        /// Set ChannelType member of ServiceData Class.
        /// </summary>
        /// <param name="type">Parameter is ChannelType.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetChannelType(ChannelType type)
        {
            this.Set(ServiceDataTag.ChannelType, type);
        }

        /// <summary>
        /// Get ChannelNumber information of ServiceData Class.
        /// </summary>
        /// <returns>int value</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetChannelNumber()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.ChannelNumber));
        }

        /// <summary>
        /// Set ChannelNumber member of ServiceData Class.
        /// </summary>
        /// <param name="number">number.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetChannelNumber(int number)
        {
            this.Set(ServiceDataTag.ChannelNumber, number);
        }

        /// <summary>
        /// Get ServiceProfile information of ServiceData Class.
        /// </summary>
        /// <returns>ServiceProfile. </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public ServiceProfile GetServiceProfile()
        {
            return (ServiceProfile)Enum.ToObject(typeof(ServiceProfile), this.Get(ServiceDataTag.ServiceProfile));
        }

        /// <summary>
        /// Set ServiceProfile member of ServiceData Class.
        /// </summary>
        /// <param name="profile">Parameter is ServiceProfile.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetServiceProfile(ServiceProfile profile)
        {
            this.Set(ServiceDataTag.ServiceProfile, profile);
        }

        /// <summary>
        /// Get Frequency information of ServiceData Class.
        /// </summary>
        /// <returns>frequency value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetFrequency()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.Frequency));
        }

        /// <summary>
        /// Set Frequency member of ServiceData Class.
        /// </summary>
        /// <param name="frequency">Parameter is int frequency.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetFrequency(int frequency)
        {
            this.Set(ServiceDataTag.Frequency, frequency);
        }

        /// <summary>
        /// Get Bandwidth information of ServiceData Class.
        /// </summary>
        /// <returns>Bandwidth value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public Bandwidth GetBandwidth()
        {
            return (Bandwidth)Enum.ToObject(typeof(Bandwidth), this.Get(ServiceDataTag.Bandwidth));
        }


        /// <summary>
        /// Set Bandwidth member of ServiceData Class.
        /// </summary>
        /// <param name="Bandwidth">Bandwidth.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetBandwidth(Bandwidth Bandwidth)
        {
            this.Set(ServiceDataTag.Bandwidth, Bandwidth);
        }

        /// <summary>
        /// Get Modulation information of ServiceData Class.
        /// </summary>
        /// <returns> Modulation value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public Modulation GetModulation()
        {
            return (Modulation)Enum.ToObject(typeof(Modulation), this.Get(ServiceDataTag.Modulation));
        }


        /// <summary>
        /// Set Modulation member of ServiceData Class.
        /// </summary>
        /// <param name="Modulation">Modulation.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetModulation(Modulation Modulation)
        {
            this.Set(ServiceDataTag.Modulation, Modulation);
        }

        /// <summary>
        /// Get Digital information of ServiceData Class.
        /// </summary>
        /// <returns> bool value. </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public bool GetDigital()
        {
            // The stored value is 0 or 1 from Set or an int from the stream; any nonzero value
            // reads as true.
            return Convert.ToBoolean(this.Get(ServiceDataTag.Digital));
        }


        /// <summary>
        /// Set Digital member of ServiceData Class.
        /// </summary>
        /// <param name="bDigital">bool Digital.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetDigital(bool bDigital)
        {
            this.Set(ServiceDataTag.Digital, bDigital);
        }

        /// <summary>
        /// Get ServiceId information of ServiceData Class.
        /// </summary>
        /// <returns>ServiceId value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public ulong GetServiceId()
        {
            // After deserialization this tag holds a UInt64, because ServiceID is one of the two
            // variable-leaf tags read as 64-bit.
            return Convert.ToUInt64(this.Get(ServiceDataTag.ServiceID));
        }


        /// <summary>
        /// Set ServiceId member of ServiceData Class.
        /// </summary>
        /// <param name="serviceid">int ServiceId.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetServiceId(ulong serviceid)
        {
            this.Set(ServiceDataTag.ServiceID, serviceid);
        }

        /// <summary>
        /// Get Major information of ServiceData Class.
        /// </summary>
        /// <returns>int Major value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetMajor()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.Major));
        }


        /// <summary>
        /// Set Major member of ServiceData Class.
        /// </summary>
        /// <param name="major">Parameter is int Major. </param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetMajor(ushort major)
        {
            // The ushort is kept as UInt16 until written. WriteItem widens it to an Int32 fixed
            // leaf, and it comes back from a stream as int.
            this.Set(ServiceDataTag.Major, major);
        }

        /// <summary>
        /// Get Minor information of ServiceData Class.
        /// </summary>
        /// <returns> int minor value . </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetMinor()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.Minor));
        }

        /// <summary>
        /// Set Minor member of ServiceData Class.
        /// </summary>
        /// <param name="minor">int Parameter is 'int Minor'.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetMinor(int minor)
        {
            this.Set(ServiceDataTag.Minor, minor);
        }

        /// <summary>
        /// Get ProgramNumber information of ServiceData Class.
        /// </summary>
        /// <returns> int ProgramNumber value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetProgramNumber()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.ProgramNumber));
        }


        /// <summary>
        /// Set ProgramNumber member of ServiceData Class.
        /// </summary>
        /// <param name="ProgramNumber">Parameter is ProgramNumber.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetProgramNumber(int ProgramNumber)
        {
            this.Set(ServiceDataTag.ProgramNumber, ProgramNumber);
        }

        /// <summary>
        /// Get ServiceName information of ServiceData Class.
        /// </summary>
        /// <returns>ServiceName value.</returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public string GetServiceName()
        {
            return this.Get(ServiceDataTag.ServiceName).ToString();
        }

        /// <summary>
        /// Set ServiceName member of ServiceData Class.
        /// </summary>
        /// <param name="ServiceName">Parameter is 'string ServiceName'.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetServiceName(string ServiceName)
        {
            // A plain string is written as a UTF-16 variable leaf. Only a StringUTF8Wrapper value
            // is written as UTF-8.
            this.Set(ServiceDataTag.ServiceName, ServiceName);
        }

        /// <summary>
        /// Get ServiceType information of ServiceData Class.
        /// </summary>
        /// <returns>ServiceType. </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public int GetServiceType()
        {
            return Convert.ToInt32(this.Get(ServiceDataTag.ServiceType));
        }


        /// <summary>
        /// Set ServiceType member of ServiceData Class.
        /// </summary>
        /// <param name="ServiceType">Parameter is int ServiceType.</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetServiceType(int ServiceType)
        {
            this.Set(ServiceDataTag.ServiceType, ServiceType);
        }

        /// <summary>
        /// Get Lockmode information of ServiceData Class.
        /// </summary>
        /// <returns>lockmode value. </returns>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public LockedMode GetLockedMode()
        {
            return (LockedMode)Enum.ToObject(typeof(LockedMode), this.Get(ServiceDataTag.LockedMode));
        }


        /// <summary>
        ///Set LockedMode member of ServiceData Class.
        /// </summary>
        /// <param name="Lockmode">Parameter is Lockmode .</param>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        /// <since_tizen>4</since_tizen>
        public void SetLockedMode(LockedMode Lockmode)
        {
            this.Set(ServiceDataTag.LockedMode, Lockmode);
        }

        /// <summary>
        /// Picks a leaf form from the runtime type of the value. Int32, enums, Byte and UInt16
        /// become fixed leaves with no length field. Int64, UInt64 and strings become variable
        /// leaves with a 4-byte length in front.
        /// </summary>
        private void WriteItem(DictionaryEntry entry)
        {
            Type type = entry.Value.GetType();
            // Enums use the same fixed-leaf form as Int32, and the reader gives them back as int.
            if (type.Name == "Int32" || (type.GetTypeInfo().IsEnum))
            {
                this.serializer.WriteHeader(TreeNodeType.LeafFixed, new TagAttribute((short)entry.Key));
                this.serializer.WriteStructedObject(entry.Value);
            }
            else if (type.Name == "Int64" || type.Name == "UInt64")
            {
                this.serializer.WriteHeader(TreeNodeType.LeafVariable, new TagAttribute((short)entry.Key));
                // The length 8 goes before the 64-bit value. The reader decodes 64-bit values only
                // for ServiceID and DefaultAuthorityID.
                this.serializer.WriteStructedObject(8);
                this.serializer.WriteStructedObject(entry.Value);
            }
            else if (type.Equals(typeof(String)))
            {
                this.serializer.WriteHeader(TreeNodeType.LeafVariable, new TagAttribute((short)entry.Key));
                // The string's byte count is known only after it is written, so a placeholder is
                // written first and patched afterwards.
                int lenPos = this.serializer.GetStreamPosition();
                this.serializer.WriteDummyLength();
                this.serializer.WriteStringUTF16(entry.Value as string);
                // The patched value is the number of bytes after the 4-byte length field. For
                // example, with the field at 100 and the stream ending at 130, it is 26. This
                // relies on the stream length being the end of what was just written.
                this.serializer.Writelenth(lenPos, (int)(this.serializer.GetStreamLength() - lenPos - 4));
            }
            else if (type.Name == "StringUTF8Wrapper")
            {
                this.serializer.WriteHeader(TreeNodeType.LeafVariable, new TagAttribute((short)entry.Key));
                int lenPos = this.serializer.GetStreamPosition();
                this.serializer.WriteDummyLength();
                this.serializer.WriteStringUTF8((entry.Value as StringUTF8Wrapper).Str);
                this.serializer.Writelenth(lenPos, (int)(this.serializer.GetStreamLength() - lenPos - 4));
            }
            else if (type.Name == "Byte" || type.Name == "UInt16")
            {
                // Widened to Int32 so that the reader's single int read for fixed leaves stays in
                // step.
                this.serializer.WriteHeader(TreeNodeType.LeafFixed, new TagAttribute((short)entry.Key));
                this.serializer.WriteStructedObject(Convert.ToInt32(entry.Value));
            }
            else
            {
                // The entry is skipped entirely, so the value does not appear in the written map.
                Logger.Error("#######ERROR WriteItem Ignore type.Name = " + type.Name + "#########");
            }
        }

        /// <summary>
        /// Layout: a BranchList under attr, then a TreeSize leaf holding a 4-byte value, then a
        /// TreeData leaf wrapping a BranchMap of one leaf per entry. All four lengths start as
        /// placeholders.
        /// </summary>
        private void SerializerRunner(TagAttribute attr)
        {
            this.serializer.WriteHeader(TreeNodeType.BranchList, attr);
            int listLenPos = this.serializer.GetStreamPosition();
            this.serializer.WriteDummyLength();

            this.serializer.WriteHeader(TreeNodeType.LeafVariable, new TagAttribute(ServiceData.Tag.TreeSize));
            // The TreeSize leaf declares a length of 4, and its value is the placeholder patched
            // below.
            this.serializer.WriteStructedObject(4);
            int dataLenPos = this.serializer.GetStreamPosition();
            this.serializer.WriteDummyLength();

            this.serializer.WriteHeader(TreeNodeType.LeafVariable, new TagAttribute(ServiceData.Tag.TreeData));
            int treeLenPos = this.serializer.GetStreamPosition();
            this.serializer.WriteDummyLength();

            this.serializer.WriteHeader(TreeNodeType.BranchMap, null);
            int mapLenPos = this.serializer.GetStreamPosition();
            this.serializer.WriteDummyLength();

            // Enumerating through IDictionary yields DictionaryEntry values. The order is
            // unspecified, which is harmless because the reader keys each leaf by its tag.
            IDictionary map = dir;
            foreach (DictionaryEntry entry in map)
            {
                WriteItem(entry);
            }

            // Patched only after all items are written, because only then is the end of the stream
            // known. Each length counts the bytes after its own 4-byte field.
            this.serializer.Writelenth(listLenPos, (int)(this.serializer.GetStreamLength() - listLenPos - 4));
            // This is measured from the TreeData length field, not from its own field, so TreeSize
            // always equals the TreeData length. For example, with that field at 40 and the stream
            // ending at 200, both get 156.
            this.serializer.Writelenth(dataLenPos, (int)(this.serializer.GetStreamLength() - treeLenPos - 4));
            this.serializer.Writelenth(treeLenPos, (int)(this.serializer.GetStreamLength() - treeLenPos - 4));
            this.serializer.Writelenth(mapLenPos, (int)(this.serializer.GetStreamLength() - mapLenPos - 4));
        }

        void ISpecialMarshal.Serialize(Serializer serializer, TagAttribute attr)
        {
            // The caller's serializer is kept, so disposing this object later also disposes it.
            this.serializer = serializer;
            SerializerRunner(attr);
        }

        /// <summary>
        /// Mirrors SerializerRunner. It skips the list header and length, the TreeSize header,
        /// length and value, the TreeData header and length, and the map header, then reads the map
        /// length.
        /// </summary>
        internal void DeserializeRunner()
        {
            deserializer.DeserializeHeader();
            deserializer.DeserializeLen();
            deserializer.DeserializeHeader();
            deserializer.DeserializeLen();
            deserializer.DeserializeValue(typeof(int));
            deserializer.DeserializeHeader();
            deserializer.DeserializeLen();
            deserializer.DeserializeHeader();
            int maplen = deserializer.DeserializeLen();

            // End of the map, counted from just after its length field. A map length of 0 adds
            // nothing. Existing entries are never cleared, only overwritten by tag.
            long end = deserializer.GetPosition() + maplen;
            while (deserializer.GetPosition() < end)
            {
                Int16 header = deserializer.DeserializeHeader();
                Int16 tag = deserializer.GetTagFromHeader(header);
                TreeNodeType treetype = deserializer.GetNodeTypeFromHeader(header);

                object val;
                if (treetype == TreeNodeType.LeafFixed)
                {
                    // Every fixed leaf is read as int, so enums, bytes, ushorts and bools all come
                    // back as boxed int and rely on the getters to convert.
                    val = deserializer.DeserializeValue(typeof(int));
                }
                else
                {
                    // The length is read before the tag is examined, because the string readers
                    // need it.
                    int vallen = deserializer.DeserializeLen();
                    switch ((ServiceDataTag)tag)
                    {
                        case ServiceDataTag.ServiceID:
                        case ServiceDataTag.DefaultAuthorityID:
                            val = deserializer.DeserializeValue(typeof(UInt64));
                            break;
                        case ServiceDataTag.ServiceName:
                        case ServiceDataTag.Guidance:
                        case ServiceDataTag.MultilangServiceName:
                        case ServiceDataTag.ShortServiceName:
                        case ServiceDataTag.OnTVJsonMeta:
                            val = deserializer.DeserializeStringUTF16(vallen);
                            break;
                        case ServiceDataTag.DefaultAuthority:
                            val = deserializer.DeserializeStringUTF8(vallen);
                            break;
                        case ServiceDataTag.ProviderName:
                            val = deserializer.DeserializeStringUTF16(vallen);
                            break;
                        default:
                            Logger.Error(string.Format("#######ERROR deserializer Ignore tag={0}#########", tag));
                            // The payload is read and discarded so the following headers stay in step.
                            deserializer.DeserializeStringUTF8(vallen);
                            // Unknown variable tags are stored as null, so Get returns null for
                            // them instead of throwing.
                            val = null;
                            break;
                    }

                }

                // If a tag appears twice in the stream, the last value wins.
                dir[tag] = val;
            }
        }

        void ISpecialMarshal.Deserialize(Deserializer deserializer)
        {
            // The caller's deserializer is kept, so disposing this object later also disposes it.
            this.deserializer = deserializer;
            DeserializeRunner();
        }
    }
}
