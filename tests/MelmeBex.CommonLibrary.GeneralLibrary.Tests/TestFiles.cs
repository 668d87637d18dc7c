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

        /// <summary>The stubs/ folder of the checkout (the tests run in tests/X/bin/Debug/net48/).</summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GeneralLibraryTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
