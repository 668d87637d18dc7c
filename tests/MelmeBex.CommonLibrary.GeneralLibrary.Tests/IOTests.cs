using System;
using System.IO;
using MelmeBex.CommonLibrary.GeneralLibrary.IO;
using Microsoft.Win32;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class IOTests
    {
        [Fact]
        public void BZip2CompressAndDecompress()
        {
            byte[] packed = CompressHelper.Compress("压缩 text text text");
            Assert.Equal("BZh", System.Text.Encoding.ASCII.GetString(packed, 0, 3));
            Assert.Equal("压缩 text text text", CompressHelper.Decompress(packed));
            Assert.Equal("", CompressHelper.Decompress(new byte[0]));
        }

        [Fact]
        public void FileHelperNamesChecksAndReads()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "report.final.txt");
            File.WriteAllText(path, "data");
            Assert.Equal("report.final", FileHelper.GetFileNameNoExtension(path));
            Assert.Null(FileHelper.GetFileNameNoExtension(""));
            Assert.True(FileHelper.IsExists(path));
            Assert.Equal(new byte[] { 100, 97, 116, 97 }, FileHelper.ReadFile(path));
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal(new byte[] { 100, 97, 116, 97 }, FileHelper.ReadFile(path));
            Assert.False(FileHelper.IsExists(path + ".missing"));
            Assert.Empty(FileHelper.ReadFile(path + ".missing"));
        }

        [Fact]
        public void RegistryHelperSetsAndGetsAValue()
        {
            string subKey = @"Software\GeneralLibraryTests\" + Guid.NewGuid().ToString("N");
            try
            {
                Assert.True(RegistryHelper.SetValue(Registry.CurrentUser, subKey, RegistryValueKind.String, "Name", "value"));
                Assert.Equal("value", RegistryHelper.GetValue(Registry.CurrentUser, subKey, "Name"));
                Assert.Null(RegistryHelper.GetValue(Registry.CurrentUser, subKey + "Missing", "Name"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(subKey, false);
            }
        }
    }
}
