using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using MelmeBex.CommonLibrary.GeneralLibrary.IO;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class CompressHelperTests
    {
        [Fact]
        public void UnRARFileExtractsFoldersAndFiles()
        {
            string dest = TestFiles.NewFolder();
            Assert.True(CompressHelper.UnRARFile(TestFiles.Data("sample.rar"), dest));
            Assert.Equal("hello rar", File.ReadAllText(Path.Combine(dest, "readme.txt")));
            Assert.Equal("inside folder", File.ReadAllText(Path.Combine(dest, "docs", "note.txt")));

            Assert.False(CompressHelper.UnRARFile(Path.Combine(dest, "missing.rar"), dest));
        }

        [Fact]
        public void UnZipFileExtractsIntoTheFolder()
        {
            string dest = Path.Combine(TestFiles.NewFolder(), "out");
            CompressHelper.UnZipFile(TestFiles.Data("sample.zip"), dest);
            Assert.Equal("hello zip", File.ReadAllText(Path.Combine(dest, "readme.txt")));
            Assert.Equal("inside zip folder", File.ReadAllText(Path.Combine(dest, "docs", "note.txt")));

            string root = TestFiles.NewFolder(), zip = Path.Combine(root, "parent.zip");
            using (var zipOut = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string name in new[] { "../outside.txt", "inside.txt" })
                {
                    zipOut.PutNextEntry(new ZipEntry(name));
                    zipOut.Write(new byte[] { 120 }, 0, 1);
                }
            }
            CompressHelper.UnZipFile(zip, Path.Combine(root, "out"));
            Assert.True(File.Exists(Path.Combine(root, "out", "inside.txt")));
            Assert.False(File.Exists(Path.Combine(root, "outside.txt")));
        }
    }
}
