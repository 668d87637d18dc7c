using System;
using MelmeBex.CommonLibrary.GeneralLibrary.Serializer;
using Newtonsoft.Json;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class SerializerTests
    {
        public class TestModel
        {
            public string Name { get; set; }
            public bool Done { get; set; }
            public bool? Checked { get; set; }
        }

        [Fact]
        public void BoolConvertInTheSettingsWritesAndReadsItsWords()
        {
            var settings = new JsonSerializerSettings() { Converters = { new BoolConvert("是,否") } };
            string json = JsonConvert.SerializeObject(new TestModel { Name = "a", Done = true, Checked = false }, settings);
            Assert.Equal("{\"Name\":\"a\",\"Done\":\"是\",\"Checked\":\"否\"}", json);

            var back = JsonConvert.DeserializeObject<TestModel>(json, settings);
            Assert.Equal("a", back.Name);
            Assert.True(back.Done);
            Assert.False(back.Checked);
        }
    }
}
