/*
 * Holds the low-level side of the parser: a node record and a value record laid out for unmanaged
 * memory, the pool pointer and its sizes, and a sizing pre-pass. The ...ForCalc scanners walk
 * NUL-terminated UTF-16 text token by token. They add to a node count and a text-size counter
 * instead of building nodes, and return null on malformed input. _PredictAllocMemorySize gives a
 * coarser estimate from bracket and comma counts alone. The Check methods read a node through the
 * typed getters and compare the result with an expected value.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.ViewPlugin.Common
{


    partial class JsonMapParser
    {
        /// <summary>
        /// Node record kept in unmanaged memory. It refers to other nodes and to its key and value
        /// characters through raw pointers, and stores the lengths beside them rather than finding
        /// them by scanning. sizeof(JMNode) feeds the pool estimate, so adding a field grows every
        /// predicted pool.
        /// </summary>
        unsafe private struct JMNode
        {
            public JsonMapNodeType type;
            public JsonMapValueType vtype;
            public JMNode* pParentNode;
            public JMNode* pChildNode;
            public JMNode* pNext;
            public int nChildNodeCount;

            public uint nKeyHash;
            public char* pszKey;
            public char* pszValue;
            public int nValueLen;
            public int nKeyLen;

            public JMNode()
            {
                type = JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;
                vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_NONE;
                pParentNode = null;
                pChildNode = null;
                pNext = null;
                nChildNodeCount = 0;
                nKeyHash = 0;
                pszKey = null;
                pszValue = null;
                nKeyLen = 0;
                nValueLen = 0;
            }
        }

        unsafe struct JsonMapValue
        {
            public char* pszValue;
            public int nValueLen;
            public JsonMapValue()
            {
                pszValue = null;
                nValueLen = 0;
            }
        }

        unsafe JMNode* m_pRootNode;
        unsafe JMNode* m_pCurNode;

        int m_nUsedIndexOfMemory;
        int m_nAllocMemorySize;
        /// <summary>
        /// Compared against pointer differences in the t/f/n branches, so it is measured in
        /// characters, not bytes.
        /// </summary>
        uint m_nJsonSize;
        /// <summary>
        /// Incremented only when a scanner passes a newline, and used only in error messages.
        /// </summary>
        uint m_nLineCount;
        private readonly int JSONMAP_MAX_DEPTH = 64;
        private readonly int JSONMAP_MEMORY_POOL_DEFAULT_SIZE = (1024 * 128);
        private readonly int JSONMAP_KEYSTR_MAX_SIZE = 1024;

        protected IntPtr m_MemoryPool = IntPtr.Zero;
        private int m_nAllocatedMemorySize = 0;
        /// <summary>
        /// Byte size of one node record; _PredictAllocMemorySize multiplies its node count by this.
        /// </summary>
        unsafe private Int32 m_nJsonMapNodeSize = sizeof(JMNode);

        IntPtr m_pCurType = IntPtr.Zero;

        public JsonMapParser()
        {
        }
        /// <summary>
        /// Zero-fills m_nAllocatedMemorySize bytes from the pool start, so the pool must be
        /// allocated and that size set before calling.
        /// </summary>
        unsafe private void InitMemoryPool()
        {
            Unsafe.InitBlockUnaligned(m_MemoryPool.ToPointer(), 0x00, (UInt32)m_nAllocatedMemorySize);
        }

        private void dbgprintf(string format, params object[] args)
        {
            Console.WriteLine(string.Format(format, args));
        }

        /// <summary>
        /// Returns 0 when the first n characters match and 1 otherwise, with no ordering. It reads
        /// n characters from both sides, so strDest must be at least n long; the t/f/n branches
        /// bound-check pszSrc before calling.
        /// </summary>
        unsafe int strncmp(char* pszSrc, string strDest, int n)
        {
            fixed (char* pstrDest = strDest)
            {
                for (int i = 0; i < n; i++)
                {
                    if (pszSrc[i] != pstrDest[i])
                        return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Same 0/1 contract, comparing n UTF-16 units as raw 16-bit values, so no culture or case
        /// rules apply.
        /// </summary>
        unsafe int keycompare(char* pszSrc, char* pszDest, int n)
        {
            for (uint i = 0; i < n; i++)
            {
                if (*(UInt16*)((byte*)pszSrc + i * 2) != *(UInt16*)((byte*)pszDest + i * 2))
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Copies exactly n UTF-16 units and writes no terminator.
        /// </summary>
        unsafe void stringcopy(char* pszDest, char* pszSrc, int n)
        {
            for (uint i = 0; i < n; i++)
            {
                *(UInt16*)((byte*)pszDest + i * 2) = *(UInt16*)((byte*)pszSrc + i * 2);
            }
        }

        bool isdigit(char ch)
        {
            if (ch < '0' || ch > '9')
                return false;
            return true;
        }

        /// <summary>
        /// Skips spaces and CRs and counts LFs until a digit or '-' starts the number; any other
        /// leading character logs and returns null. The number then runs over digits, '.', 'E' and
        /// '-', and the first other character ends it. At that point the size grows by the length
        /// plus one, and the returned pointer sits on that character, unconsumed. Example: "
        /// -12.5," gives length 5, adds 6, and returns at ','. A lowercase 'e' or a '+' ends the
        /// number, and a number that runs into the NUL adds nothing.
        /// </summary>
        unsafe char* _GetNumberStringForCalc(char* pos, char* pszJsonBuffer, int* pTextSize)
        {
            bool bBeginDigit = false;
            char ch = '\0';
            int nNumberCharLen = 0;

            while (*pos != '\0')
            {
                ch = *pos++;

                if (bBeginDigit == false)
                {
                    if (isdigit(ch) || ch == '-')
                    {
                        bBeginDigit = true;
                        nNumberCharLen = 1;
                    }
                    else
                    {
                        if (ch == ' ' || ch == '\r')
                        {
                            continue;
                        }
                        else if (ch == '\n')
                        {
                            ++m_nLineCount;
                        }
                        else
                        {
                            dbgprintf(">>> [ERR] Can't to get string, c({0})", ch);
                            return null;
                        }
                    }
                }
                else
                {
                    if (!(isdigit(ch) || ch == '.' || ch == 'E' || ch == '-'))
                    {
                        *pTextSize += nNumberCharLen + 1;
                        return pos - 1;
                    }
                    ++nNumberCharLen;
                }
            }

            return pos;
        }

        /// <summary>
        /// Skips spaces, tabs and CRs and counts LFs before the opening quote. A '}' found there
        /// means an empty object: it adds 1 and returns pointing at the '}'. Otherwise the
        /// characters up to the closing quote are counted as written, escapes included, and the
        /// result points just past that quote; "a\"b" counts 4 and adds 5. Any other character
        /// before the quote logs and returns null.
        /// </summary>
        unsafe char* _GetStringForCalc(char* pos, char* pszJsonBuffer, int* pTextSize)
        {
            bool bExistBegin = false;
            char ch = '\0';
            char cp = '\0';
            var StringCharLen = 0;

            while (*pos != '\0')
            {
                // cp holds the previous character, but it is cleared after an escaped backslash,
                // so in "x\\" the closing quote is not treated as escaped.
                if (ch == '\\' && cp == '\\')
                    cp = '\0';
                else
                {
                    cp = ch;
                }

                ch = *pos++;

                if (bExistBegin == false && ch == '}') // closed bracket
                {
                    *pTextSize += StringCharLen + 1;
                    return pos - 1;
                }

                if (bExistBegin == false)
                {
                    if (ch == '"')
                    {
                        bExistBegin = true;
                        StringCharLen = 0;
                    }
                    else
                    {
                        if (ch == ' ' || ch == '\r' || ch == '\t')
                            continue;

                        if (ch == '\n')
                            ++m_nLineCount;
                        else
                        {
                            dbgprintf(">>> [ERR] Can't to get string, c({0})", ch);
                            return null;
                        }
                    }
                }
                else
                {
                    if (ch == '"' && cp != '\\')
                    {
                        *pTextSize += StringCharLen + 1;
                        return pos;
                    }
                    ++StringCharLen;
                }
            }

            return pos;
        }

        /// <summary>
        /// Advances to the next value or key and reports its kind in *pType, returning as soon as a
        /// kind is set. Closing brackets lower *pDepth, and whitespace, ':' and unlisted characters
        /// are passed over. After '{', or after a comma inside an object, it also consumes the
        /// following key string. After a comma inside an array it counts one more node and adds 8
        /// to the size, keeping depth and kind unchanged. It never raises *pDepth or records '{' or
        /// '[' in pCurType. A null from an inner scanner is returned at once, because *pType was
        /// already set.
        /// </summary>
        unsafe char* _NextStepParsingForCalc(char* pos, int* pDepth, JsonMapNodeType* pCurType, int* pNodeCount, int* pTextSize, char* pszJsonBuffer, JsonMapNodeType* pType)
        {
            *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;
            while (*pos != '\0')
            {
                switch (*pos++)
                {
                    case '}':
                    case ']':
                        --(*pDepth);
                        break;
                    case ':':
                        break;
                    case ',':
                        // A negative depth here means more closers than openers were seen before
                        // this comma.
                        if (*pDepth < 0)
                        {
                            dbgprintf(">>> [ERR] Unbalanced bracket ({0} line)", m_nLineCount);
                            return null;
                        }
                        if (pCurType[*pDepth] == JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT)
                        {
                            --(*pDepth);
                            *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT;
                            pos = _GetStringForCalc(pos, pszJsonBuffer, pTextSize);
                        }
                        else if (pCurType[*pDepth] == JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY)
                        {
                            --(*pDepth);
                            *pTextSize += 8;
                            ++(*pNodeCount);
                            ++(*pDepth);
                            pCurType[*pDepth] = JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY;
                        }
                        break;
                    case '{':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT;
                        pos = _GetStringForCalc(pos, pszJsonBuffer, pTextSize);
                        break;
                    case '[':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY;
                        break;
                    case '"':
                        {
                            *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_STRING;
                            // Steps back one character so _GetStringForCalc sees the opening quote
                            // itself.
                            pos = _GetStringForCalc(pos - 1, pszJsonBuffer, pTextSize);
                        }
                        break;
                    case 't':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN;
                        // The literal's remaining letters must lie within m_nJsonSize characters
                        // of the buffer start before strncmp reads them: 3 for 't' and 'n', 4 for
                        // 'f'. The size then grows by the literal length plus one: 5 for true and
                        // null, 6 for false.
                        if (m_nJsonSize < (pos + 3) - pszJsonBuffer)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value");
                            return null;
                        }

                        if (strncmp(pos, "rue", 3) != 0)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value");
                            return null;
                        }

                        pos += 3;
                        *pTextSize += 5;
                        break;
                    case 'f':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN;
                        if (m_nJsonSize < (pos + 4) - pszJsonBuffer)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value");
                            return null;
                        }

                        if (strncmp(pos, "alse", 4) != 0)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value");
                            return null;
                        }

                        pos += 4;
                        *pTextSize += 6;
                        break;
                    case 'n':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NULL;
                        if (m_nJsonSize < (pos + 3) - pszJsonBuffer)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value");
                            return null;
                        }

                        if (strncmp(pos, "ull", 3) != 0)
                        {
                            dbgprintf(">>> [ERR] It is not boolean value ({0} line)", m_nLineCount);
                            return null;
                        }

                        pos += 3;
                        *pTextSize += 5;
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case '-':
                    case '.':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NUMBER;
                        // Steps back one character so the number scanner sees the first digit or
                        // '-' as its start.
                        pos = _GetNumberStringForCalc(pos - 1, pszJsonBuffer, pTextSize);
                        break;
                }

                if (*pType != JsonMapNodeType.JSONMAP_NODE_TYPE_NONE)
                    return pos;
            }
            return pos;
        }

        /// <summary>
        /// Starts at one node, then adds two for each '{' or '[' and one for each ',' in the raw
        /// text, including any inside strings. It allows that many node records, plus nJsonSize as
        /// given, plus a 4 KB margin. Example: {"a":1,"b":[2,3]} counts 1+2+1+2+1 = 7 nodes. The
        /// scan stops at the first NUL regardless of nJsonSize.
        /// </summary>
        public unsafe int _PredictAllocMemorySize(char* pszJson, int nJsonSize)
        {
            char ch = '\0';
            int nCount = 1;
            char* pos = pszJson;

            while (*pos != '\0')
            {
                ch = *pos;
                ++pos;
                if (ch == '{' || ch == '[')
                    nCount += 2;
                else if (ch == ',')
                    ++nCount;
            }

            return (nCount * m_nJsonMapNodeSize) + nJsonSize + (1024 * 4);
        }

        /// <summary>
        /// Null text or a length of zero or less gives an empty string; otherwise exactly nLen
        /// characters are copied, so no terminator is needed.
        /// </summary>
        unsafe private string _GetString(char* pszText, int nLen)
        {
            if (pszText == null || nLen <= 0)
                return string.Empty;
            return new string(pszText, 0, nLen);
        }

        /// <summary>
        /// Returns null when the handle is zero, nothing has been parsed, or GetValueBool yields
        /// null; otherwise returns true only on an equal value. The two checks below follow the
        /// same pattern.
        /// </summary>
        unsafe public bool? CheckValueBool(IntPtr node, bool bValue)
        {
            JMNode* ptarget_node = null;
            bool? bval;

            if (node == IntPtr.Zero || m_pRootNode == null)
                return null;

            ptarget_node = (JMNode *)((JMNode *)node);
            bval = GetValueBool(node);

            if (bval == null)
                return null;
            else if (bval != bValue)
                return false;

            return true;
        }

        unsafe public bool? CheckValueInt(IntPtr node, int nValue)
        {
            JMNode* ptarget_node = null;
            int? ival;

            if (node == IntPtr.Zero || m_pRootNode == null)
                return null;

            ptarget_node = (JMNode *)((JMNode *)node);
            ival = GetValueInt(node);

            if (ival == null)
                return null;
            else if (ival != nValue)
                return false;

            return true;
        }

        /// <summary>
        /// Compares with == and no tolerance, so a NaN value never equals dValue and yields false.
        /// </summary>
        unsafe public bool? CheckValueDbl(IntPtr node, double dValue)
        {
            JMNode* ptarget_node = null;
            double? dval;

            if (node == IntPtr.Zero || m_pRootNode == null)
                return null;

            ptarget_node = (JMNode *)((JMNode *)node);
            dval = GetValueDbl(node);

            if (dval == null)
                return null;
            else if (dval != dValue)
                return false;

            return true;
        }

        /// <summary>
        /// Reports m_nAllocatedMemorySize, which stays 0 until that size is set.
        /// </summary>
        public int GetMemoryPoolSize()
        {
            return m_nAllocatedMemorySize;
        }
    }
}
