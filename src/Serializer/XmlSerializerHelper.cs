/*
 * Turns objects into XML or binary-formatter bytes and back. Every public method catches all
 * exceptions and reports failure as false, an empty string or null. The XML paths build
 * XmlSerializer from the object's runtime type when writing and from the caller's Type when
 * reading. Writing suppresses the default xsi and xsd namespace declarations. The byte-array
 * Serialize writes into a buffer the caller supplies, so the caller must size it beforehand.
 * XmlSerialize and XmlDeserialize are thin wrappers over the string Serialize and the XML branch
 * of the byte-array Deserialize.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Serializer
{
    public class XmlSerializerHelper
    {
        /// <summary>
        ///     将对象序列化为byte[]数组
        /// </summary>
        /// <param name="o">要序列化的对象</param>
        /// <param name="bArr">要写入的byte[]数组</param>
        /// <param name="isBinaryFile">是否为二进制文件</param>
        /// <returns>true指示序列化成功，false指示序列化失败</returns>
        public static bool Serialize(object o, byte[] bArr, bool isBinaryFile)
        {
            var bSerializeSuccess = false;
            try
            {
                if (isBinaryFile)
                {
                    //序列化对象
                    var bFormatter = new BinaryFormatter();
                    // A MemoryStream over an existing array cannot grow, so output larger than
                    // bArr throws and the method returns false; bytes past the written output keep
                    // their old contents.
                    using (MemoryStream ms = new MemoryStream(bArr))
                    {
                        //序列化对象
                        bFormatter.Serialize(ms, o);
                    }
                    bSerializeSuccess= true;
                  
                }
                else
                {
                    // GetType needs a non-null object; a null o throws here and ends up as a false
                    // result.
                    var xSerializer = new XmlSerializer(o.GetType());
                    using (var ms = new MemoryStream(bArr))
                    {
                        var xsn = new XmlSerializerNamespaces();
                        // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                        // adding xmlns:xsi and xmlns:xsd attributes to the root element.
                        xsn.Add(string.Empty, string.Empty);
                        xSerializer.Serialize(ms, o, xsn);
                    }
                    bSerializeSuccess= true;
                }

            }
            catch
            {
               bSerializeSuccess=false;
            }
            return bSerializeSuccess;
        }

        /// <summary>
        ///     将对象序列化为xml字符串
        /// </summary>
        /// <param name="o">要序列化的对象</param>
        /// <returns>序列化的字符串</returns>
        public static string Serialize(object o)
        {
            var s = "";

            try
            {
                var xSerializer = new XmlSerializer(o.GetType());

                using (var ms = new MemoryStream())
                {
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(ms, Encoding.UTF8))
                    {
                        xmlWriter.Formatting = Formatting.Indented; //设置缩进

                        var xsn = new XmlSerializerNamespaces();
                        xsn.Add(string.Empty, string.Empty);
                        xSerializer.Serialize(xmlWriter, o, xsn);
                        // Rewinds the stream the writer just filled so the reader below sees the
                        // whole document from its start.
                        ms.Seek(0, SeekOrigin.Begin);

                        using (StreamReader sr = new StreamReader(ms))
                        {
                            s = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch
            {
                // An empty string signals failure, and XmlSerialize relies on this to return
                // false.
                s = "";
            }

            return s;
        }

        /// <summary>
        ///     将byte[]数组反序列化为一个对象
        /// </summary>
        /// <param name="t">反序列化为的对象类型</param>
        /// <param name="bArr">对应的二进制数组</param>
        /// <param name="isBinaryFile">是否为二进制文件</param>
        /// <returns>反序列化的对象</returns>
        public static object Deserialize(Type t, byte[] bArr, bool isBinaryFile)
        {
            object obj = null;

            try
            {
                // The flag picks the reader and must match how the bytes were produced by
                // Serialize(object, byte[], bool).
                if (!isBinaryFile)
                {
                    var xSerializer = new XmlSerializer(t);
                    using (var ms = new MemoryStream(bArr))
                    {
                        // The result is typed as object, so callers cast it to t themselves.
                        obj = xSerializer.Deserialize(ms);
                    }

                }
                else
                {
                    var bFormatter = new BinaryFormatter();
                    using (MemoryStream ms = new MemoryStream(bArr))
                    {
                        //反序列化对象
                        obj = bFormatter.Deserialize(ms);
                    }

                }

            }
            catch
            {
                obj = null;
            }

            return obj;
        }

        /// <summary>
        ///     将字符串反序列化为一个对象
        /// </summary>
        /// <param name="t">反序列化为的对象类型</param>
        /// <param name="xml">对应的xml字符串</param>
        /// <returns>反序列化的对象</returns>
        public static object Deserialize(Type t, string xml)
        {
            object obj = null;

            try
            {
                var xSerializer = new XmlSerializer(t);

                // The string is re-encoded as UTF-8 bytes before parsing; a null xml throws inside
                // the try and yields null.
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                {
                    obj = xSerializer.Deserialize(ms);
                }

            }
            catch
            {
                obj = null;
            }

            return obj;
        }

        /// <summary>
        ///     将byte[]数组反序列化为一个对象
        /// </summary>
        /// <param name="t">反序列化为的对象类型</param>
        /// <param name="bArr">对应的byte[]数组</param>
        /// <returns>反序列化的对象</returns>
        public static object Deserialize(Type t, byte[] bArr)
        {
            object obj = null;

            try
            {
                // Behaves like the XML branch of Deserialize(Type, byte[], bool), without the
                // binary option.
                var xSerializer = new XmlSerializer(t);

                using (var ms = new MemoryStream(bArr))
                {
                    obj = xSerializer.Deserialize(ms);
                }
            }
            catch
            {
                obj = null;
            }

            return obj;
        }

        public static bool XmlSerialize(object o, ref string xml)
        {
            xml = Serialize(o);
            // Success is judged only by length, so a failed Serialize gives false with xml set to
            // the empty string.
            return xml.Length > 0;
        }

        public static object XmlDeserialize(Type t, byte[] bArr)
        {
            return Deserialize(t, bArr, false);
        }
    }
}
