/*
 * Static file helpers that strip the extension from a file name, check whether a file exists and
 * read a whole file into a byte array.
 */
using System;
using System.IO;

namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    /// <summary>
    /// 文件处理操作
    /// </summary>
    public class FileHelper
    {
        #region 方法

        /// <summary>
        /// 获取不含扩展名的文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileNameNoExtension(string fileName)
        {
            // Null or empty input returns null before FileInfo is created.
            if (fileName == null || fileName.Length == 0)
                return null;

            FileInfo fileInfo = new FileInfo(fileName);
            string fileExtend = fileInfo.Extension;
            string fileAllName = fileInfo.Name;
            // Name keeps only the last path segment, and removing the Extension's length trims the
            // end. For example, "C:\data\report.txt" gives Name "report.txt" and Extension ".txt",
            // so the result is "report".
            return fileAllName.Substring(0, fileAllName.Length - fileExtend.Length);
        }

        /// <summary>
        /// 是否存在文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// 读文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] ReadFile(string filePath)
        {
            try
            {
                byte[] retBytes = new byte[] { };
                // A missing file returns the empty array, but an exception while opening or
                // reading returns null, so callers see two different empty results.
                if (IsExists(filePath))
                {
                    // FileShare.ReadWrite lets the file be read while other handles have it open
                    // for reading or writing.
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        fs.Position = 0;
                        retBytes = new byte[fs.Length];
                        fs.Read(retBytes, 0, retBytes.Length);
                    }
                }

                return retBytes;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        #endregion
    }
}
