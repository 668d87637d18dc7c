using System;
using System.IO;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    internal static class TestFiles
    {
        public static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", name);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GeneralLibraryTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
