using System.Security.Cryptography.X509Certificates;
using MelmeBex.CommonLibrary.GeneralLibrary.Security;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void DESRoundTripsWithTheDefaultKeyAndWithACallersKey()
        {
            string encrypted = DESHelper.Encrypt("secret text");
            Assert.NotEqual("secret text", encrypted);
            Assert.Equal("secret text", DESHelper.Decrypt(encrypted));

            string mine = DESHelper.Encrypt("secret text", "MyKey123", "MyIV4567");
            Assert.NotEqual(encrypted, mine);
            Assert.Equal("secret text", DESHelper.Decrypt(mine, "MyKey123", "MyIV4567"));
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
