/*
 * Static helpers for two XML jobs: turning objects into XML strings or bytes and back with
 * XmlSerializer, and reading or editing XML files by XPath with XmlDocument. No state is kept
 * between calls. Each file method loads the document again, and each write method saves it back
 * over the same path. Every method catches all exceptions and writes the message to the console.
 * On failure the read methods return null and the void methods return silently, so a caller can
 * only detect failure through a null result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
namespace MelmeBex.CommonLibrary.GeneralLibrary.Text
{
    /// <summary>
    /// .Xml 文件操作类
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// 将对象串行化为Xml字符串
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="t">串行化对象类型</param>
        /// <returns>返回串行化的字符串</returns>
        public static string Serialize<T>(T t)
        {
            // The serializer is built from the runtime type of t, not from T, so a derived
            // instance is written with its own members. A null t throws inside the try and the
            // method returns null.
            try
            {
                using (StringWriter sw = new StringWriter())
                {
                    XmlSerializer xz = new XmlSerializer(t.GetType());
                    xz.Serialize(sw, t);
                    // StringWriter reports UTF-16 as its encoding, so the XML declaration in the
                    // returned string names utf-16.
                    return sw.ToString();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 将对象串行化为Xml字节数组
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="t">串行化对象类型</param>
        /// <returns>返回串行化的字节数组</returns>
        public static byte[] SerializeData<T>(T t)
        {
            try
            {
                using (Stream stream = new MemoryStream())
                {
                    XmlSerializer xz = new XmlSerializer(t.GetType());
                    xz.Serialize(stream, t);
                    // Serialize leaves the position at the end of the stream; without rewinding,
                    // Read would copy nothing and the buffer would stay all zeros.
                    stream.Position = 0;
                    byte[] buffer = new byte[stream.Length];
                    // The buffer is sized to the stream length, so it holds exactly the serialized
                    // bytes, which the byte-array DeSerialize overload can read back.
                    stream.Read(buffer, 0, (int)stream.Length);
                    return buffer;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 从XML文件数据中反序列化对象
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="s">Xml文件数据</param>
        /// <returns>反序列化得到的对象</returns>
        public static object DeSerialize(Type type, string s)
        {
            try
            {
                using (StringWriter sw = new StringWriter())
                {
                    using (StringReader sr = new StringReader(s))
                    {
                        // A new serializer is created for each call. If the root element does not
                        // match the type, Deserialize throws InvalidOperationException and the
                        // method returns null.
                        return (new XmlSerializer(type)).Deserialize(sr);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 从XML文件数据中反序列化对象
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="bArr">XML文件数据的字节数组</param>
        public static object DeSerialize(Type type, byte[] bArr)
        {
            try
            {
                using (MemoryStream xmlStream = new MemoryStream(bArr))
                {
                    // The bytes must be complete XML, such as the output of SerializeData; a null
                    // array throws and returns null.
                    object result = (new XmlSerializer(type)).Deserialize(xmlStream);
                    return result;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }

        }

        /// <summary>
        /// 读取Xml文件中当前节点中的某属性的值
        /// using系统：Xml
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点，若要读节点中间的参数，格式如下：Node/SubNode</param>
        /// <param name="attribute">属性，若要读取文本值，则赋值为空</param>
        /// <returns>返回属性的值</returns>
        public static string ReadValue(string path, string node, string attribute)
        {
            string result = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.Load(path);
                // The XPath runs from the document and only the first match is used, e.g.
                // "Config/Server" picks the first Server under the Config root. No match leaves xn
                // null, the next access throws, and the method returns null.
                XmlNode xn = doc.SelectSingleNode(node);
                // An empty attribute name selects the node's text. A null attribute throws here
                // and the method returns null.
                if (attribute.Equals(""))
                {
                    result = xn.InnerText;
                }
                else
                {
                    // If the node lacks the attribute, the indexer gives null, reading Value
                    // throws, and the method returns null rather than an empty string.
                    result = xn.Attributes[attribute].Value;
                }

                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 读取所有相同的节点中的属性值，并将其储存至List<string>中返回
        /// using系统：Xml, System.Collections.Generic
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点</param>
        /// <param name="attribute">属性，若要读取文本值，则赋值为空</param>
        /// <returns>返回属性值List<string></returns>
        public static List<string> ReadValues(string path, string node, string attribute)
        {
            List<string> result = new List<string>();

            // A null attribute gives an empty list, which differs from the null returned when
            // loading or reading fails.
            if (attribute == null)
                return result;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                XmlNodeList xnl = doc.SelectNodes(node);
                // When nothing matches, SelectNodes gives an empty list and the method returns an
                // empty result.
                if (!xnl.Equals(null) && xnl.Count > 0)
                {
                    foreach (XmlNode xn in xnl)
                    {
                        // One matched node without the attribute throws, which drops all the
                        // values gathered so far and returns null.
                        result.Add(attribute.Equals("") ? xn.InnerText : xn.Attributes[attribute].Value);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 读取所有相同的节点中的属性值，并将其储存至HashTable中返回
        /// using系统：Xml, System.Collections
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点</param>
        /// <param name="attribute">属性</param>
        /// <returns>返回属性值HashTable</returns>
        public static Hashtable ReadValuesToHashtable(string path, string node, string attribute)
        {
            // The table is wrapped for synchronized access. Unlike ReadValues, an empty attribute
            // name returns an empty table instead of reading text, because the attribute is needed
            // as the key.
            Hashtable result = Hashtable.Synchronized(new Hashtable());
            if ((attribute == null) || (attribute.Length == 0))
                return result;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                XmlNodeList xnl = doc.SelectNodes(node);
                if (!xnl.Equals(null) && xnl.Count > 0)
                {
                    foreach (XmlNode xn in xnl)
                    {
                        // Each entry maps the attribute value to the node's text. Duplicate keys
                        // keep the last node: <Item key="a">1</Item><Item key="a">2</Item> gives a
                        // → "2". A node without the attribute throws, and the method returns null.
                        if (!result.ContainsKey(xn.Attributes[attribute].Value))
                        {
                            result.Add(xn.Attributes[attribute].Value, xn.InnerText);
                        }
                        else
                        {
                            result[xn.Attributes[attribute].Value] = xn.InnerText;
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <param name="stream">XML文件流</param>
        public static Hashtable ReadValuesToHashtable(Stream stream, string node, string attribute)
        {
            // This overload does the same as the path overload but loads from the stream's current
            // position. The stream is not disposed here.
            Hashtable result = Hashtable.Synchronized(new Hashtable());
            if ((attribute == null) || (attribute.Length == 0))
                return result;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // A stream that is not positioned at the start of the XML fails to load, and the
                // method returns null.
                doc.Load(stream);
                XmlNodeList xnl = doc.SelectNodes(node);
                if (!xnl.Equals(null) && xnl.Count > 0)
                {
                    foreach (XmlNode xn in xnl)
                    {
                        if (!result.ContainsKey(xn.Attributes[attribute].Value))
                        {
                            result.Add(xn.Attributes[attribute].Value, xn.InnerText);

                        }
                        else
                        {
                            result[xn.Attributes[attribute].Value] = xn.InnerText;
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// 新增节点及节点中相关属性的值
        /// using系统：Xml
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点</param>
        /// <param name="element">当前要创立的元素名称</param>
        /// <param name="attribute">当前元素的属性名称</param>
        /// <param name="value">要设定的属性的值</param>
        public static void Insert(string path, string node, string element, string attribute, string value)
        {
            XmlNode Node = null;
            XmlElement Ele = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                // An empty element name means no new child: the selected node itself gets the
                // attribute. When attribute is also empty, the file is saved unchanged.
                if (element.Equals(""))
                {
                    Node = doc.SelectSingleNode(node);
                    if (!attribute.Equals(""))
                    {
                        ((XmlElement)Node).SetAttribute(attribute, value);
                    }
                }
                else
                {
                    Node = doc.SelectSingleNode(node);
                    // CreateElement only creates the node. It becomes part of the file when it is
                    // appended to the first node matching the XPath.
                    Ele = doc.CreateElement(element);
                    if (!attribute.Equals(""))
                    {
                        Ele.SetAttribute(attribute, value);
                        // The new element goes after the node's existing children.
                        Node.AppendChild(Ele);
                    }
                    else
                    {
                        // With no attribute name, the value becomes the new element's text
                        // instead.
                        Ele.InnerText = value;
                        Node.AppendChild(Ele);
                    }

                }
                // Save overwrites the file at path. Any exception before this point leaves the
                // file unchanged on disk.
                doc.Save(path);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 修改节点内容或节点中某属性的值
        /// using系统：Xml
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点，若要选择节点中的属性，格式如下：Node/SubNode@Attribute</param>
        /// <param name="attribute">属性，若要修改文本值，赋值为""</param>
        /// <param name="value">修改要更改属性的值</param>
        public static void Update(string path, string node, string attribute, string value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                // Only the first match is changed. A match that is not an element throws
                // InvalidCastException; no match gives null, which throws on the next access. In
                // both cases nothing is saved.
                XmlElement xe = (XmlElement)doc.SelectSingleNode(node);
                if (attribute.Equals(""))
                {
                    // Setting InnerText replaces all of the element's children, including child
                    // elements, with a single text node.
                    xe.InnerText = value;
                }
                else
                {
                    // SetAttribute adds the attribute if it is missing and overwrites it if it
                    // exists.
                    xe.SetAttribute(attribute, value);
                }
                doc.Save(path);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 删除节点或节点中的属性
        /// using系统：Xml
        /// </summary>
        /// <param name="path">xml路径</param>
        /// <param name="node">节点</param>
        /// <param name="attribute">属性，若要删除节点，则赋值为空</param>
        public static void Delete(string path, string node, string attribute)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                XmlNode xn = doc.SelectSingleNode(node);
                // The cast comes before the branch, so a non-element match throws even when the
                // whole node is to be removed.
                XmlElement xe = (XmlElement)xn;
                if (attribute.Equals(""))
                {
                    // This removes the first matching node with its whole subtree from its parent.
                    // Later matches stay in place.
                    xn.ParentNode.RemoveChild(xn);
                }
                else
                {
                    // Removing an attribute the element does not have changes nothing, but the
                    // file is still saved.
                    xe.RemoveAttribute(attribute);
                }
                doc.Save(path);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

            }
        }
    }
}
