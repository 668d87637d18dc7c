/*
 * Holds one form entry: a key with either a text value or a file given as a name plus a stream.
 * IsFile decides which kind an entry is from the stream and name, so callers must set FileName
 * whenever they attach non-empty content.
 */
using System;
using System.IO;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    /// <summary>
    /// 表单项实体
    /// </summary>
    public class FormItemModel
    {
	    private string _key;

	    private string _value;

	    private string _fileName;

	    private Stream _fileContent;

	    /// <summary>
	    /// 键
	    /// </summary>
	    public string Key
	    {
		    get
		    {
				    return _key;
		    }
		    set
		    {
				    _key = value;
		    }
	    }

	    /// <summary>
	    /// 值
	    /// </summary>
	    public string Value
	    {
		    get
		    {
				    return _value;
		    }
		    set
		    {
				    _value = value;
		    }
	    }

	    /// <summary>
	    /// 是否是文件
	    /// </summary>
	    public bool IsFile
	    {
		    // Returns true only when the stream is non-null, longer than zero bytes, and FileName
		    // is non-empty; a zero-length stream yields false.
		    get
		    {
				    if (FileContent != null)
				    {
						    // Reading Length throws NotSupportedException on streams that cannot
						    // seek.
						    if (FileContent.Length > 0)
						    {
							    if (!string.IsNullOrEmpty(FileName))
							    {
								    return true;
							    }

							    // Non-empty content without a file name throws rather than
							    // returning false.
							    throw new Exception("FileName is empty.");
						    }

					    return false;
				    }

			    return false;
		    }
	    }

	    /// <summary>
	    /// 文件名
	    /// </summary>
	    public string FileName
	    {
		    get
		    {
				    return _fileName;
		    }
		    set
		    {
				    _fileName = value;
		    }
	    }

	    /// <summary>
	    /// 文件内容
	    /// </summary>
	    public Stream FileContent
	    {
		    get
		    {
				    return _fileContent;
		    }
		    set
		    {
				    _fileContent = value;
		    }
	    }

	    public FormItemModel()
	    {
	    }
    }
}
