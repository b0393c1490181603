/*
 * Builds a JSON object as text in an unmanaged buffer. Add escapes and quotes the key and value.
 * AddMember appends the member, with a comma after the first one, character by character, and
 * grows the buffer when needed. ToJsonString copies the used characters out between braces.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The building half: members are added in order as JSON text ("key":value) into the unmanaged pool, which
    /// doubles when full; ToJsonString wraps them in braces.
    /// </summary>
    public partial class JsonMapPair
    {
        public void Add(string key, string value)
        {
            // A null value is written as the bare literal, so Add("b", null) yields "b":null.
            AddMember(key, value == null ? "null" : Quote(value));
        }

        public unsafe string ToJsonString()
        {
            if (m_MemoryPool == IntPtr.Zero)
            {
                // No member has been added yet, so there is no pool and the result is an empty
                // object.
                return "{}";
            }
            return "{" + new string((char*)m_MemoryPool, 0, m_nUsedIndexOfMemory) + "}";
        }

        private unsafe void AddMember(string key, string jsonValue)
        {
            // The comma is written only when characters are already stored; a null key becomes an
            // empty quoted key.
            string member = (m_nUsedIndexOfMemory > 0 ? "," : "") + Quote(key ?? "") + ":" + jsonValue;
            // needed is counted in bytes. For example, 20 chars in use plus a 20-char member need
            // 80 bytes, so a 64-byte pool doubles once to 128.
            int needed = (m_nUsedIndexOfMemory + member.Length) * sizeof(char);
            if (m_MemoryPool == IntPtr.Zero)
            {
                while (m_nMemoryPoolSize < needed)
                {
                    m_nMemoryPoolSize *= 2;
                }
                m_MemoryPool = Marshal.AllocHGlobal(m_nMemoryPoolSize);
            }
            else if (needed > m_nMemoryPoolSize)
            {
                while (m_nMemoryPoolSize < needed)
                {
                    m_nMemoryPoolSize *= 2;
                }
                m_MemoryPool = Marshal.ReAllocHGlobal(m_MemoryPool, (IntPtr)m_nMemoryPoolSize);
            }
            char* pool = (char*)m_MemoryPool;
            foreach (char ch in member)
            {
                pool[m_nUsedIndexOfMemory++] = ch;
            }
        }

        private static string Quote(string text)
        {
            var sb = new StringBuilder(text.Length + 2);
            sb.Append('"');
            foreach (char ch in text)
            {
                switch (ch)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (ch < ' ')
                        {
                            sb.Append("\\u").Append(((int)ch).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(ch);
                        }
                        break;
                }
            }
            sb.Append('"');
            return sb.ToString();
        }
    }
}
