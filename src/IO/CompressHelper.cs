/*
 * Converts strings to and from BZip2-compressed UTF-8 bytes, and unpacks RAR and Zip archives into
 * a folder. Compress and Decompress mirror each other: text is encoded as UTF-8 and passed through
 * a BZip2 stream over a MemoryStream, then read back the same way. UnRARFile walks the archive
 * twice, first listing its non-directory entries and then extracting those names, and it reports
 * failure as false instead of throwing. UnZipFile writes each entry to disk, creating subfolders
 * from the entry name and skipping entries whose resolved path falls outside the destination.
 */
using ICSharpCode.SharpZipLib.BZip2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;


namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    public class CompressHelper
    {
        /// <summary>
        /// BZip2压缩
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static byte[] Compress(string param)
        {
            byte[] b = Encoding.UTF8.GetBytes(param);
            MemoryStream ms = new MemoryStream();
            // Bytes written here are compressed into ms. The BZip2 stream buffers its data, so ms
            // is incomplete until the stream is closed.
            Stream s = new BZip2OutputStream(ms);
            try
            {
                s.Write(b, 0, b.Length);
            }
            finally
            {
                // Closing the BZip2 stream first writes its final block into ms. ToArray still
                // works after a MemoryStream is closed and returns everything that was written.
                s.Close();
                ms.Close();

            }
            return ms.ToArray();
        }

        /// <summary>
        /// BZip2解压
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string Decompress(byte[] param)
        {
            // An empty array gives an empty string without creating a BZip2 reader. A null array
            // throws here.
            if (param.Length == 0)
                return string.Empty;

            string decompressedString = string.Empty;
            MemoryStream ms = new MemoryStream(param);
            Stream s = new BZip2InputStream(ms);

            try
            {
                // Reads the whole decompressed stream as UTF-8, the encoding Compress uses, so
                // Decompress(Compress(x)) returns x.
                StreamReader reader = new StreamReader(s, Encoding.UTF8);
                decompressedString = reader.ReadToEnd();
            }
            finally
            {
                s.Close();
                ms.Close();
            }
            return decompressedString;
        }

        /// <summary>
        /// 解压缩Rar文件
        /// </summary>
        /// <param name="rarFileName">rar文件名称</param>
        /// <param name="destFolder">目标路径</param>
        /// <returns>是否解压成功</returns>
        public static bool UnRARFile(string rarFileName, string destFolder)
        {
            Unrar unrar = null;
            try
            {
                unrar = new Unrar();
                unrar.DestinationPath = destFolder;

                // The first pass only reads headers. Each non-directory entry becomes a
                // ListViewItem holding its name, unpacked size, packed size and file time, and
                // Skip moves on to the next header.
                unrar.Open(rarFileName, Unrar.OpenMode.List);
                ArrayList arFileNames = new ArrayList();
                while (unrar.ReadHeader())
                {
                    if (!unrar.CurrentFile.IsDirectory)
                    {
                        ListViewItem lv = new ListViewItem(unrar.CurrentFile.FileName);
                        lv.SubItems.Add(unrar.CurrentFile.UnpackedSize.ToString());
                        lv.SubItems.Add(unrar.CurrentFile.PackedSize.ToString());
                        lv.SubItems.Add(unrar.CurrentFile.FileTime.ToString());
                        arFileNames.Add(lv);
                    }
                    unrar.Skip();
                }
                unrar.Close();

                // The entries from the first pass are indexed by name. Hashtable.Add throws on a
                // repeated name, and the catch turns that into a false result.
                Hashtable extractedFiles = new Hashtable(arFileNames.Count);
                foreach (ListViewItem lv in arFileNames)
                    extractedFiles.Add(lv.Text, lv);

                // The second pass reopens the archive for extraction and extracts only the names
                // listed in the first pass, so directory entries are skipped.
                unrar.Open(rarFileName, Unrar.OpenMode.Extract);
                while (unrar.ReadHeader())
                {
                    if (extractedFiles.ContainsKey(unrar.CurrentFile.FileName))
                        unrar.Extract();
                    else
                        unrar.Skip();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure in either pass is written to the console and returned as false, and
                // the finally block still closes the archive.
                Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                if (unrar != null)
                    unrar.Close();
            }
        }

        /// <summary>
        /// 解压缩Zip文件
        /// </summary>
        /// <param name="zipFileName"></param>
        /// <param name="destFolder"></param>
        public static void UnZipFile(string zipFileName, string destFolder)
        {
            ZipInputStream s = null;
            ZipEntry theEntry = null;

            Directory.CreateDirectory(destFolder);

            // Entries are read one after another from a single stream. Exceptions here or in the
            // loop go straight to the caller.
            s = new ZipInputStream(File.OpenRead(zipFileName));

            while ((theEntry = s.GetNextEntry()) != null)
            {
                //跳过目标路径之外的项（如 ../ 或根路径）
                if (!Path.GetFullPath(Path.Combine(destFolder, theEntry.Name)).StartsWith(Path.GetFullPath(destFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar))
                    continue;

                //创建目录
                int isLastIndex = theEntry.Name.IndexOf("/");
                // For a name like "a/b/c.txt", IndexOf finds a slash and LastIndexOf gives the
                // folder part "a/b", which is created under destFolder before the file is written.
                if (isLastIndex >= 0)
                {
                    string dire = theEntry.Name.Substring(0, theEntry.Name.LastIndexOf("/"));
                    Directory.CreateDirectory(Path.Combine(destFolder, dire));
                }

                if (theEntry.IsDirectory)
                    continue;

                // Entries recorded with a CRC of zero get no output file.
                if (theEntry.Crc == 0)
                    continue;

                int size = 2048;
                byte[] data = new byte[size];

                // File.Create replaces any existing file with the same name. The loop then copies
                // the entry in 2048-byte chunks until Read returns 0 at the end of the entry.
                FileStream streamWriter = File.Create(Path.Combine(destFolder, theEntry.Name));

                while (true)
                {
                    size = s.Read(data, 0, data.Length);
                    if (size > 0)
                    {
                        streamWriter.Write(data, 0, size);
                    }
                    else
                    {
                        break;
                    }
                }

                streamWriter.Close();
            }
            s.Close();

        }
    }
}
