/*
 * Exposes a node-based JSON parser through JsonMap, where nodes are opaque IntPtr handles that
 * callers pass back to query types, keys, values and children. JsonMap creates its JsonMapParser
 * lazily in Parse and forwards the node queries to it. Until a parser exists, each query returns a
 * neutral value such as IntPtr.Zero, 0, an empty string, false or null. JsonMapNode lets a handle
 * travel either as a struct or as a raw IntPtr. JsonMapPair holds a memory-pool pointer, its size
 * and a used index, and formats integers into raw char buffers with unsafe code.
 */
using System;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Value-type wrapper around a single node handle; copying it copies only the IntPtr.
    /// </summary>
    internal struct JsonMapNode
    {
        private IntPtr node;

        public JsonMapNode(IntPtr value)
        {
            this.node = value;
        }

        public IntPtr Value
        {
            get
            {
                return this.node;
            }

            set
            {
                this.node = value;
            }
        }

        /// <summary>
        /// The two implicit conversions make JsonMapNode and IntPtr interchangeable, so
        /// GetValueStr(JsonMapNode, string) also accepts a handle returned by GetNode or
        /// GetChildNode.
        /// </summary>
        public static implicit operator IntPtr(JsonMapNode jmnode)
        {
            return jmnode.Value;
        }

        public static implicit operator JsonMapNode(IntPtr jmnode)
        {
            return new JsonMapNode(jmnode);
        }
    }

    internal class JsonMap : IDisposable
    {
        public static string jsonmap_ver = "1.00 (24.05.08)";

        public static readonly IntPtr RootNode = IntPtr.Zero;
        private JsonMapParser m_parser = null;

        public JsonMap()
        {
        }

        /// <summary>
        /// The finalizer releases the parser when Dispose was never called. Dispose nulls the field
        /// and suppresses finalization, so the parser is not disposed twice.
        /// </summary>
        ~JsonMap()
        {
            if (m_parser != null)
                m_parser.Dispose();
        }

        public void Dispose()
        {
            if (m_parser != null)
            {
                m_parser.Dispose();
                m_parser = null;
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null buffer returns false without creating a parser. Any other input creates the
        /// parser once and reuses it on later calls, so even after a failed parse the getters below
        /// reach the parser instead of returning their no-parser defaults.
        /// </summary>
        public bool Parse(string strJsonBuffer)
        {
            if (strJsonBuffer == null)
                return false;

            if (m_parser == null)
                m_parser = new JsonMapParser();

            return m_parser.Parse(strJsonBuffer);
        }
        /// <summary>
        /// A static one-shot lookup that needs neither an instance nor a prior Parse call. A null
        /// or empty buffer or path returns an empty string before any parsing happens.
        /// </summary>
        public static string ParseGetValueStr(string strJsonBuffer, string strPath)
        {
            if (((strJsonBuffer == null) || (strJsonBuffer == string.Empty)) || (strJsonBuffer.Length == 0))
                return string.Empty;
            if (((strPath == null) || (strPath == string.Empty)) || (strPath.Length == 0))
                return string.Empty;

            return JsonMapParser.ParseGetValueStr(strJsonBuffer, strPath);
        }
        public int GetChildNodeCount(IntPtr parent)
        {
            if (m_parser == null)
                return 0;

            return m_parser.GetChildNodeCount(parent);
        }
        public IntPtr GetRootNode()
        {
            if (m_parser == null)
                return IntPtr.Zero;

            return m_parser.GetRootNode();
        }
        public JsonMapNodeType GetNodeType(IntPtr node)
        {
            if (m_parser == null)
                return JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;

            return m_parser.GetNodeType(node);
        }
        public JsonMapValueType GetValueType(IntPtr node)
        {
            if (m_parser == null)
                return JsonMapValueType.JSONMAP_VALUE_TYPE_NONE;

            return m_parser.GetValueType(node);
        }
        public IntPtr GetNode(string strPath)
        {
            if (strPath == null || m_parser == null)
                return IntPtr.Zero;

            return m_parser.GetNode(strPath);
        }
        public IntPtr GetNode(IntPtr parent, string strPath)
        {
            if (strPath == null || m_parser == null)
                return IntPtr.Zero;

            return m_parser.GetNode(parent, strPath);
        }
        public IntPtr GetChildNode(IntPtr parent, int nIndex)
        {
            if (m_parser == null)
                return IntPtr.Zero;

            return m_parser.GetChildNode(parent, nIndex);
        }
        public string GetKeyStr(IntPtr node)
        {
            if (m_parser == null)
                return string.Empty;

            return m_parser.GetKeyStr(node);
        }
        public string GetValueStr(IntPtr node)
        {
            if (m_parser == null)
                return string.Empty;

            return m_parser.GetValueStr(node);
        }
        public string GetValueStr(JsonMapNode parent, string strPath)
        {
            if (strPath == null || m_parser == null)
                return string.Empty;

            return m_parser.GetValueStr(parent, strPath);
        }
        /// <summary>
        /// The nullable results keep "no parser" (null) apart from whatever the parser answers.
        /// Null therefore means that Parse was never called with a non-null buffer, or that the
        /// instance has been disposed.
        /// </summary>
        public bool? GetValueBool(IntPtr node)
        {
            if (m_parser == null)
                return null;

            return m_parser.GetValueBool(node);
        }
        public int? GetValueInt(IntPtr node)
        {
            if (m_parser == null)
                return null;

            return m_parser.GetValueInt(node);
        }
        public double? GetValueDbl(IntPtr node)
        {
            if (m_parser == null)
                return null;

            return m_parser.GetValueDbl(node);
        }
        public bool? CheckValueBool(IntPtr node, bool bValue)
        {
            if (m_parser == null)
                return null;

            return m_parser.CheckValueBool(node, bValue);
        }
        public bool? CheckValueInt(IntPtr node, int nValue)
        {
            if (m_parser == null)
                return null;

            return m_parser.CheckValueInt(node, nValue);
        }
        public bool? CheckValueDbl(IntPtr node, double dValue)
        {
            if (m_parser == null)
                return null;

            return m_parser.CheckValueDbl(node, dValue);
        }
        /// <summary>
        /// Unlike the nullable Check methods above, these return a plain bool, so a null argument,
        /// a missing parser and a mismatch all give false.
        /// </summary>
        public bool CheckValueStr(IntPtr node, string value)
        {
            if (value == null || m_parser == null)
                return false;

            return m_parser.CheckValueStr(node, value);
        }
        public bool CheckKeyStr(IntPtr node, string key)
        {
            if (key == null || m_parser == null)
                return false;

            return m_parser.CheckKeyStr(node, key);
        }
        /// <summary>
        /// Returns false while no parser exists, so the pool size can be set only after Parse has
        /// received a non-null buffer.
        /// </summary>
        public bool SetMemoryPoolSize(int nAllocBytes)
        {
            if (m_parser == null)
                return false;

            return m_parser.SetMemoryPoolSize(nAllocBytes);
        }
        public int GetMemoryPoolSize()
        {
            if (m_parser == null)
                return 0;

            return m_parser.GetMemoryPoolSize();
        }
        /// <summary>
        /// Behaves like FSJson.Serialize and FSJson.Deserialize: a null instance gives null, blank
        /// JSON gives default(T), and an options object of any other type is ignored.
        /// </summary>
        public static string Serialize(object instance, object options = null)
        {
            return instance == null ? null : global::System.Text.Json.JsonSerializer.Serialize(instance, options as global::System.Text.Json.JsonSerializerOptions);
        }

        public static T Deserialize<T>(string json, object options = null)
        {
            return string.IsNullOrWhiteSpace(json) ? default(T) : global::System.Text.Json.JsonSerializer.Deserialize<T>(json, options as global::System.Text.Json.JsonSerializerOptions);
        }

        public string GetVersion()
        {
            return JsonMap.jsonmap_ver;
        }
    }

    internal partial class JsonMapPair : IDisposable
    {
        private IntPtr m_MemoryPool = IntPtr.Zero;
        private int m_nUsedIndexOfMemory = 0;
        private int m_nMemoryPoolSize = 4096;
        public JsonMapPair()
        {
        }

        /// <summary>
        /// Writes the decimal digits of ulValue into pszStr as UTF-16 followed by '\0' and sets
        /// nStrLen to the character count without the terminator. Digits are produced
        /// least-significant first and then reversed in place. The buffer needs room for up to 20
        /// digits plus sign and terminator, 22 chars in all, and the method returns true on both
        /// paths.
        /// </summary>
        static unsafe bool _ConvertIntToString(ulong ulValue, bool bNegative, char* pszStr, ref int nStrLen)
        {
            int nLen = 0;
            int nPos = 0;
            char* pInBuf = pszStr;
            ulong ulConvValue;

            if (bNegative)
            {
                *pInBuf++ = '-';
                // For negatives, ulValue carries the bit pattern of a negative long, so
                // reinterpreting it and negating recovers the magnitude: (ulong)(-123L) becomes
                // 123.
                ulConvValue = (ulong)(-((long)ulValue));
                do
                {
                    *(ushort*)pInBuf++ = (ushort)(48 + ulConvValue % 10);
                    ulConvValue /= 10;
                    nLen++;
                } while (ulConvValue != 0);

                *(pInBuf++) = '\0';

                // The digits sit at indexes 1..nLen behind the sign, so the swap runs inward from
                // both ends of that range: "-321" becomes "-123", and nStrLen = 4 counts the sign.
                char* pFrom = pszStr + nPos + 1;
                char* pTo = pszStr + nLen - nPos;
                int nHalflen = (nLen) / 2;
                char cBuffer;
                while (nPos < nHalflen)
                {
                    cBuffer = *pFrom;
                    *pFrom++ = *pTo;
                    *pTo-- = cBuffer;
                    nPos++;
                }

				nStrLen = nLen + 1;
            }
            else
            {
                ulConvValue = ulValue;
                do
                {
                    *(ushort*)pInBuf++ = (ushort)(48 + ulConvValue % 10);
                    ulConvValue /= 10;
                    nLen++;
                } while (ulConvValue != 0);

                *(pInBuf++) = '\0';

                // Without a sign the digits occupy indexes 0..nLen-1. For 1230 the loop writes
                // "0321", two swaps give "1230", and nStrLen is 4.
                char* pFrom = pszStr + nPos;
                char* pTo = pszStr + nLen - nPos - 1;
                int nHalflen = (nLen) / 2;
                char cBuffer;
                while (nPos < nHalflen)
                {
                    cBuffer = *pFrom;
                    *pFrom++ = *pTo;
                    *pTo-- = cBuffer;
                    nPos++;
                }

				nStrLen = nLen;
            }

            return true;
        }

        /// <summary>
        /// Returns whatever ToJsonString produces, so logging or interpolating a pair shows its
        /// JSON form.
        /// </summary>
        public override string ToString() { return this.ToJsonString(); }
    }
}
