using System;

namespace MelmeBex.CommonLibrary.GeneralLibrary.IO
{
    public class ExtractionProgressEventArgs : EventArgs { }
    public class DataAvailableEventArgs : EventArgs { }
    public class NewVolumeEventArgs : EventArgs { }
    public class NewFileEventArgs : EventArgs { }
    public class PasswordRequiredEventArgs : EventArgs { }
    public class MissingVolumeEventArgs : EventArgs { }
}
