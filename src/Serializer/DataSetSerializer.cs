/*
 * Converts a DataSet to and from bytes or a stream. Each To method has a matching From method that
 * reverses it: plain BinaryFormatter output, that output inside a single-entry ZIP archive, or
 * that output in a BZip2 stream; the stream pair uses DataSet XML instead. Every method catches
 * its own exceptions and returns null on failure, so callers must check the result. The
 * serializing methods set the caller's DataSet.RemotingFormat to Binary, and that change stays on
 * the object after the call.
 */
using System;
using System.IO;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.BZip2;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Serializer
{
    public class DataSetSerializer
    {
        #region 数据集和二进制数组的相互转换

        /// <summary>
        /// 数据集转换为二进制文件数组
        /// </summary>
        /// <param name="dsData">传入的数据集</param>
        /// <returns>传出的字节数组</returns>
        public static Byte[] DataSetToByteArray(DataSet dsData)
        {
            // Stays null unless serialization completes, so any failure below, including a null
            // dsData, gives a null return.
            Byte[] Array = null;
            MemoryStream MemStream = new MemoryStream();
            try
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                // Makes the DataSet write its tables in binary form inside the formatter payload
                // instead of as XML; this changes the caller's object.
                dsData.RemotingFormat = SerializationFormat.Binary;

                binFormatter.Serialize(MemStream, dsData);
                Array = MemStream.ToArray();
            }
            catch (Exception e)
            {
                // The exception is only printed; the method then returns null.
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (MemStream != null)
                {
                    MemStream.Close();
                    MemStream.Dispose();
                }
            }
            return Array;
        }

        /// <summary>
        /// 字节数组转换为数据集
        /// </summary>
        /// <param name="byte_array">传入的字节数组</param>
        /// <returns>传出的数据集</returns>
        public static DataSet ByteArrayToDataSet(Byte[] byte_array)
        {
            DataSet dsData = null;
            MemoryStream memStream = null;
            memStream = new MemoryStream();
            try
            {
                // A null byte_array throws here inside the try, so the method returns null rather
                // than passing the error on.
                memStream.Write(byte_array, 0, byte_array.Length);
                // Writing leaves the position at the end; without rewinding, Deserialize would
                // find no data and fail.
                memStream.Position = 0;
                BinaryFormatter binFormatter = new BinaryFormatter();
                // The cast throws when the payload holds some other type, which also ends in a
                // null return.
                dsData = (DataSet)binFormatter.Deserialize(memStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Close();
                    memStream.Dispose();
                }
            }
            return dsData;
        }

        /// <summary>
        /// 数据集转换为二进制文件数组
        /// 含有ZIP压缩
        /// </summary>
        /// <param name="dsData">传入的数据集</param>
        /// <returns>传出的字节数组</returns>
        public static Byte[] DataSetToByteArrayByZIPCompress(DataSet dsData)
        {
            Byte[] Array = null;
            MemoryStream MemStream = new MemoryStream();
            try
            {
                dsData.RemotingFormat = SerializationFormat.Binary;

                ZipOutputStream zipOutStream = new ZipOutputStream(MemStream);
                try
                {
                    // The entry is named after DataSetName; the reading side ignores the name and
                    // takes whatever entry comes first.
                    zipOutStream.PutNextEntry(new ZipEntry(dsData.DataSetName));
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    binFormatter.Serialize(zipOutStream, dsData);
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    // Rethrown only to skip taking the bytes; the outer empty catch absorbs it, so
                    // the method returns null.
                    throw;
                }
                finally
                {
                    if (zipOutStream != null)
                    {
                        // Closing the entry and then the archive writes the ZIP trailer; the bytes
                        // form a complete archive only after this.
                        zipOutStream.CloseEntry();
                        zipOutStream.Close();
                    }
                }
                // Taken after the zip stream is closed so the trailer is included;
                // MemoryStream.ToArray still returns the contents after its stream has been
                // closed.
                Array = MemStream.ToArray();
            }
            catch
            { }
            finally
            {
                if (MemStream != null)
                {
                    MemStream.Close();
                    MemStream.Dispose();
                }
            }
            return Array;
        }

        /// <summary>
        /// 字节数组转换为数据集
        /// 含有ZIP解压缩
        /// </summary>
        /// <param name="byte_array">传入的字节数组</param>
        /// <returns>传出的数据集</returns>
        public static DataSet ByteArrayToDataSetForZIPCompress(Byte[] byte_array)
        {
            DataSet dsData = null;
            MemoryStream memStream = null;
            memStream = new MemoryStream();
            try
            {
                memStream.Write(byte_array, 0, byte_array.Length);
                memStream.Position = 0;
                IFormatter formatter = new BinaryFormatter();
                //采用流同步方式 完成从zip实体读取  
                ZipInputStream zipInStream = new ZipInputStream(memStream);
                // Moves to the first entry and deserializes only that; any error, such as bytes
                // that are not a ZIP archive, is swallowed and leaves dsData null.
                try
                {
                    //读取文件实体  
                    zipInStream.GetNextEntry();
                    //反序列化对象  
                    dsData = (DataSet)formatter.Deserialize(zipInStream);
                }
                catch
                { }
                finally
                {
                    if (zipInStream != null)
                    {
                        zipInStream.CloseEntry();
                        zipInStream.Close();
                    }
                }
            }
            catch
            { }
            finally
            {
                if (memStream != null)
                {
                    memStream.Close();
                    memStream.Dispose();
                }
            }
            return dsData;
        }

        /// <summary>
        /// 数据集转换为二进制文件数组
        /// 含有BZip压缩
        /// </summary>
        /// <param name="dsData">传入的数据集</param>
        /// <returns>传出的字节数组</returns>
        public static Byte[] DataSetToByteArrayByZIP2Compress(DataSet dsData)
        {
            Byte[] Array = null;
            MemoryStream MemStream = new MemoryStream();
            try
            {
                IFormatter formatter = new BinaryFormatter();
                // BZip2 has no entries or names; the whole serialized DataSet is compressed as one
                // stream.
                BZip2OutputStream bziper = new BZip2OutputStream(MemStream);
                try
                {
                    dsData.RemotingFormat = SerializationFormat.Binary;
                    formatter.Serialize(bziper, dsData);
                }
                catch
                { throw; }
                finally
                {
                    // Close flushes the final compressed block; reading MemStream before this
                    // would give truncated data.
                    if (bziper != null)
                        bziper.Close();
                }
                Array = MemStream.ToArray();
            }
            catch
            { }
            finally
            {
                if (MemStream != null)
                {
                    MemStream.Close();
                    MemStream.Dispose();
                }
            }
            return Array;
        }

        /// <summary>
        /// 字节数组转换为数据集
        /// 含有BZip解压缩
        /// </summary>
        /// <param name="byte_array">传入的字节数组</param>
        /// <returns>传出的数据集</returns>
        public static DataSet ByteArrayToDataSetForZIP2Compress(Byte[] byte_array)
        {
            DataSet dsData = null;
            MemoryStream memStream = null;
            memStream = new MemoryStream();
            try
            {
                memStream.Write(byte_array, 0, byte_array.Length);
                memStream.Position = 0;
                IFormatter formatter = new BinaryFormatter();
                // Expects bytes from DataSetToByteArrayByZIP2Compress; ZIP or uncompressed bytes
                // fail here or in Deserialize and give null.
                BZip2InputStream bzipin = new BZip2InputStream(memStream);
                try
                {
                    dsData = (DataSet)formatter.Deserialize(bzipin);
                }
                catch (Exception e)
                {
                    // Inner failures are printed and swallowed here, so the outer catch sees only
                    // errors from setting up the streams.
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    if (bzipin != null)
                    {
                        bzipin.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Close();
                    memStream.Dispose();
                }
            }
            return dsData;
        }

        #endregion

        #region 数据集和流的相互转换

        /// <summary>  
        /// 数据集转换成流  
        /// </summary>  
        /// <param name="objDs">数据集对象</param>  
        /// <returns>转换后的流，失败时返回null</returns>  
        public static Stream DataSetToStream(DataSet objDs)
        {
            try
            {
                Stream stream = new MemoryStream();
                // WriteXml on a stream writes the data without its schema, so the reading side has
                // to infer column types.
                objDs.WriteXml(stream);
                // Rewound so the caller reads the XML from the start; the caller owns the returned
                // stream and must dispose it.
                stream.Position = 0;
                return stream;
            }
            catch (Exception e)
            {
                // Prints and returns null, for example when objDs is null.
                Console.WriteLine(e.Message);
            }
            return null;
        }
        
        /// <summary>  
        /// 流转换成数据集  
        /// </summary>  
        /// <param name="stream">待转化的流对象</param>  
        /// <returns>转换后的数据集，失败时返回null</returns>  
        public static DataSet StreamToDataSet(Stream stream)
        {
            try
            {
                DataSet dsTemp = new DataSet();
                // Reads from the stream's current position and leaves it open. With no schema in
                // the XML, ReadXml infers one with string columns, so an int column written by
                // DataSetToStream comes back as text.
                dsTemp.ReadXml(stream);
                return dsTemp;
            }
            catch (Exception e)
            {
                // Malformed XML or a null stream is printed and turns into a null return.
                Console.WriteLine(e.Message);
            }

            return null;
        }

        #endregion

    }
}
