using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class ApplicationInfoTests
    {
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void ApplicationPathAndComputerName()
        {
            Assert.Equal(Application.StartupPath + @"\", ApplicationInfo.GetApplicationPath());
            Environment.SetEnvironmentVariable("COMPUTERNAME", "TEST-PC");
            Assert.Equal("TEST-PC", SystemInfo.GetComputerName());
        }

        [Fact]
        public void CheckFormIsOpenedFindsAShownForm()
        {
            using (var form = new Form { Name = "OpenedTestForm" })
            {
                form.Show();
                Assert.True(ApplicationInfo.CheckFormIsOpened("OpenedTestForm"));
                Assert.False(ApplicationInfo.CheckFormIsOpened("NoSuchForm"));
            }
        }

        [Fact]
        public void CheckProcessIsRunningAndKillProcess()
        {
            string name = "glsleep" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string path = Path.Combine(TestFiles.NewFolder(), name);
            File.Copy("/bin/sleep", path);
            using (Process process = Process.Start(path, "60"))
            {
                Assert.True(WaitFor(() => ApplicationInfo.CheckProcessIsRunning(name)));
                ApplicationInfo.KillProcess(name);
                Assert.True(process.WaitForExit(10000));
                Assert.False(ApplicationInfo.CheckProcessIsRunning(name));
            }
        }

        [Fact]
        public void ShellExecuteRunsAFileAndBytes()
        {
            string folder = TestFiles.NewFolder();
            string script = Path.Combine(folder, "write.sh"), marker = Path.Combine(folder, "script.txt");
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$2\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            ApplicationInfo.ShellExecute(script, "ran " + marker);
            Assert.True(WaitFor(() => File.Exists(marker) && File.ReadAllText(marker) == "ran\n"));

            string program = Path.Combine(folder, "program.txt");
            var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(folder, "program.exe") };
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { System.IO.File.WriteAllText(@\"" + program + "\", \"managed\"); } }");
            Assert.Empty(compiled.Errors);
            string temp = Path.Combine(Application.StartupPath, "Temp", "GeneralLibraryTestProgram.exe");
            ApplicationInfo.ShellExecute(File.ReadAllBytes(options.OutputAssembly), "GeneralLibraryTestProgram", "exe", true);
            Assert.True(WaitFor(() => File.Exists(program) && File.ReadAllText(program) == "managed"));
            File.Delete(temp);
        }

        [Fact]
        public void PoliciesScreenSaverAndAutoRunInTheRegistry()
        {
            const string policies = @"Software\Microsoft\Windows\CurrentVersion\Policies";
            Registry.CurrentUser.DeleteSubKeyTree(policies, false);

            ApplicationInfo.EnabledCtrlAltDel(false);
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(policies + @"\System").GetValue("DisableTaskMgr"));
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(policies + @"\System").GetValue("DisableLockWorkstation"));
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(policies + @"\System").GetValue("DisableChangePassword"));
            ApplicationInfo.EnabledCtrlAltDel(true);
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(policies + @"\System").GetValue("NoLogoff"));

            ApplicationInfo.EnabledScreenSaved(true);
            Assert.Equal("1", Registry.CurrentUser.OpenSubKey(@"Control Panel\\Desktop").GetValue("ScreenSaveActive"));
            ApplicationInfo.DisableScreenSave();
            Assert.Equal("0", Registry.CurrentUser.OpenSubKey(@"Control Panel\\Desktop").GetValue("ScreenSaveActive"));

            const string run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            ApplicationInfo.EnabledAutoRun("/opt/app --start");
            Assert.Equal("/opt/app --start", Registry.LocalMachine.OpenSubKey(run).GetValue("AutoStartPRG"));
            ApplicationInfo.DisableAutoRun();
            Assert.Equal("", Registry.LocalMachine.OpenSubKey(run).GetValue("AutoStartPRG"));
        }
    }
}
