/*
 * Keeps per-instance memory-pool bookkeeping: a pool pointer, a used index, and a size that
 * defaults to 4 KB. It also has an unsafe helper that writes an integer as decimal UTF-16 text
 * into a caller's buffer. Dispose only resets these fields to their initial values, and ToString
 * returns ToJsonString's result.
 */
using System;

namespace Tizen.TV.Service.ViewPlugin.Common
{

    public partial class JsonMapPair : IDisposable
    {
        private IntPtr m_MemoryPool = IntPtr.Zero;
        private int m_nUsedIndexOfMemory = 0;
        private int m_nMemoryPoolSize = 1024 * 4;

        public JsonMapPair()
        {
        }

        public void Dispose()
        {
            m_MemoryPool = IntPtr.Zero;
            
            m_nUsedIndexOfMemory = 0;
            m_nMemoryPoolSize = 1024 * 4;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes the digits least-significant first, appends a NUL, then reverses the digits in
        /// place; nStrLen excludes the NUL. A negative value arrives as its two's-complement bit
        /// pattern with bNegative set: (ulong)(-45L) gives temp 45, writes '-','5','4', then one
        /// swap yields "-45" with nStrLen 3. Unsigned 123 is written as "321" and swapped once to
        /// "123". The buffer must hold the sign, up to 20 digits and the NUL.
        /// </summary>
        unsafe static private bool _ConvertIntToString(ulong ulValue, bool bNegative, char* pszStr, ref int nStrLen)
        {
            int nIndex = 0;
            int IndexIn = 0;
            char* memory_address = pszStr;

            if (bNegative)
            {
                (*memory_address++) = '-';
                var temp = (ulong)(-((long)ulValue));
                do
                {
                    *((UInt16*)memory_address++) = (UInt16)(0x30 + (temp % 10));
                    temp /= 10;
                    ++nIndex;
                } while (temp != 0); (*memory_address++) = (char)'\0';

                char* pa = pszStr + IndexIn + 1;
                char* pb = pszStr + nIndex - IndexIn;
                int it = nIndex / 2;
                for (; IndexIn < it; IndexIn++)
                {
                    char c = *pa;
                    *pa++ = *pb;
                    *pb-- = c;
                }
                nStrLen = nIndex + 1;
            }
            else
            {
                var temp = ulValue;
                do
                {
                    *((UInt16*)memory_address++) = (UInt16)(0x30 + (temp % 10));
                    temp /= 10;
                    ++nIndex;
                } while (temp != 0); (*memory_address++) = '\0';

                char* pa = pszStr + IndexIn;
                char* pb = pszStr + nIndex - IndexIn - 1;
                int it = nIndex / 2;
                for (; IndexIn < it; IndexIn++)
                {
                    char c = *pa;
                    *pa++ = *pb;
                    *pb-- = c;
                }
                nStrLen = nIndex;
            }

            return true;
        }

        public override String ToString()
        {
            return this.ToJsonString();
        }
    }
}
