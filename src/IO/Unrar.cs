using System;
using System.IO;
using SharpCompress.Common;
using SharpCompress.Readers;
using SharpCompress.Readers.Rar;

namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    /// <summary>
    /// Rar文件中的一项
    /// </summary>
    public class RARFileInfo
    {
        public string FileName { get; internal set; }
        public bool IsDirectory { get; internal set; }
        public long UnpackedSize { get; internal set; }
        public long PackedSize { get; internal set; }
        public DateTime FileTime { get; internal set; }
    }

    /// <summary>
    /// Rar文件解压（由SharpCompress读取Rar）
    /// </summary>
    public class Unrar
    {
        public enum OpenMode
        {
            List,
            Extract
        }

        private Stream archiveStream;
        private RarReader reader;

        /// <summary>
        /// 解压的目标路径
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// 当前项
        /// </summary>
        public RARFileInfo CurrentFile { get; private set; }

        /// <summary>
        /// 打开Rar文件
        /// </summary>
        public void Open(string fileName, OpenMode openMode)
        {
            Close();
            archiveStream = File.OpenRead(fileName);
            reader = RarReader.Open(archiveStream);
        }

        /// <summary>
        /// 读取下一项的头信息，已到结尾时返回false
        /// </summary>
        public bool ReadHeader()
        {
            CurrentFile = null;
            if (!reader.MoveToNextEntry())
                return false;
            RarReaderEntry entry = reader.Entry;
            CurrentFile = new RARFileInfo
            {
                FileName = entry.Key,
                IsDirectory = entry.IsDirectory,
                UnpackedSize = entry.Size,
                PackedSize = entry.CompressedSize,
                FileTime = entry.LastModifiedTime ?? DateTime.MinValue
            };
            return true;
        }

        /// <summary>
        /// 跳过当前项（下一次ReadHeader会越过未解压的当前项）
        /// </summary>
        public void Skip()
        {
        }

        /// <summary>
        /// 解压当前项到DestinationPath
        /// </summary>
        public void Extract()
        {
            Directory.CreateDirectory(DestinationPath);
            reader.WriteEntryToDirectory(DestinationPath, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
        }

        /// <summary>
        /// 关闭Rar文件
        /// </summary>
        public void Close()
        {
            if (reader != null)
                reader.Dispose();
            if (archiveStream != null)
                archiveStream.Dispose();
            reader = null;
            archiveStream = null;
        }
    }
}
