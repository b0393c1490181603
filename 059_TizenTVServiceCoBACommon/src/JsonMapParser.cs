using Tizen.TV.System;
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    internal partial class JsonMapParser
    {
        readonly int JSONMAP_MAX_DEPTH = 64;
        readonly int JSONMAP_MEMORY_POOL_DEFAULT_SIZE = 64 * 1024;
        readonly int JSONMAP_KEYSTR_MAX_SIZE = 1024;

        /// <summary>
        /// Unmanaged memory pool that holds the parsed nodes and their strings.
        /// </summary>
        protected IntPtr m_MemoryPool = IntPtr.Zero;
        /// <summary>
        /// Byte count that InitMemoryPool clears and GetMemoryPoolSize reports.
        /// </summary>
        int m_nAllocatedMemorySize = 0;
        /// <summary>
        /// Length of the JSON text in chars, used by the bounds checks on true, false and null
        /// literals in _NextStepParsingForCalc.
        /// </summary>
        uint m_nJsonSize = 0;
        /// <summary>
        /// Newlines passed by the size scanners; it appears in the null-literal error message.
        /// </summary>
        uint m_nLineCount = 0;

        /// <summary>
        /// Size of one node in bytes, multiplied by the node count in _PredictAllocMemorySize.
        /// </summary>
        unsafe int m_nJsonMapNodeSize = sizeof(JMNode);

        IntPtr m_pCurType = IntPtr.Zero;

        unsafe JMNode* m_pRootNode;
        unsafe JMNode* m_pCurNode;
        int m_nUsedIndexOfMemory;
        int m_nAllocMemorySize;


        public unsafe JsonMapParser()
        {
        }

        ~JsonMapParser()
        {
            Dispose();
        }

        /// <summary>
        /// memset(m_MemoryPool, 0, m_nAllocatedMemorySize)
        /// </summary>
        unsafe private void InitMemoryPool()
        {
            // Precondition: m_MemoryPool must point to at least m_nAllocatedMemorySize writable
            // bytes. The unaligned variant places no alignment demand on the pool.
            Unsafe.InitBlockUnaligned((void*)m_MemoryPool, (byte)(0), (uint)this.m_nAllocatedMemorySize);
        }

        void dbgprintf(string format, params object[] args)
        {
            FSLogger.ErrorC(format);
        }

        /// <summary>
        /// This is an equality test, not an ordering: it returns 1 at the first of the n chars that
        /// differs and 0 when all match. For pos at "rue," with n = 3 it returns 0.
        /// </summary>
        unsafe static int strncmp(char* pszSrc, string strDest, int n)
        {
            fixed (char* pszDest = strDest)
            {
                for (int i = 0; i < n; i++)
                {
                    if (pszSrc[i] != pszDest[i])
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Compare each character of char pointer with <paramref name="n"/> length limit
        /// Totally <paramref name="n"/> * 2 bytes ahead.
        /// </summary>
        unsafe static int keycompare(char* pszSrc, char* pszDest, int n)
        {
            // Uses the same 0/1 equality result as strncmp, but both sides are raw pointers that
            // must each hold n readable chars. With n = 0 it returns 0.
            uint i;
            for (i = 0; i < n; i++)
            {
                if (pszSrc[i] != pszDest[i])
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Copies exactly n chars and writes no terminator, so the caller must end the string if it
        /// needs one.
        /// </summary>
        unsafe void stringcopy(char* pszDest, char* pszSrc, int n)
        {
            uint i;
            for (i = 0; i < n; i++)
            {
                pszDest[i] = pszSrc[i];
            }
        }
        bool isdigit(char ch)
        {
            // Only ASCII '0' to '9' count, so other Unicode digits are rejected.
            if (ch >= '0' && ch <= '9')
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Measures one number for the size pass. Leading spaces and CRs are skipped and newlines
        /// are counted. Any other char before the first digit or '-' fails with null. The number
        /// runs over digits, '.', 'E' and '-'. If the text ends inside the number, nothing is added
        /// to *pTextSize and the terminator position is returned.
        /// </summary>
        unsafe char* _GetNumberStringForCalc(char* pos, char* pszJsonBuffer, int* pTextSize)
        {
            bool bStartDigit = false;
            char ch = '\0';
            int nTextSize = 0;

            while (*pos != 0)
            {
                ch = *pos++;
                if (!bStartDigit)
                {
                    if (isdigit(ch) || ch == '-')
                    {
                        bStartDigit = true;
                        nTextSize = 1;
                    }
                    else
                    {
                        if (ch == ' ' || ch == '\r')
                        {
                            continue;
                        }
                        else if (ch == '\n')
                        {
                            m_nLineCount++;
                        }
                        else
                        {
                            dbgprintf(">>> [ERR] Can't get string");
                            return null;
                        }
                    }
                }
                else
                {
                    if (!isdigit(ch) && ch != '.' && ch != 'E' && ch != '-')
                    {
                        *pTextSize += nTextSize + 1/*End of String*/;
                        // Returns the char that ended the number, so the caller's loop sees the
                        // ',', '}' or ']'. For "123," all three digits are counted, so 3 + 1 = 4
                        // is added.
                        return pos - 1;
                    }
                    nTextSize++;
                }
            }

            return pos;
        }

        /// <summary>
        /// Measures one quoted string for the size pass. Before the opening quote, whitespace is
        /// skipped and newlines are counted. A '}' there adds just 1 for a terminator, and any
        /// other char fails with null. Inside the quotes every raw char is counted, escape
        /// backslashes included. The return points just past the closing quote.
        /// </summary>
        unsafe char* _GetStringForCalc(char* pos, char* pszJsonBuffer, int* pTextSize)
        {
            bool bStartQuat = false;
            char ch = '\0';
            char chPrev = '\0';
            int nTextSize = 0;

            while (*pos != 0)
            {
                // chPrev holds the char before ch, but it is cleared after a backslash pair so an
                // escaped backslash cannot escape the next quote. In "a\\" the last quote still
                // closes the string; in "a\"b" the middle quote does not.
                if (ch == '\\' && chPrev == '\\')
                {
                    chPrev = '\0';
                }
                else
                {
                    chPrev = ch;
                }

                ch = *pos++;

                if (!bStartQuat && ch == '}')
                {
                    *pTextSize += nTextSize + 1/*for End of String*/;
                    // Returning the '}' itself means the next _NextStepParsingForCalc call sees it
                    // and lowers the depth.
                    return pos - 1;
                }

                if (!bStartQuat)
                {
                    if (ch == '"')
                    {
                        bStartQuat = true;
                        nTextSize = 0;
                    }
                    else
                    {
                        if (ch == ' ' || ch == '\r' || ch == '\t')
                        {
                            continue;
                        }
                        else if (ch == '\n')
                        {
                            m_nLineCount++;
                        }
                        else
                        {
                            dbgprintf(">>> [ERR] Can't get string");
                            return null;
                        }
                    }
                }
                else
                {
                    if (ch == '"' && chPrev != '\\')
                    {
                        *pTextSize += nTextSize + 1/*End of String*/;
                        return pos;
                    }
                    nTextSize++;
                }
            }

            return pos;
        }

        /// <summary>
        /// Advances to the next token, sets *pType to its kind and returns the position after it.
        /// Whitespace and unlisted chars are skipped. If the terminator is reached first, *pType
        /// stays NONE. pCurType is indexed by *pDepth, so it needs an entry for every depth that is
        /// reached.
        /// </summary>
        unsafe char* _NextStepParsingForCalc(char* pos, int* pDepth, JsonMapNodeType* pCurType, int* pNodeCount, int* pTextSize,
            char* pszJsonBuffer, JsonMapNodeType* pType)
        {
            *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;
            while (*pos != 0)
            {
                switch (*pos++)
                {
                    // Closing brackets only lower the depth; the loop goes on to the next token.
                    case '}':
                    case ']':
                        (*pDepth)--; break;
                    case ':':
                        break;
                    case ',':
                        {
                            // In an object a comma is followed by the next key, so that key is
                            // measured here and the step reports an object.
                            if (pCurType[*pDepth] == JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT)
                            {//for '{"key": value}'
                                (*pDepth)--;
                                *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT;
                                pos = _GetStringForCalc(pos, pszJsonBuffer, pTextSize);
                            }
                            else if (pCurType[*pDepth] == JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY)
                            {//for '[{...},{...}]'
                                (*pDepth)--;
                                *pTextSize += 8;
                                (*pNodeCount)++;
                                (*pDepth) += 1;
                                pCurType[*pDepth] = JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY;
                            }
                            break;
                        }
                    case '{':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_OBJECT;
                        pos = _GetStringForCalc(pos, pszJsonBuffer, pTextSize);
                        break;
                    case '[':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY; break;
                    case '"':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_KEY;
                        // Stepping back one char lets _GetStringForCalc see the opening quote.
                        pos = _GetStringForCalc(pos - 1, pszJsonBuffer, pTextSize);
                        break;
                    case 't':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN;
                        // The 3 chars after 't' must lie inside m_nJsonSize before they are
                        // compared.
                        if (m_nJsonSize < pos - pszJsonBuffer + 3)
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
                        *pTextSize += 5;/*true */
                        break;
                    case 'f':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_BOOLEAN;
                        if (m_nJsonSize < pos - pszJsonBuffer + 4)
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
                        *pTextSize += 6;/*false */
                        break;
                    case 'n':
                        *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NULL;
                        if (m_nJsonSize < pos - pszJsonBuffer + 3)
                        {
                            dbgprintf(">>> [ERR] It is not null value");
                            return null;
                        }
                        if (strncmp(pos, "ull", 3) != 0)
                        {
                            FSLogger.ErrorC(">>> [ERR] It is not null value (%d1 line)", m_nLineCount);
                            return null;
                        }
                        pos += 3;
                        *pTextSize += 5;/*null */
                        break;
                    case '-':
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
                    case '.':
                        {
                            *pType = JsonMapNodeType.JSONMAP_NODE_TYPE_NUMBER;
                            // pos - 1 re-reads the first char, so a leading digit or '-' starts
                            // the number.
                            pos = _GetNumberStringForCalc(pos - 1, pszJsonBuffer, pTextSize);
                            break;
                        }
                }
                // The loop stops at the first typed token. If a helper returned null, that null is
                // returned with the type already set.
                if (*pType != JsonMapNodeType.JSONMAP_NODE_TYPE_NONE)
                    break;
            }

            return pos;
        }

        /// <summary>
        /// Estimates the pool size: one root node, two nodes per '{' or '[' and one per ','. Chars
        /// inside strings count too, which can only raise the estimate. For {"a":[1,2]} that gives
        /// 1 + 2 + 2 + 1 = 6 nodes, so the result is 6 * m_nJsonMapNodeSize + nJsonSize + 4096
        /// bytes. The scan stops at the null terminator, not at nJsonSize.
        /// </summary>
        public unsafe int _PredictAllocMemorySize(char* pszJson, int nJsonSize)
        {
            char ch = '\0';

            int nNodeCount = 1;
            while (*pszJson != '\0')
            {
                ch = *pszJson;
                pszJson++;
                if (ch == '{' || ch == '[')
                {
                    nNodeCount += 2;
                }
                else if (ch == ',')
                {
                    nNodeCount++;
                }
            }

            return nNodeCount /* JsonMap Node */* m_nJsonMapNodeSize + nJsonSize +  4 * 1024 /* String Table */;
        }

        /// <summary>
        /// Compares the boolean value of <paramref name="node"/> with <paramref name="bValue"/>.
        /// Returns null when the node or its value is missing.
        /// </summary>
        public unsafe bool? CheckValueBool(IntPtr node, bool bValue)
        {
            // A null m_pRootNode makes every check return null, whatever node is passed.
            if (node == IntPtr.Zero || m_pRootNode == null)
            {
                return null;
            }
            bool? value = GetValueBool(node);
            if (!value.HasValue)
            {
                return null;
            }
            else if (value != bValue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// <see cref="CheckValueBool(IntPtr, bool)"/>
        /// </summary>
        public unsafe bool? CheckValueInt(IntPtr node, int nValue)
        {
            if (node == IntPtr.Zero || m_pRootNode == null)
            {
                return null;
            }
            int? value = GetValueInt(node);
            if (!value.HasValue)
            {
                return null;
            }
            else if (value != nValue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// <see cref="CheckValueBool(IntPtr, bool)"/>
        /// </summary>
        public unsafe bool? CheckValueDbl(IntPtr node, double dValue)
        {
            if (node == IntPtr.Zero || m_pRootNode == null)
            {
                return null;
            }
            double? value = GetValueDbl(node);
            if (!value.HasValue)
            {
                return null;
            }
            else if (value != dValue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public int GetMemoryPoolSize()
        {
            return m_nAllocatedMemorySize;
        }

        /// <summary>
        /// A value string kept as a char pointer with a separate length.
        /// </summary>
        struct JsonMapValue
        {
            unsafe public char* pszValue;
            public int nValueLen;

            /// <summary>
            /// Default Constructor for JsonMapValue
            /// pszValue = null;
            /// nValueLen = 0;
            /// </summary>
            unsafe public JsonMapValue()
            {
                pszValue = null;
                nValueLen = 0;
            }
        }
        /// <summary>
        /// Fixed-size record whose size, m_nJsonMapNodeSize, feeds the pool estimate. The key and
        /// the value are each a char pointer with a separate length.
        /// </summary>
        struct JMNode
        {
            public JsonMapNodeType type;
            public JsonMapValueType vtype;
            unsafe public JMNode* pParentNode;
            unsafe public JMNode* pChildNode;
            unsafe public JMNode* pNext;

            public int nChildNodeCount;
            public uint nKeyHash;
            unsafe public char* pszKey;
            unsafe public char* pszValue;
            public int nValueLen;
            public int nKeyLen;

            /// <summary>
            /// Default Constructor for JMNode
            ///type = JsonMapNodeType.JSONMAP_NODE_TYPE_NONE;
            ///vtype = JsonMapValueType.JSONMAP_VALUE_TYPE_NONE;
            ///pParentNode = null;
            ///pChildNode = null;
            ///pNext = null;
            ///nChildNodeCount = 0;
            ///nKeyHash = 0;
            ///pszKey = null;
            ///pszValue = null;
            ///nKeyLen = 0;
            ///	nValueLen = 0;
            /// </summary>
            unsafe public JMNode()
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

        unsafe static String _GetString(char* pszText, int nLen)
        {
            // Returns String.Empty for a null pointer or a length of zero or less. Otherwise
            // exactly nLen chars are copied, so no terminator is needed.
            if (pszText == null || nLen <= 0)
            {
                return String.Empty;
            }
            return new String(pszText, 0, nLen);
        }

        /// <summary>
        /// Logs the buffer in 90-char pieces with CR and LF removed. For nLen = 200 the loop logs
        /// chars 0-89 and 90-179, and the last call logs the remaining 20. For nLen = 90 the loop
        /// does not run and one 90-char line is logged.
        /// </summary>
        unsafe static void PrintJsonString(char* pszJsonBuffer, int nLen)
        {
            const int nMaxLen = 90;
            int i;
            for (i = 0; (i + 1) * nMaxLen < nLen; i++)
            {
                FSLogger.ErrorC("json: %s1", s1: _GetString(pszJsonBuffer + i * nMaxLen, nMaxLen).Replace("\r", "").Replace("\n", ""));
            }
            FSLogger.ErrorC("json: %s1", s1: _GetString(pszJsonBuffer + i * nMaxLen, nLen - i * nMaxLen).Replace("\r", "").Replace("\n", ""));
        }

        unsafe static char* staticGetString(char* pos, char* pszJsonBuffer, char** pszOutputText, int* pOutputTextLen)
        {
            bool bStartQuat = false;
            char ch = '\0';
            char chPrev = '\0';
            int nTextLen = 0;

            while (*pos != 0)
            {
                if (ch == '\\' && chPrev == '\\')
                {
                    chPrev = '\0';
                }
                else
                {
                    chPrev = ch;
                }

                ch = *pos++;

                if (ch == '\\')
                {
                    if (*pos == 'u' && pos[1] != '\0' && pos[2] != '\0' && pos[3] != '\0' && pos[4] != '\0')
                    {
                        char* pValue = (char*)(*(short**)pszOutputText + nTextLen);
                        *pValue++ = pos[1];
                        *pValue++ = pos[2];
                        *pValue++ = pos[3];
                        *pValue++ = pos[4];
                        *pValue++ = '\0';

                        // If the four chars are not valid hex, the backslash falls through and is
                        // handled like any other char.
                        if (int.TryParse(new ReadOnlySpan<char>(pValue - 5, 4), global::System.Globalization.NumberStyles.HexNumber, global::System.Globalization.CultureInfo.InvariantCulture, out int variable))
                        {
                            ch = (char)variable;
                            pos += 5;
                            *(char*)(*(short**)pszOutputText + nTextLen++) = ch;
                            continue;
                        }
                    }
                }

                if (!bStartQuat && ch == '}')
                {
                    (*pszOutputText)[nTextLen] = '\0';
                    *pOutputTextLen = nTextLen;
                    return pos - 1;
                }

                if (!bStartQuat)
                {
                    if (ch == '"')
                    {
                        bStartQuat = true;
                        // The opening quote restarts the output at index 0.
                        nTextLen = 0;
                    }
                    else
                    {
                        if (ch == ' ' || ch == '\r' || ch == '\t' || ch == '\n')
                        {
                            continue;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    if (ch == '"' && chPrev != '\\')
                    {
                        (*pszOutputText)[nTextLen] = '\0';
                        *pOutputTextLen = nTextLen;
                        return pos;
                    }
                    *(char*)(*(short**)pszOutputText + nTextLen++) = ch;
                }
            }

            return pos;
        }

    }//class
}//namespace
