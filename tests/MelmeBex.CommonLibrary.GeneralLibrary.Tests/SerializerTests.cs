using System;
using System.Data;
using System.Globalization;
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

        public class WordsModel
        {
            [JsonConverter(typeof(BoolConvert), "Y,N")]
            public bool Active { get; set; }
            [JsonConverter(typeof(BoolConvert))]
            public bool? Default { get; set; }
        }

        public class NumberModel
        {
            [JsonConverter(typeof(DoubleConvert))]
            public double Value { get; set; }
            [JsonConverter(typeof(DoubleConvert))]
            public double? Maybe { get; set; }
        }

        [Serializable]
        public class Person
        {
            public string Name;
            public int Age;
        }

        public class NotSerializable
        {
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

        [Fact]
        public void BoolConvertOnAPropertyReadsWordsNumbersAndNull()
        {
            Assert.Equal("{\"Active\":\"Y\",\"Default\":\"否\"}", JsonConvert.SerializeObject(new WordsModel { Active = true, Default = false }));
            Assert.Equal("{\"Active\":\"N\",\"Default\":null}", JsonConvert.SerializeObject(new WordsModel()));

            var words = JsonConvert.DeserializeObject<WordsModel>("{\"Active\":\"y\",\"Default\":\"是\"}");
            Assert.True(words.Active);
            Assert.True(words.Default);
            var numbers = JsonConvert.DeserializeObject<WordsModel>("{\"Active\":1,\"Default\":0}");
            Assert.True(numbers.Active);
            Assert.False(numbers.Default);
            Assert.Null(JsonConvert.DeserializeObject<WordsModel>("{\"Default\":null}").Default);
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<WordsModel>("{\"Active\":\"maybe\"}"));
            Exception nullBool = Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<WordsModel>("{\"Active\":null}"));
            Assert.Contains("cannot convert to type:[System.Boolean]", nullBool.ToString());
        }

        [Fact]
        public void DoubleConvertReadsNumbersStringsEmptyAndNull()
        {
            var model = JsonConvert.DeserializeObject<NumberModel>("{\"Value\":\"2.5\",\"Maybe\":3}");
            Assert.Equal(2.5, model.Value);
            Assert.Equal(3.0, model.Maybe);
            Assert.Equal(1.25, JsonConvert.DeserializeObject<NumberModel>("{\"Value\":1.25}").Value);
            Assert.Equal(0.0, JsonConvert.DeserializeObject<NumberModel>("{\"Value\":\"\"}").Value);
            Assert.Null(JsonConvert.DeserializeObject<NumberModel>("{\"Maybe\":null}").Maybe);
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<NumberModel>("{\"Value\":null}"));
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<NumberModel>("{\"Value\":\"abc\"}"));
            Assert.Equal("{\"Value\":2.5,\"Maybe\":null}", JsonConvert.SerializeObject(new NumberModel { Value = 2.5 }));

            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, JsonConvert.DeserializeObject<NumberModel>("{\"Value\":\"2.5\"}").Value);
                Assert.Equal(1.25, JsonConvert.DeserializeObject<NumberModel>("{\"Value\":1.25}").Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void XmlSerializerHelperRoundTripsXmlAndBinary()
        {
            var person = new Person { Name = "Li", Age = 30 };
            string xml = XmlSerializerHelper.Serialize(person);
            Assert.Contains("<Name>Li</Name>", xml);
            Assert.Equal(30, ((Person)XmlSerializerHelper.Deserialize(typeof(Person), xml)).Age);
            Assert.Equal("Li", ((Person)XmlSerializerHelper.Deserialize(typeof(Person), System.Text.Encoding.UTF8.GetBytes(xml))).Name);

            byte[] binary = new byte[4096];
            Assert.True(XmlSerializerHelper.Serialize(person, binary, true));
            Assert.Equal("Li", ((Person)XmlSerializerHelper.Deserialize(typeof(Person), binary, true)).Name);
            byte[] xmlBytes = new byte[4096];
            Assert.True(XmlSerializerHelper.Serialize(person, xmlBytes, false));
            Assert.Equal(30, ((Person)XmlSerializerHelper.XmlDeserialize(typeof(Person), xmlBytes)).Age);
            byte[] small = new byte[8];
            Assert.False(XmlSerializerHelper.Serialize(person, small, false));
            Assert.Null(XmlSerializerHelper.Deserialize(typeof(Person), "not xml"));
            string written = null;
            Assert.True(XmlSerializerHelper.XmlSerialize(person, ref written));
            Assert.Equal(xml, written);
        }

        [Fact]
        public void DataSetSerializerKeepsTablesAndRows()
        {
            var ds = new DataSet("Data");
            DataTable table = ds.Tables.Add("People");
            table.Columns.Add("Name");
            table.Columns.Add("Age", typeof(int));
            table.Rows.Add("Li", 30);
            table.Rows.Add("Wang", 40);

            foreach (DataSet back in new[]
            {
                DataSetSerializer.ByteArrayToDataSet(DataSetSerializer.DataSetToByteArray(ds)),
                DataSetSerializer.ByteArrayToDataSetForZIPCompress(DataSetSerializer.DataSetToByteArrayByZIPCompress(ds)),
                DataSetSerializer.ByteArrayToDataSetForZIP2Compress(DataSetSerializer.DataSetToByteArrayByZIP2Compress(ds)),
                DataSetSerializer.StreamToDataSet(DataSetSerializer.DataSetToStream(ds))
            })
            {
                Assert.Equal("People", back.Tables[0].TableName);
                Assert.Equal(2, back.Tables[0].Rows.Count);
                Assert.Equal("Wang", back.Tables[0].Rows[1]["Name"]);
                Assert.Equal("40", back.Tables[0].Rows[1]["Age"].ToString());
            }

            ds.ExtendedProperties["bad"] = new NotSerializable();
            Assert.Null(DataSetSerializer.DataSetToByteArray(ds));
            Assert.Null(DataSetSerializer.DataSetToByteArrayByZIPCompress(ds));
            Assert.Null(DataSetSerializer.DataSetToByteArrayByZIP2Compress(ds));
        }
    }
}
