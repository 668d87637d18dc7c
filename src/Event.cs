/*
 * Declares callback signatures and one status enum for networking, archive extraction and security
 * file processing, grouped by namespace. The file holds no logic, only the types that the raisers
 * and the handlers of these callbacks must both match.
 */
using System;
using MelmeBex.CommonLibrary.GeneralLibrary.IO;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    /// <summary>
    /// Passed as the first argument of UploadProcess so that a handler can tell which stage the
    /// reported position belongs to.
    /// </summary>
    public enum emPostStatus
    {
        None,
        ReadFile,
        UploadFile
    }

    public delegate void UploadProcess(emPostStatus postStatus, long curPos, long totalLength);
    /// <summary>
    /// DownParam comes from the IO namespace imported above.
    /// </summary>
    public delegate void FileDownloading(DownParam param, long curPos);
    public delegate void FileDownloaded(DownParam param);
    public delegate void Delegate_SendMailError(object sender, Exception Error);
    public delegate void Delegate_AfterSendMail(object sender, string Message);
}

namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    public delegate void ExtractionProgressHandler(object sender, ExtractionProgressEventArgs e);
    public delegate void DataAvailableHandler(object sender, DataAvailableEventArgs e);
    public delegate void NewVolumeHandler(object sender, NewVolumeEventArgs e);
    public delegate void NewFileHandler(object sender, NewFileEventArgs e);
    public delegate void PasswordRequiredHandler(object sender, PasswordRequiredEventArgs e);
    public delegate void MissingVolumeHandler(object sender, MissingVolumeEventArgs e);
}

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public delegate void Delegate_OnProcessFile(string filename, long filelength, long processlength);
}
