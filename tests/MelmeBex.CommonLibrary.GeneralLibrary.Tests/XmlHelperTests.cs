using System.IO;
using MelmeBex.CommonLibrary.GeneralLibrary.Text;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class XmlHelperTests
    {
        [Fact]
        public void SerializeAndDeSerializeAnObject()
        {
            var person = new SerializerTests.Person { Name = "Li", Age = 30 };
            Assert.Equal(30, ((SerializerTests.Person)XmlHelper.DeSerialize(typeof(SerializerTests.Person), XmlHelper.Serialize(person))).Age);
            Assert.Equal("Li", ((SerializerTests.Person)XmlHelper.DeSerialize(typeof(SerializerTests.Person), XmlHelper.SerializeData(person))).Name);
            Assert.Null(XmlHelper.DeSerialize(typeof(SerializerTests.Person), "<broken"));
        }

        [Fact]
        public void ReadInsertUpdateAndDeleteInAFile()
        {
            string path = Path.Combine(TestFiles.NewFolder(), "config.xml");
            File.WriteAllText(path, "<config><item key=\"a\">1</item><item key=\"b\">2</item></config>");

            Assert.Equal("1", XmlHelper.ReadValue(path, "/config/item", ""));
            Assert.Equal("b", XmlHelper.ReadValue(path, "/config/item[2]", "key"));
            Assert.Null(XmlHelper.ReadValue(path, "/config/none", ""));
            Assert.Equal(new[] { "a", "b" }, XmlHelper.ReadValues(path, "/config/item", "key"));
            var table = XmlHelper.ReadValuesToHashtable(path, "/config/item", "key");
            Assert.Equal("2", table["b"]);
            using (var stream = File.OpenRead(path))
                Assert.Equal("1", XmlHelper.ReadValuesToHashtable(stream, "/config/item", "key")["a"]);

            XmlHelper.Insert(path, "/config", "item", "", "3");
            XmlHelper.Insert(path, "/config/item[3]", "", "key", "c");
            XmlHelper.Update(path, "/config/item[1]", "", "10");
            XmlHelper.Update(path, "/config/item[2]", "key", "bb");
            Assert.Equal(new[] { "10", "2", "3" }, XmlHelper.ReadValues(path, "/config/item", ""));
            Assert.Equal(new[] { "a", "bb", "c" }, XmlHelper.ReadValues(path, "/config/item", "key"));

            XmlHelper.Delete(path, "/config/item[1]", "");
            XmlHelper.Delete(path, "/config/item[1]", "key");
            Assert.Equal(new[] { "2", "3" }, XmlHelper.ReadValues(path, "/config/item", ""));
            Assert.Null(XmlHelper.ReadValue(path, "/config/item[1]", "key"));
        }
    }
}
