/*
 * Hash functions for keys. MakeHashValue2 wraps a 32-bit Murmur3-style hash over the key's raw
 * bytes. MakeHashValue is a shift-and-add hash over chars up to the first '\0'. Both return 0 for
 * a null pointer. The two give different values for the same key, so a stored hash and a lookup
 * hash must come from the same function.
 */
using Tizen.TV.System;
using System.Runtime.CompilerServices;


namespace Tizen.TV.Service.CoBA.Common
{
    class JsonMapUtil
    {
        #region Hash Functions
        /// <summary>
        /// Mixes one 4-byte block: multiply, rotate left by 15, multiply again.
        /// </summary>
        private static uint murmur_32_scramble(uint k)
        {
            k *= 0xcc9e2d51;
            k = (k << 15) | (k >> 17);
            k *= 0x1b873593;
            return k;
        }
        /// <summary>
        /// Reads nKeyLen bytes through a byte pointer, not nKeyLen chars. Whole 4-byte blocks are
        /// read as little-endian words, then 1 to 3 tail bytes, then a final avalanche that also
        /// mixes in nKeyLen. For nKeyLen = 6 there is one block and a 2-byte tail.
        /// </summary>
        unsafe private static uint _Murmur3_32(char* pszKey, int nKeyLen, uint seed = 0)
        {
            uint h = seed;
            uint k;
            /* Read in groups of 4. */
            int remainder = nKeyLen;
            int index = 0;
            byte* pChar = (byte*)pszKey;
            for (; remainder >= 4; remainder -= 4)
            {
                k = (uint)0;
                k <<= 8; k |= (uint)pChar[3];
                k <<= 8; k |= (uint)pChar[2];
                k <<= 8; k |= (uint)pChar[1];
                k <<= 8; k |= (uint)pChar[0];
                pChar += 4;

                h ^= murmur_32_scramble(k);
                h = (h << 13) | (h >> 19);
                h = h * 5 + 0xe6546b64;
                index += 4;
            }

            /* Read the rest. */
            k = 0;
            // Tail bytes are shifted in from high to low, so the word matches a little-endian
            // read. With no tail, k stays 0.
            for (int i = nKeyLen & 3; i > 0; i--)
            {
                k <<= 8;
                k |= pChar[i - 1];
            }
            {
                h ^= murmur_32_scramble(k);
            }
            // Finalize.
            {
                h ^= (uint)nKeyLen;
                h ^= h >> 16;
                h *= 0x85ebca6b;
                h ^= h >> 13;
                h *= 0xc2b2ae35;
                h ^= h >> 16;
            }
            return h;
        }

        /// <summary>
        /// Murmur3 32-bit hash of the key.
        /// </summary>
        unsafe public static uint MakeHashValue2(char* pszKey, int nKeyLen)
        {
            if (pszKey == null)
            {
                return 0;
            }
            return _Murmur3_32(pszKey, nKeyLen);
        }

        /// <summary>
        /// DJB2-style hash over the null-terminated <paramref name="pszKey"/>.
        /// </summary>
        unsafe public static uint MakeHashValue(char* pszKey, int nKeyLen)
        {
            if (pszKey == null)
            {
                return 0;
            }

            // Starts at 5381 and adds each char to the hash shifted left by 5. nKeyLen is ignored
            // and the loop stops at '\0'. For "A": 5381 << 5 = 172192, plus 65 gives 172257.
            // Overflow wraps.
            uint ulHash = 5381;
            char* pszCrypt = pszKey;
            while (*pszCrypt != '\0')
            {
                ulHash = (ulHash << 5) + *pszCrypt++;
            }
            return ulHash;
        }


        #endregion
    }
}
