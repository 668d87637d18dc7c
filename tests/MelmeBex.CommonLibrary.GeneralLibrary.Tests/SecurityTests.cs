using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using MelmeBex.CommonLibrary.GeneralLibrary.Security;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void Base64RoundTrips()
        {
            Assert.Equal("text 文字", Base64Helper.Decrypt(Encoding.Default, Base64Helper.Encrypt("text 文字")));
            Assert.Equal("YWJj", Base64Helper.Encrypt(Encoding.UTF8, "abc"));
            Assert.Equal("abc", Base64Helper.Decrypt(Encoding.UTF8, "YWJj"));
        }

        [Fact]
        public void NetDESRoundTripsAndABadKeyThrows()
        {
            string encrypted = NetDESHelper.ToDESEncrypt("secret text", "Key12345");
            Assert.NotEqual("secret text", encrypted);
            Assert.Equal("secret text", NetDESHelper.ToDESDecrypt(encrypted, "Key12345"));
            Assert.Throws<CryptographicException>(() => NetDESHelper.ToDESEncrypt("secret text", "short"));
        }

        [Fact]
        public void RC4EncryptsBytesAndFiles()
        {
            Encoding latin = Encoding.GetEncoding(1252);
            byte[] cipher = RC4Helper.Encrypt("Key", latin.GetBytes("Plaintext"), false);
            Assert.Equal("BBF316E8D940AF0AD3", RC4Helper.bin2hex(latin.GetString(cipher)));
            Assert.Equal(cipher, RC4Helper.Encrypt("4B6579", latin.GetBytes("Plaintext"), true));
            Assert.Equal("Plaintext", latin.GetString(RC4Helper.Decrypt("Key", cipher, false)));

            string folder = TestFiles.NewFolder();
            string plain = Path.Combine(folder, "plain.bin"), encrypted = Path.Combine(folder, "enc.bin"), back = Path.Combine(folder, "back.bin");
            byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(plain, data);
            var progress = new List<long>();
            double seconds = 0;
            string error = null;
            Assert.True(RC4Helper.EncryptFile(plain, encrypted, 1024, "Key", ref seconds, ref error, (name, length, done) => progress.Add(done)));
            Assert.Equal(new long[] { 1024, 2048, 2500 }, progress);
            Assert.NotEqual(data, File.ReadAllBytes(encrypted));
            Assert.True(RC4Helper.DecryptFile(encrypted, back, 1024, "Key", ref seconds, ref error, null));
            Assert.Equal(data, File.ReadAllBytes(back));
            Assert.False(RC4Helper.EncryptFile(plain, back, 1024, "Key", ref seconds, ref error, null));
            Assert.NotNull(error);
        }

        [Fact]
        public void RSAEncryptsAndDecryptsWithAGeneratedKeyPair()
        {
            string pub = null, pri = null, error = null;
            RSAHelper.GeneratePrivateKey(1024, ref pub, ref pri);
            Assert.Contains("<Modulus>", pub);
            Assert.Contains("<D>", pri);

            Assert.Equal("机密 text", RSAHelper.Decrypt(RSAHelper.Encrypt("机密 text", pub, ref error), pri, ref error));
            byte[] data = null;
            string decrypted = null;
            Assert.True(RSAHelper.Encrypt("bytes", pub, ref data, ref error));
            Assert.True(RSAHelper.Decrypt(data, pri, ref decrypted, ref error));
            Assert.Equal("bytes", decrypted);
            Assert.Null(error);

            Assert.Equal("", RSAHelper.Encrypt("", pub, ref error));
            Assert.Equal("加密字符串为空", error);
            Assert.False(RSAHelper.Encrypt("x", "", ref data, ref error));
            Assert.Equal("公钥为空", error);
            Assert.False(RSAHelper.Decrypt(data, "", ref decrypted, ref error));
            Assert.Equal("私钥为空！", error);
        }

        [Fact]
        public void DESRoundTripsWithTheDefaultKeyAndWithACallersKey()
        {
            string encrypted = DESHelper.Encrypt("secret text");
            Assert.NotEqual("secret text", encrypted);
            Assert.Equal("secret text", DESHelper.Decrypt(encrypted));

            string mine = DESHelper.Encrypt("secret text", "MyKey123", "MyIV4567");
            Assert.NotEqual(encrypted, mine);
            Assert.Equal("secret text", DESHelper.Decrypt(mine, "MyKey123", "MyIV4567"));
            Assert.Throws<ArgumentOutOfRangeException>(() => DESHelper.Encrypt("secret text", "short", "MyIV4567"));
        }

        [Fact]
        public void MD5GivesKnownHashes()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5Helper.MD5EncryptStringFor32("abc"));
            Assert.Equal("3cd24fb0d6963f7d", MD5Helper.MD5EncryptString("abc"));
        }

        [Fact]
        public void GetCAByIssuerNameGivesTheCommonName()
        {
            var cert = new X509Certificate2(TestFiles.Data("alice.cer"));
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                Assert.Equal("Alice Zhang", CAHelper.GetCAByIssuerName("Alice Zhang"));
                Assert.Equal("", CAHelper.GetCAByIssuerName("Nobody Known"));
            }
            finally
            {
                store.Remove(cert);
                store.Close();
            }
        }
    }
}
