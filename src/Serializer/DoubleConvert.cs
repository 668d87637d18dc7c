/*
 * Reads JSON numbers or numeric strings as double for Newtonsoft.Json and writes values back
 * unchanged. ReadJson allows a JSON null only for Nullable<T> targets, checked with
 * IsNullableType, and turns string, float and integer tokens into a double through
 * invariant-culture text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Serializer
{
    public class DoubleConvert : JsonConverter
    {
        public DoubleConvert()
        {
        }

        /// <summary>
        /// The argument is only checked to be non-empty and is not kept, so the instance behaves
        /// like one from the parameterless constructor.
        /// </summary>
        public DoubleConvert(string IntString)
        {
            if (string.IsNullOrEmpty(IntString))
            {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// 反序列化时调用
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // For example, null read into double? returns null, but into double it throws.
                if (!IsNullableType(objectType)) //判断被反序列化的属性是否是可空类型，不是的话还是抛出异常
                {
                    throw new Exception(string.Format("不能将null值转换为：{0}", objectType));
                }
                return null;
            }
            //以上判断是否为空

            try
            {

                //开始真正意义上的转换
                if (reader.TokenType == JsonToken.String || reader.TokenType == JsonToken.Float || reader.TokenType == JsonToken.Integer)
                {
                    // Going through invariant text turns 7 into "7" and then 7.0, and "3.5" parses
                    // to 3.5 whatever the machine culture.
                    string val1 = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);

                    // An empty string yields 0.0 instead of a parse error.
                    if (val1 != null)
                    {
                        //这里开始做判断
                        if (val1.Length <= 0)
                            return 0.0;
                        else return double.Parse(val1, CultureInfo.InvariantCulture);
                    }
                    else
                        return 0.0;
                }

            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                // A string that does not parse, such as "abc", ends up here as a plain Exception.
                throw new Exception(string.Format("Unexpected token {0} when parsing enum{1}", reader.Value, objectType));
            }
            return 0.0;
        }

        /// <summary>
        /// 是否支持转化
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        /// <summary>
        /// 判定是否可空类型
        /// </summary>
        public bool IsNullableType(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("t");
            }
            // Compares the generic definition's full name, so int? and double? give true while
            // double or List<double> give false.
            return (t.IsGenericType && t.GetGenericTypeDefinition().FullName == "System.Nullable`1");
        }

        /// <summary>
        /// 序列化时调用
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
            }
            else
            {
                writer.WriteValue(value);
            }
        }
    }
}
