using System.IO;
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
        }
    }
}
