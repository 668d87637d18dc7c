using System.Data;
using MelmeBex.CommonLibrary.GeneralLibrary;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class LanguageHelperTests
    {
        [Fact]
        public void GetStringLooksUpTheKeyInTheLanguagesColumn()
        {
            Assert.Equal("zh-CN", LanguageHelper.Lan_Kind);
            var table = new DataTable();
            table.Columns.Add("Lan_Key");
            table.Columns.Add("zh_CN");
            table.Columns.Add("en_US");
            table.Rows.Add("save", "保存", "Save");
            LanguageHelper.LanguageData = table;
            try
            {
                Assert.Equal("Save", LanguageHelper.GetString("SAVE", "en-US"));
                Assert.Equal("保存", LanguageHelper.GetString("save", LanguageHelper.Lan_Kind));
                Assert.Equal("missing", LanguageHelper.GetString("missing", "en-US"));
                Assert.Equal("", LanguageHelper.GetString(null, "en-US"));
            }
            finally
            {
                LanguageHelper.LanguageData = null;
            }
        }
    }
}
