/*
 * Tests the secure storage and secure IME wrappers. Data written under one set of credentials can
 * be read, validated and deleted through those credentials, while a second set with the next
 * module number fails validation. The IME test types digits with one backspace and closes with
 * Return. It then decrypts the captured input with a key pair built from the modulus and exponent
 * given at creation.
 */
using System;
using System.Linq;
using System.Text;
using Tizen.TV.Security.SecureStorage;
using Xunit;
using Ime = Tizen.TV.Security.SecureIME.API;
using Storage = Tizen.TV.Security.SecureStorage.API;

namespace FrontEnd.Tests.Security
{
    public class SecurePartsTests
    {
        [Fact]
        public void StoredDataIsReadBackByItsOwnerOnly()
        {
            // A random module number means module and module + 1 differ from run to run.
            uint module = (uint)Random.Shared.Next();
            var owner = new Credentials();
            var other = new Credentials();
            Assert.Equal(0, Storage.InitCredentials(ref owner, module, 1, 2, 1, 0));
            Assert.Equal(0, Storage.InitCredentials(ref other, module + 1, 1, 2, 1, 0));

            Assert.Equal(0, Storage.Write(Encoding.UTF8.GetBytes("secret"), "token", owner));
            byte[] read = null;
            Assert.Equal(0, Storage.Read(ref read, "token", owner));
            Assert.Equal("secret", Encoding.UTF8.GetString(read));
            Assert.True(Storage.CheckSSValidate("token", owner));
            Assert.False(Storage.CheckSSValidate("token", other));
            Assert.Equal(0, Storage.Delete("token", owner));
            // Once the data is deleted, reading the same name fails with a non-zero code.
            Assert.NotEqual(0, Storage.Read(ref read, "token", owner));
        }

        [Fact]
        public void TypedInputComesBackDecryptedWithTheKeyPair()
        {
            // The modulus has 32 bytes, each one i * 7 for i from 1 to 32, cast to a byte.
            byte[] modulus = Enumerable.Range(1, 32).Select(i => (byte)(i * 7)).ToArray(), exponent = { 1, 0, 1 };
            byte[] privateData = Encoding.ASCII.GetBytes("nonce");
            Assert.Equal(0, Ime.CreateSIME(0, 0, 4, 8, modulus, exponent, privateData));
            foreach (string key in new[] { "1", "2", "3", "BackSpace", "4", "5" })
            {
                // Every key before Return reports 0 in its out value; only Return reports 1.
                Ime.ProcessKeyEvent(key, out int open);
                Assert.Equal(0, open);
            }
            Ime.ProcessKeyEvent("Return", out int close);
            Assert.Equal(1, close);

            Assert.Equal(0, Ime.GetData(out byte[] sessionKey, out byte[] data, out int length));
            // The public key passed for decryption is the modulus followed by the exponent bytes.
            byte[] publicKey = modulus.Concat(exponent).ToArray(), privateKey = { 3 };
            Assert.Equal(0, Ime.DecryptWithRSAKeyPair(ref publicKey, ref privateKey, privateData.Length, ref sessionKey, ref data, out byte[] plain));
            Ime.DeleteSIME();

            // BackSpace removed "3", so four characters remain: "1245".
            Assert.Equal(4, length);
            Assert.Equal("1245", Encoding.ASCII.GetString(plain));
        }
    }
}
