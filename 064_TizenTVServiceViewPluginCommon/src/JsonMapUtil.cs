/*
 * Provides two 32-bit hashes over UTF-16 keys. One is a MurmurHash3 variant over the raw bytes of
 * a length-counted key; the other is a shift-and-add hash over a NUL-terminated key. Both return 0
 * for a null pointer.
 */
using System;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    class JsonMapUtil
    {
        /// <summary>
        /// Per-block mix: multiply, rotate left by 15, then multiply again; scramble(0) is 0.
        /// </summary>
        unsafe static uint murmur_32_scramble(uint k)
        {
            k *= 0xcc9e2d51;
            k = (k << 15) | (k >> 17);
            k *= 0x1b873593;
            return k;
        }

        /// <summary>
        /// 32-bit Murmur3 over the raw UTF-16 bytes. Note that nKeyLen is used as a byte count,
        /// and the tail loop reads the remaining bytes.
        /// </summary>
        unsafe static private uint _Murmur3_32(char* pszKey, Int32 nKeyLen, uint seed = 0)
        {
            uint h = seed;
            uint k;
            var len = (Int32)nKeyLen;
            var i = 0;
            byte* key = (byte*)pszKey;

            // Each 4-byte block is assembled little-endian from key[0] to key[3], so one block
            // covers two UTF-16 characters.
            while (len >= 4)
            {
                k = 0;
                k <<= 8;
                k |= key[3];
                k <<= 8;
                k |= key[2];
                k <<= 8;
                k |= key[1];
                k <<= 8;
                k |= key[0];
                key += 4;
                h ^= murmur_32_scramble(k);
                h = (h << 13) | (h >> 19);
                h = (h * 5) + 0xe6546b64;
                i += 4;
                len -= 4;
            }

            // Packs the 1 to 3 leftover bytes. With none left, k stays 0 and scrambles to 0, so
            // the XOR changes nothing.
            k = 0;
            for (var j = nKeyLen & 3; j > 0; j--)
            {
                k <<= 8;
                k |= key[j - 1];
            }

            h ^= murmur_32_scramble(k);
            // Finalization folds in the length, then spreads the bits with shift-XOR and multiply
            // steps.
            h ^= (uint)nKeyLen;
            h ^= h >> 16;
            h *= 0x85ebca6b;
            h ^= h >> 13;
            h *= 0xc2b2ae35;
            h ^= h >> 16;

            return h;
        }

        unsafe static public uint MakeHashValue2(char* pszKey, Int32 nKeyLen)
        {
            if (pszKey == null)
                return 0;
            return _Murmur3_32(pszKey, nKeyLen);
        }
        /// <summary>
        /// Ignores nKeyLen and reads until a NUL, computing hash = hash*32 + ch from 5381 with
        /// 32-bit wraparound. For "ab": 5381*32+97 = 172289, then 172289*32+98 = 5513346. A
        /// character is shifted out after seven further characters, so only the last seven affect
        /// the result. An empty key returns 5381.
        /// </summary>
        unsafe static public uint MakeHashValue(char* pszKey, Int32 nKeyLen)
        {
            uint hash;
            char* pszKey_ = null;
            if (pszKey == null)
                return 0;

            hash = 5381;
            pszKey_ = pszKey;

            while (*pszKey_ != '\0')
            {
                hash = (hash << 5) + *pszKey_++;
            }

            return hash;
        }
    }
}
