/*
 * Hashes strings to lowercase hex digests and decrypts cloud payloads. Decrypt base64-decodes its
 * input and splits off a 16-byte prefix. It decrypts the rest with DecodeAES256, using a key and
 * IV both taken from the secret, and then XORs the plaintext with the prefix repeated. PrintBytes
 * only logs the intermediate arrays, and no method keeps state.
 */
using System;
using Tizen.Network.Connection;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// 클라우드에서 사용하는 encrypt/decrypt를 구현한 모듈
    /// </summary>
    public static class CLCrypto
    {
        /// <summary>
        /// SHA256 암호화 해시값을 구한다.
        /// </summary>
        /// <param name="input">SHA256값을 구하고자 하는 문자열</param>
        /// <returns>입력 문자열의 SHA256 해시값</returns>
        /// <example> <code>string sha256 = CLCrypto.GetSHA256Hash("secret code");</code> </example>
        public static string GetSHA256Hash(string input)
        {
            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Each of the 32 hash bytes becomes two lowercase hex digits through "x2", so the
            // result is always 64 characters long; a byte of 10 becomes "0a". A null input makes
            // Encoding.UTF8.GetBytes throw ArgumentNullException.
            using (SHA256 sha256 = new SHA256CryptoServiceProvider())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));

                // Loop through each byte of the hashed data
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                Log.Info(DEFINE.COMMON.LOG_TAG, "SHA256 => " + sBuilder.ToString());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }


        /// <summary>
        /// Computes MD5 from the input string.
        /// </summary>
        /// <param name="input">The input string from which you want to compute MD5 encryption.</param>
        /// <returns>The MD5 string computed from the input string.</returns>
        /// <remarks>This method is provided for compatibility with the legacy platform. Please use GetSHA256Hash(string) method instead.</remarks>
        [Obsolete("This method is deprecated due to its unsecure encryption method (MD5). Use GetSHA256Hash(string) function instead.")]
        public static string GetMd5Hash(string input)
        {
            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Uses the same hex formatting as GetSHA256Hash, but MD5 yields 16 bytes, so the
            // string is 32 characters long.
            using (MD5 md5Hash = MD5.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

                // Loop through each byte of the hashed data
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                Log.Info(DEFINE.COMMON.LOG_TAG, "MD5 => " + sBuilder.ToString());
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Decript input with secret.
        /// </summary>
        /// <param name="input">The input string which is encripted.</param>
        /// <param name="secret">The secret word.</param>
        /// <returns>The decrypted string.</returns>
        /// <remarks>Crypt module supports openssl and aes-128, aes-256.</remarks>
        public static string Decrypt(string input, string secret)
        {

            Log.Info(DEFINE.COMMON.LOG_TAG, "input : " + input);

            // In the decoded input, bytes 0-15 are the XOR mask and bytes 16 onward are the AES
            // ciphertext. Input that decodes to fewer than 16 bytes makes Array.Copy throw, and
            // invalid base64 throws FormatException.
            const int RANDOM_CODE_SIZE = 16;

            // input을 바이트로
            byte[] T1 = Convert.FromBase64String(input);

            PrintBytes(T1, "T1");

            // T1의 0~15인덱스는 인코딩할 때 사용됐던 랜덤코드. 
            byte[] random = new byte[RANDOM_CODE_SIZE];

            // Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);  
            Array.Copy(T1, 0, random, 0, 16);

            PrintBytes(random, "RAND");

            // T1의 16~length까지는 라인데이터
            byte[] rowbyte = new byte[T1.Length - RANDOM_CODE_SIZE];


            Array.Copy(T1, RANDOM_CODE_SIZE, rowbyte, 0, T1.Length - RANDOM_CODE_SIZE);

            PrintBytes(rowbyte, "T2");

            byte[] encoded = DecodeAES256(rowbyte, secret);

            if (encoded != null)
            {
                Log.Info(DEFINE.COMMON.LOG_TAG, "T3 : " + encoded.Length + " bytes");

                // Decode
                int index = 0;

                // The XOR happens in place on the decrypted array, and the mask wraps every 16
                // bytes: byte 17 is XORed with random[1] and byte 32 with random[0].
                for (int i = 0; i < encoded.Length; i++)
                {
                    encoded[i] = (byte)(encoded[i] ^ random[index]);
                    index++;

                    if (index == random.Length)
                    {
                        index = 0;
                    }

                }

                Log.Info(DEFINE.COMMON.LOG_TAG, "plain : " + encoded.Length + " bytes");

                // Any byte sequence that is not valid UTF-8 becomes replacement characters instead
                // of throwing.
                string originalText = Encoding.UTF8.GetString(encoded);
                return originalText;
            }
            else
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "T3 is null");
                // Returns an empty string rather than null, so a caller cannot tell this case from
                // an empty plaintext.
                return "";
            }


        }

        /// <summary>
        /// Writes each byte as a decimal number after a space, so {1, 255} logs as " 1 255".
        /// </summary>
        private static void PrintBytes(byte[] inp, string who)
        {
            string res = "";
            for (int i = 0; i < inp.Length; i++)
            {
                res = res + " " + inp[i];
            }
            Log.Info(DEFINE.COMMON.LOG_TAG, who + " : " + res);
        }


        private static byte[] DecodeAES256(byte[] input, string secret)
        {
            using (AesManaged aes = new AesManaged())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                // Size of a AES-256 key is 256 bits (32 bytes). Size of IV is 128 bits (16 bytes)
                aes.KeySize = 256;
                aes.BlockSize = 128;

                // The key is the UTF-8 bytes of the secret, and the IV is its first 16 bytes,
                // zero-padded if the key is shorter. Assigning Key resets KeySize to the key's
                // length, so a 16-byte secret runs AES-128 and a 32-byte one AES-256. Any length
                // other than 16, 24 or 32 bytes makes the Key setter throw CryptographicException.
                byte[] keyBuffer = Encoding.UTF8.GetBytes(secret);
                byte[] ivBuffer = new byte[16];
                int copylen = keyBuffer.Length;
                if (copylen > ivBuffer.Length) copylen = ivBuffer.Length;
                Array.Copy(keyBuffer, ivBuffer, copylen);

                aes.Key = keyBuffer;
                aes.IV = ivBuffer;

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // TransformFinalBlock decrypts the whole buffer at once and strips the PKCS7
                    // padding. A wrong key or corrupt data usually shows up here as a
                    // CryptographicException, which Decrypt does not catch.
                    return decryptor?.TransformFinalBlock(input, 0, input.Length);
                }
            }
        }

    }
}
