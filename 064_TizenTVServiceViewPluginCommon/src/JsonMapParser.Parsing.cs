/*
 * Parses JSON text into a tree of JMNode structs kept in one unmanaged block, then answers queries
 * through IntPtr handles to those nodes. Parse sizes and allocates the block, and ParseValue
 * descends recursively. Every node, key and value is carved from the block by Alloc, a bump
 * allocator. NewNode appends each child after its previous sibling, which it reads from
 * m_pCurNode. The getters cast a handle back to a JMNode pointer and return copied text or typed
 * values, or empty results when no tree exists. A handle belongs to the current tree and must not
 * be used after the next Parse or Dispose, because both free the whole block at once.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The parsing half: Parse builds the node tree in one unmanaged pool (nodes, then their key and value texts,
    /// unescaped); the getters walk it. A path is keys joined by '.', a number picking an array's item. Parse and Dispose
    /// take the parser's lock: a tile re-parses its one map from whichever thread reads it, and a parse must not free or
    /// link into another's pool.
    /// </summary>
    partial class JsonMapParser : IDisposable
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        public unsafe bool Parse(string strJsonBuffer)
        {
            // Freeing the earlier tree comes first, so old handles must not be used after this
            // point. The Synchronized lock is reentrant, so this nested Dispose does not block.
            Dispose();
            if (string.IsNullOrEmpty(strJsonBuffer))
            {
                return false;
            }

            fixed (char* pszJson = strJsonBuffer)
            {
                // Keys and values are copied out of the text, so the pool adds twice the text's
                // size in bytes, including a terminator, to the predicted node space. A 100-char
                // text adds (100+1)*2*2 = 404 bytes. A larger minimum set through
                // SetMemoryPoolSize wins.
                int nSize = _PredictAllocMemorySize(pszJson, strJsonBuffer.Length) + (strJsonBuffer.Length + 1) * sizeof(char) * 2;
                if (m_nAllocMemorySize > nSize)
                {
                    nSize = m_nAllocMemorySize;
                }
                m_MemoryPool = Marshal.AllocHGlobal(nSize);
                m_nAllocatedMemorySize = nSize;
                m_nUsedIndexOfMemory = 0;
                m_nJsonSize = (uint)strJsonBuffer.Length;
                m_nLineCount = 0;
                InitMemoryPool();

                char* pos = SkipSpace(pszJson);
                // The root has no parent, so it is linked nowhere; ParseValue sets its type.
                m_pRootNode = NewNode(null);
                pos = ParseValue(pos, m_pRootNode, 0);
                // A scalar at top level, such as 42, parses but is rejected, because only an
                // object or array root counts. Any failure frees the pool, so the getters return
                // empty results.
                if (pos == null || (m_pRootNode->type != JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT && m_pRootNode->type != JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY))
                {
                    dbgprintf(">>> [ERR] Can't parse json");
                    Dispose();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Parses, reads one path and disposes in a single step. A parse failure and a missing path
        /// both yield an empty string.
        /// </summary>
        public static string ParseGetValueStr(string strJsonBuffer, string strPath)
        {
            using (var parser = new JsonMapParser())
            {
                if (!parser.Parse(strJsonBuffer))
                {
                    return string.Empty;
                }
                return parser.GetValueStr(parser.GetNode(strPath));
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose()
        {
            // A second call finds IntPtr.Zero and frees nothing.
            if (m_MemoryPool != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_MemoryPool);
                m_MemoryPool = IntPtr.Zero;
            }
            unsafe
            {
                // Every getter checks m_pRootNode, so clearing it makes them all return their
                // empty result.
                m_pRootNode = null;
                m_pCurNode = null;
            }
            m_nAllocatedMemorySize = 0;
            m_nUsedIndexOfMemory = 0;
        }

        /// <summary>
        /// Sets only a lower bound on the pool size for later Parse calls. Zero or a negative value
        /// keeps the old bound and returns false.
        /// </summary>
        public bool SetMemoryPoolSize(int nAllocBytes)
        {
            if (nAllocBytes <= 0)
            {
                return false;
            }
            m_nAllocMemorySize = nAllocBytes;
            return true;
        }

        public unsafe IntPtr GetRootNode()
        {
            return (IntPtr)m_pRootNode;
        }

        public unsafe int GetChildNodeCount(IntPtr parent)
        {
            JMNode* node = ToNode(parent);
            return node == null ? 0 : node->nChildNodeCount;
        }

        public unsafe IntPtr GetChildNode(IntPtr parent, int nIndex)
        {
            JMNode* node = ToNode(parent);
            if (node == null || nIndex < 0 || nIndex >= node->nChildNodeCount)
            {
                return IntPtr.Zero;
            }
            // Children form a singly linked list through pNext, so reaching index n takes n steps.
            JMNode* child = node->pChildNode;
            for (int i = 0; i < nIndex && child != null; i++)
            {
                child = child->pNext;
            }
            return (IntPtr)child;
        }

        public IntPtr GetNode(string strPath)
        {
            return GetNode(IntPtr.Zero, strPath);
        }

        /// <summary>
        /// Each dot-separated part selects one child. For {"items":[a,b,c]} and the path items.2,
        /// items is found by key among the root's children, then 2 is read as an index because that
        /// node is an array, giving c. A key that contains a dot cannot be reached. IntPtr.Zero as
        /// parent starts at the root.
        /// </summary>
        public unsafe IntPtr GetNode(IntPtr parent, string strPath)
        {
            JMNode* node = ToNode(parent);
            if (node == null || strPath == null)
            {
                return IntPtr.Zero;
            }
            foreach (string key in strPath.Split('.'))
            {
                // A numeric part is treated as an index only on an array; on an object it is
                // matched as key text. A negative or too-large index yields IntPtr.Zero.
                if (node->type == JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY && int.TryParse(key, out int index))
                {
                    node = (JMNode*)GetChildNode((IntPtr)node, index);
                }
                else
                {
                    JMNode* child = node->pChildNode;
                    // Lengths are compared first, so a string is built only for keys of matching
                    // length. With repeated keys the first one in the text wins.
                    while (child != null && !(child->nKeyLen == key.Length && _GetString(child->pszKey, child->nKeyLen) == key))
                    {
                        child = child->pNext;
                    }
                    node = child;
                }
                if (node == null)
                {
                    return IntPtr.Zero;
                }
            }
            return (IntPtr)node;
        }

        public unsafe JsonMapNodeType GetNodeType(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            // Only null handles and the no-tree state are caught here; any other handle must come
            // from this parser's current tree.
            return (p == null || m_pRootNode == null) ? JsonMapNodeType.JSONMAP_NODE_TYPE_NONE : p->type;
        }

        public unsafe JsonMapValueType GetValueType(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            return (p == null || m_pRootNode == null) ? JsonMapValueType.JSONMAP_VALUE_TYPE_NONE : p->vtype;
        }

        public unsafe string GetKeyStr(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            return (p == null || m_pRootNode == null) ? string.Empty : _GetString(p->pszKey, p->nKeyLen);
        }

        public unsafe string GetValueStr(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            return (p == null || m_pRootNode == null) ? string.Empty : _GetString(p->pszValue, p->nValueLen);
        }

        public string GetValueStr(JsonMapNode parent, string strPath)
        {
            return GetValueStr(GetNode(parent, strPath));
        }

        public unsafe bool? GetValueBool(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            if (p == null || m_pRootNode == null || p->type != JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN)
            {
                return null;
            }
            // Only BOOLEAN nodes answer; a string node holding true gives null.
            return _GetString(p->pszValue, p->nValueLen) == "true";
        }

        public unsafe int? GetValueInt(IntPtr node)
        {
            double? value = GetValueDbl(node);
            // The double from GetValueDbl is truncated toward zero, so 2.9 gives 2 and -2.9 gives
            // -2. Non-number nodes give null.
            return value.HasValue ? (int?)(int)value.Value : null;
        }

        public unsafe double? GetValueDbl(IntPtr node)
        {
            JMNode* p = (JMNode*)node;
            if (p == null || m_pRootNode == null || p->type != JsonMapNodeType.JSONMAP_NODE_TYPE_NUMBER)
            {
                return null;
            }
            // ParseValue already accepted this text with the same style and culture before marking
            // the node as a number.
            if (double.TryParse(_GetString(p->pszValue, p->nValueLen), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                return value;
            }
            return null;
        }

        public unsafe bool CheckValueStr(IntPtr node, string value)
        {
            JMNode* p = (JMNode*)node;
            // Only STRING nodes can match; a number node whose text equals value returns false.
            if (p == null || m_pRootNode == null || p->type != JsonMapNodeType.JSONMAP_NODE_TYPE_STRING)
            {
                return false;
            }
            return _GetString(p->pszValue, p->nValueLen) == value;
        }

        public unsafe bool CheckKeyStr(IntPtr node, string key)
        {
            JMNode* p = (JMNode*)node;
            if (p == null || m_pRootNode == null)
            {
                return false;
            }
            return _GetString(p->pszKey, p->nKeyLen) == key;
        }

        /// <summary>The root for IntPtr.Zero, else the node itself; null before a tree is parsed.</summary>
        private unsafe JMNode* ToNode(IntPtr node)
        {
            if (m_pRootNode == null)
            {
                return null;
            }
            return node == IntPtr.Zero ? m_pRootNode : (JMNode*)node;
        }

        private unsafe void* Alloc(int nBytes)
        {
            // The offset is rounded up to a multiple of 8 so each JMNode is aligned; 13 bytes used
            // gives start 16. A full pool throws instead of growing, because moving the block
            // would break the pointers that nodes already hold into it.
            int start = (m_nUsedIndexOfMemory + 7) & ~7;
            if (start + nBytes > m_nAllocatedMemorySize)
            {
                throw new OutOfMemoryException("JsonMap memory pool is full");
            }
            m_nUsedIndexOfMemory = start + nBytes;
            return (byte*)m_MemoryPool + start;
        }

        private unsafe JMNode* NewNode(JMNode* parent)
        {
            JMNode* node = (JMNode*)Alloc(m_nJsonMapNodeSize);
            *node = new JMNode();
            node->pParentNode = parent;
            if (parent != null)
            {
                if (parent->pChildNode == null)
                {
                    parent->pChildNode = node;
                }
                else
                {
                    // m_pCurNode must hold the previous sibling here. ParseValue sets it before
                    // every call, because parsing a child's own children changes it.
                    m_pCurNode->pNext = node;
                }
                parent->nChildNodeCount++;
            }
            return node;
        }

        private unsafe char* SkipSpace(char* pos)
        {
            // Newlines are counted into m_nLineCount as they are skipped.
            while (*pos == ' ' || *pos == '\t' || *pos == '\r' || *pos == '\n')
            {
                if (*pos == '\n')
                {
                    m_nLineCount++;
                }
                pos++;
            }
            return pos;
        }

        /// <summary>Reads one value at pos into node; the char after it, or null on a fault.</summary>
        private unsafe char* ParseValue(char* pos, JMNode* node, int depth)
        {
            // Depth is 0 at the root and rises by one per nested value, so input nested beyond
            // JSONMAP_MAX_DEPTH fails instead of recursing further.
            if (depth > JSONMAP_MAX_DEPTH)
            {
                return null;
            }
            pos = SkipSpace(pos);
            char ch = *pos;
            if (ch == '{' || ch == '[')
            {
                bool isObject = ch == '{';
                char end = isObject ? '}' : ']';
                node->type = isObject ? JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT : JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY;
                pos = SkipSpace(pos + 1);
                // An empty container returns with no children and nChildNodeCount 0.
                if (*pos == end)
                {
                    return pos + 1;
                }
                JMNode* last = null;
                while (true)
                {
                    // Resets the previous-sibling pointer that NewNode reads, since the previous
                    // child's recursion may have changed it.
                    m_pCurNode = last;
                    JMNode* child = NewNode(node);
                    last = child;
                    if (isObject)
                    {
                        pos = SkipSpace(pos);
                        if (*pos != '"')
                        {
                            return null;
                        }
                        // Keys are read like string values, so their escapes are unescaped before
                        // matching.
                        pos = ReadString(pos, out child->pszKey, out child->nKeyLen);
                        if (pos == null)
                        {
                            return null;
                        }
                        child->nKeyHash = (uint)_GetString(child->pszKey, child->nKeyLen).GetHashCode();
                        pos = SkipSpace(pos);
                        if (*pos != ':')
                        {
                            return null;
                        }
                        pos++;
                    }
                    pos = ParseValue(pos, child, depth + 1);
                    if (pos == null)
                    {
                        return null;
                    }
                    pos = SkipSpace(pos);
                    // A comma before the closer, as in [1,], makes the next pass read an empty
                    // word, and that fails.
                    if (*pos == ',')
                    {
                        pos++;
                        continue;
                    }
                    if (*pos == end)
                    {
                        return pos + 1;
                    }
                    // Any other character after an item, such as a missing comma, fails the parse.
                    return null;
                }
            }
            if (ch == '"')
            {
                node->type = JsonMapNodeType.JSONMAP_NODE_TYPE_STRING;
                node->vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_STRING;
                return ReadString(pos, out node->pszValue, out node->nValueLen);
            }
            char* start = pos;
            // A string pinned with fixed ends in '\0', so a bare word stops there as well as at a
            // delimiter.
            while (*pos != '\0' && *pos != ',' && *pos != '}' && *pos != ']' && *pos != ' ' && *pos != '\t' && *pos != '\r' && *pos != '\n')
            {
                pos++;
            }
            string word = new string(start, 0, (int)(pos - start));
            // Words match exactly and case-sensitively; True then fails the number test and the
            // parse.
            if (word == "true" || word == "false")
            {
                node->type = JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN;
                node->vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_BOOLEAN;
            }
            else if (word == "null")
            {
                node->type = JsonMapNodeType.JSONMAP_NODE_TYPE_NULL;
                node->vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_NULL;
            }
            else if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                // Numbers are whatever double.TryParse accepts with NumberStyles.Float and the
                // invariant culture, so 1e3 and -0.5 pass but 0x10 does not.
                node->type = JsonMapNodeType.JSONMAP_NODE_TYPE_NUMBER;
                node->vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_NUMBER;
            }
            else
            {
                return null;
            }
            node->pszValue = start;
            node->nValueLen = word.Length;
            // The value is copied into the pool with a terminator, so it does not point into the
            // caller's string, which is unpinned once Parse returns.
            node->pszValue = CopyText(start, word.Length);
            return pos;
        }

        private unsafe char* CopyText(char* text, int nLen)
        {
            char* copy = (char*)Alloc((nLen + 1) * sizeof(char));
            stringcopy(copy, text, nLen);
            copy[nLen] = '\0';
            return copy;
        }

        /// <summary>Reads the quoted string at pos, unescaped, into the pool; the char after the closing quote.</summary>
        private unsafe char* ReadString(char* pos, out char* pszText, out int nLen)
        {
            pszText = null;
            nLen = 0;
            // Steps past the opening quote; the caller has already checked that it is there.
            pos++;
            char* scan = pos;
            while (*scan != '\0' && *scan != '"')
            {
                // This first pass only finds the closing quote. It steps over each backslash
                // together with the next char, so an escaped quote does not end the string. An
                // unterminated string returns null.
                scan += (*scan == '\\' && scan[1] != '\0') ? 2 : 1;
            }
            if (*scan != '"')
            {
                return null;
            }
            // Unescaping never lengthens the text, so the raw length plus a terminator is enough.
            // Raw a\"b is 4 chars and is stored as a"b with length 3.
            char* text = (char*)Alloc(((int)(scan - pos) + 1) * sizeof(char));
            int n = 0;
            while (pos < scan)
            {
                char ch = *pos++;
                if (ch == '\\')
                {
                    ch = *pos++;
                    // Escapes not listed, such as a quote, a backslash or a slash, yield the
                    // escaped character itself.
                    switch (ch)
                    {
                        case 'n': ch = '\n'; break;
                        case 'r': ch = '\r'; break;
                        case 't': ch = '\t'; break;
                        case 'b': ch = '\b'; break;
                        case 'f': ch = '\f'; break;
                        case 'u':
                            if (scan - pos >= 4 && int.TryParse(new ReadOnlySpan<char>(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                            {
                                ch = (char)code;
                                pos += 4;
                            }
                            break;
                    }
                }
                text[n++] = ch;
            }
            text[n] = '\0';
            pszText = text;
            nLen = n;
            return scan + 1;
        }
    }
}
