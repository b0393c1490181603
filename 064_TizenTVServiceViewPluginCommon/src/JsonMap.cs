/*
 * Wraps a JsonMapParser behind a null-safe surface. The parser is created on the first Parse call
 * that gets a non-null buffer, and every query is then forwarded to it unchanged. Until that
 * happens, or after Dispose, each query returns a neutral value instead: a zero node handle, 0, a
 * NONE type, an empty string, null for the nullable reads, or false. Node handles returned by one
 * call are passed back into later calls, so queries only mean something after Parse. Dispose and
 * the finalizer both release the parser, while the static serialize helpers use System.Text.Json
 * and never touch this state.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Text.Json;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.ViewPlugin.Common
{

    public class JsonMap : IDisposable
    {
        /// <summary>
        /// Holds the zero handle, which is also what the lookups below return when no parser
        /// exists; the assignment relies on JsonMapNode converting implicitly from IntPtr.
        /// </summary>
        public static readonly JsonMapNode RootNode = IntPtr.Zero;
        /// <summary>
        /// Public, static and writable, so changing it alters what GetVersion returns for every
        /// instance.
        /// </summary>
        public static string jsonmap_ver = "1.00d (24.04.18)";
        /// <summary>
        /// Null until the first Parse with a non-null buffer, and null again after Dispose; every
        /// method checks it before forwarding.
        /// </summary>
        private JsonMapParser m_parser = null;

        public JsonMap()
        {
        }
        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; it
        /// disposes the parser but leaves the field set.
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
                // Clearing the field makes a second Dispose a no-op and lets a later Parse build a
                // fresh parser.
                m_parser = null;
            }
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// A null buffer returns false without creating a parser; later calls reuse the same parser
        /// instance.
        /// </summary>
        public bool Parse(string strJsonBuffer)
        {
            if (strJsonBuffer == null)
                return false;

            if (m_parser == null)
                m_parser = new JsonMapParser();

            return m_parser.Parse(strJsonBuffer);
        }
        public int GetChildNodeCount(JsonMapNode parent)
        {
            if (m_parser == null)
                return 0;
            return m_parser.GetChildNodeCount(parent);
        }
        public JsonMapNode GetRootNode()
        {
            if (m_parser == null)
                return IntPtr.Zero;
            return m_parser.GetRootNode();
        }
        public JsonMapNodeType GetNodeType(JsonMapNode node)
        {
            if (m_parser == null)
                return JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;
            return m_parser.GetNodeType(node);
        }
        public JsonMapValueType GetValueType(JsonMapNode node)
        {
            if (m_parser == null)
                return JsonMapValueType.JSONMAP_VALUE_TYPE_NONE;
            return m_parser.GetValueType(node);
        }
        public JsonMapNode GetNode(string strPath)
        {
            if (strPath == null || m_parser == null)
                return IntPtr.Zero;
            return m_parser.GetNode(strPath);
        }
        public JsonMapNode GetNode(JsonMapNode parent, string strPath)
        {
            if (strPath == null || m_parser == null)
                return IntPtr.Zero;
            return m_parser.GetNode(parent, strPath);
        }

        public JsonMapNode GetChildNode(JsonMapNode parent, int nIndex)
        {
            if (m_parser == null)
                return IntPtr.Zero;
            return m_parser.GetChildNode(parent, nIndex);
        }
        public string GetKeyStr(JsonMapNode node)
        {
            if (m_parser == null)
                return String.Empty;
            return m_parser.GetKeyStr(node);
        }
        public string GetValueStr(JsonMapNode node)
        {
            if (m_parser == null)
                return String.Empty;
            return m_parser.GetValueStr(node);
        }
        public string GetValueStr(JsonMapNode parent, string strPath)
        {
            if (strPath == null || m_parser == null)
                return String.Empty;
            return m_parser.GetValueStr(parent, strPath);
        }
        /// <summary>
        /// The nullable reads return null when nothing has been parsed, so callers can tell "no
        /// value" apart from false or 0.
        /// </summary>
        public bool? GetValueBool(JsonMapNode node)
        {
            if (m_parser == null)
                return null;
            return m_parser.GetValueBool(node);
        }
        public int? GetValueInt(JsonMapNode node)
        {
            if (m_parser == null)
                return null;
            return m_parser.GetValueInt(node);
        }
        public double? GetValueDbl(JsonMapNode node)
        {
            if (m_parser == null)
                return null;
            return m_parser.GetValueDbl(node);
        }
        public bool? CheckValueBool(JsonMapNode node, bool bValue)
        {
            if (m_parser == null)
                return null;
            return m_parser.CheckValueBool(node, bValue);
        }
        public bool? CheckValueInt(JsonMapNode node, int nValue)
        {
            if (m_parser == null)
                return null;
            return m_parser.CheckValueInt(node, nValue);
        }
        public bool? CheckValueDbl(JsonMapNode node, double dValue)
        {
            if (m_parser == null)
                return null;
            return m_parser.CheckValueDbl(node, dValue);
        }
        /// <summary>
        /// Unlike the boolean and numeric checks, the string checks return false rather than null
        /// when there is no parser or the argument is null.
        /// </summary>
        public bool CheckValueStr(JsonMapNode node, string value)
        {
            if (value == null || m_parser == null)
                return false;
            return m_parser.CheckValueStr(node, value);
        }
        public bool CheckKeyStr(JsonMapNode node, string key)
        {
            if (key == null || m_parser == null)
                return false;
            return m_parser.CheckKeyStr(node, key);
        }
        /// <summary>
        /// The parser is only created in Parse, so calling this before Parse returns false and
        /// changes nothing.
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
        /// Uses JsonSerializer with default options, and any exception it throws passes through to
        /// the caller.
        /// </summary>
        static public string SerializeObject(object instance)
        {
            return JsonSerializer.Serialize(instance);
        }
        static public T DeserializeObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json);
        }

        public string GetVersion()
        {
            return jsonmap_ver;
        }
    }
}
