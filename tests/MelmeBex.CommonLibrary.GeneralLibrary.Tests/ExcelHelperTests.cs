using System.Data;
using System.IO;
using MelmeBex.CommonLibrary.GeneralLibrary.Office;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class ExcelHelperTests
    {
        [Fact]
        public void WithoutAnOpenConnectionNothingIsReadOrWritten()
        {
            using (var excel = new ExcelHelper())
            {
                Assert.False(excel.OpenConnection(Path.Combine(TestFiles.NewFolder(), "missing.xls")));
                Assert.False(excel.IsConnection);
                Assert.Null(excel.GetAllSheet());
                Assert.False(excel.WriteFile("out.xls", "Sheet1", null));
                Assert.False(excel.WriteFile("out.xls", "Sheet1", new DataSet()));
            }
        }
    }
}
