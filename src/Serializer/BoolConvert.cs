/*
 * Maps booleans to and from a configurable two-word text pair in Json.NET. Writing emits the first
 * word for true and the second for false. Reading also accepts JSON booleans and integers, and
 * returns null for a null token only when the target is nullable.
 */
using Newtonsoft.Json;
using System;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Serializer
{
    public class BoolConvert : JsonConverter
    {
        //调用示例：JsonConvert.SerializeObject(TestModel, new JsonSerializerSettings() { Converters = { new BoolConvert("是,否") } });

        private string[] StringArray { get; set; }

        public BoolConvert()
        {
            StringArray = "是,否".Split(',');
        }

        public BoolConvert(string BooleanString)
        {
            if (!string.IsNullOrEmpty(BooleanString))
            {
                // "Yes,No" splits into ["Yes","No"], which passes. "a,b,c" yields three parts and
                // "Yes" yields one, so both throw.
                StringArray = BooleanString.Split(',');
                if (StringArray.Length != 2)
                {
                    throw new ArgumentException("参数异常");
                }
            }
            else
            {
                // Null and empty input both end up here.
                throw new ArgumentNullException();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type TargetType = IsNullableType(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;

            //值为空时，可空类型返回空，否则抛出异常
            if (reader.TokenType == JsonToken.Null)
            {
                if (!IsNullableType(objectType))
                {
                    throw new Exception(string.Format("cannot convert to type:[{0}]", objectType));
                }
                return null;
            }

            //开始转换，如果不能转换则抛出异常
            try
            {
                if (reader.TokenType == JsonToken.String || reader.TokenType == JsonToken.Boolean)
                {
                    // An empty string token reads as false rather than failing.
                    if (reader.Value == null || reader.Value.ToString().Length == 0)
                    {
                        return false;
                    }

                    if (reader.TokenType == JsonToken.Boolean)
                    {
                        return bool.Parse(reader.Value.ToString());
                    }

                    string TextValue = reader.Value.ToString();
                    // Matching is ordinal and case-insensitive, so with the pair "Yes,No" the text
                    // "YES" reads as true. Text matching neither word leaves the try block and
                    // reaches the final throw.
                    if (TextValue.Equals(StringArray[0], StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                    if (TextValue.Equals(StringArray[1], StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }

                if (reader.TokenType == JsonToken.Integer)
                {
                    if (reader.Value == null || reader.Value.ToString().Length == 0)
                    {
                        return 0;
                    }
                    // Only 1 maps to true; 0, 2 and negative numbers all give false.
                    return Convert.ToInt32(reader.Value) == 1;
                }
            }
            catch (Exception ex)
            {
                // The caught error is printed and replaced, so callers never see the inner
                // exception.
                Console.WriteLine(ex.Message);
                throw new Exception(string.Format("cannot convert to type:[{0}]", reader.Value, objectType));
            }

            // Reached by strings matching neither word and by token types other than null, string,
            // boolean or integer.
            throw new Exception(string.Format("cannot convert to type:[{0}]", reader.TokenType));
        }

        public override bool CanConvert(Type objectType)
        {
            // The nullable form is included so that ReadJson's null handling is reachable for
            // bool? members.
            return objectType == typeof(bool) || objectType == typeof(bool?);
        }

        /// <summary>
        /// 检查特定类型是否是可空类型
        /// </summary>
        /// <param name="t">Type</param>
        /// <returns></returns>
        public bool IsNullableType(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // Non-null values are cast directly, so this relies on CanConvert having limited the
            // input to booleans.
            if ((bool)value)
            {
                writer.WriteValue(StringArray[0]);
            }
            else
            {
                writer.WriteValue(StringArray[1]);
            }
        }
    }
}
