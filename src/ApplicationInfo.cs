using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    public class ApplicationInfo
    {
        #region 获取应用程序所在的目录（不包括应用程序名）
        /// <summary>
        /// 获取应用程序所在的目录（不包括应用程序名）
        /// </summary>
        /// <returns>返回应用程序所在的目录</returns>
        public static string GetApplicationPath()
        {
            string strPath = System.Windows.Forms.Application.StartupPath;
            if (!strPath.EndsWith(@"\"))
            {
                strPath = strPath + @"\";
            }
            return strPath;
        }
        #endregion

        #region 查询指定名称的窗体是否已打开？
        /// <summary>
        /// 查询指定名称的窗体是否已打开？
        /// </summary>
        /// <param name="formName">窗体名称</param>
        /// <returns>如果已打开，返回True，否则返回False</returns>
        public static bool CheckFormIsOpened(string formName)
        {
            foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
            {
                if (f.Name == formName)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 结束进程
        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="ProcessName">要结束的进程名</param>
        public static void KillProcess(string ProcessName)
        {
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                Process item = processes[i];
                if (item.Id != 0)
                {
                    try
                    {
                        if (item.Modules != null && item.Modules.Count > 0 && item.Modules[0].ModuleName.ToLower() == ProcessName.ToLower())
                        {
                            item.Kill();
                            break;
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region 检查进程是否正在运行
        /// <summary>
        /// 检查进程是否正在运行
        /// </summary>
        /// <param name="ProcessName">要检查的进程名</param>
        /// <returns>如果存在，返回True，否则返回False</returns>
        public static bool CheckProcessIsRunning(string ProcessName)
        {
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                Process item = processes[i];
                if (item.Id != 0)
                {
                    try
                    {
                        if (item.Modules != null && item.Modules.Count > 0 && item.Modules[0].ModuleName.ToLower() == ProcessName.ToLower())
                        {
                            return true;
                        }
                    }
                    catch { }
                }
            }
            return false;
        }
        #endregion

        #region 使用关联的程序执行指定文档
        /// <summary>
        /// 使用关联的程序执行指定文档
        /// </summary>
        /// <param name="filePath">要执行的文件路径</param>
        /// <param name="arguments">参数</param>
        public static void ShellExecute(string filePath, string arguments)
        {
            ShellExecute(filePath, arguments, false, true);
        }

        /// <summary>
        /// 使用关联的程序执行指定文档
        /// </summary>
        /// <param name="filePath">要执行的文件路径</param>
        /// <param name="arguments">参数</param>
        /// <param name="CreateNoWindow">是否不创建窗口</param>
        /// <param name="UseShellExecute">是否启用Shell模式进行</param>
        public static void ShellExecute(string filePath, string arguments, bool CreateNoWindow, bool UseShellExecute)
        {
            //创建进程
            Process var_Process = new Process();
            var_Process.StartInfo.FileName = filePath;
            var_Process.StartInfo.Arguments = arguments;
            var_Process.StartInfo.CreateNoWindow = CreateNoWindow;
            var_Process.StartInfo.UseShellExecute = UseShellExecute;
            var_Process.Start();
            var_Process.Close();
            var_Process.Dispose();
        }

        /// <summary>
        /// 使用关联的程序执行指定文档
        /// </summary>
        /// <param name="FileData">字节流数据</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FileExt">文件扩展名</param>
        public static void ShellExecute(byte[] FileData, string FileName, string FileExt)
        {
            ShellExecute(FileData, FileName, FileExt, false);
        }

        /// <summary>
        /// 使用关联的程序执行指定文档
        /// </summary>
        /// <param name="FileData">字节流数据</param>
        /// <param name="FileName">文件名</param>
        /// <param name="FileExt">文件扩展名</param>
        /// <param name="IsOriginalFileName">是否为原始文件名</param>
        public static void ShellExecute(byte[] FileData, string FileName, string FileExt, bool IsOriginalFileName)
        {
            string tempPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Temp") + System.IO.Path.DirectorySeparatorChar, tempFilePath = string.Empty;
            //check temp folder
            if (!System.IO.Directory.Exists(tempPath))
            {
                System.IO.Directory.CreateDirectory(tempPath);
            }
            //使用原始文件名
            if (IsOriginalFileName)
            {
                tempFilePath = string.Format(@"{0}{1}.{2}", tempPath, FileName, FileExt);
            }
            //否则使用随机生成的文件名
            else
            {
                tempFilePath = string.Format(@"{0}{1}.{2}", tempPath, Guid.NewGuid().ToString(), FileExt);
            }
            //after all,write to temp file
            if (System.IO.File.Exists(tempFilePath))
            {
                try
                {
                    System.IO.File.Delete(tempFilePath);
                }
                catch/*如果删除失败，则重新生成临时文件*/
                {
                    tempFilePath = string.Format(@"{0}{1}.{2}", tempPath, Guid.NewGuid().ToString(), FileExt);
                }
            }
            using (System.IO.FileStream streamWriter = new System.IO.FileStream(tempFilePath, System.IO.FileMode.CreateNew, System.IO.FileAccess.ReadWrite))
            {
                try
                {
                    streamWriter.Write(FileData, 0, FileData.Length);
                    streamWriter.Close();
                    streamWriter.Dispose();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }                
            }
            //run file
            ShellExecute(tempFilePath, string.Empty);
        }
        #endregion

        #region 运行cmd
        /// <summary>
        /// 运行cmd
        /// </summary>
        /// <param name="command">命令内容</param>
        /// <param name="IsNeedResult">是否需要执行结果</param>
        /// <returns>返回Cmd执行命令的返回结果，如果IsNeedResult为False，则直接返回string.Empty</returns>
        public static string RunCmd(string command, bool IsNeedResult)
        {
            Process var_Process = new Process();
            var_Process.StartInfo.FileName = "cmd.exe";
            var_Process.StartInfo.Arguments = "/c " + command;
            var_Process.StartInfo.UseShellExecute = false;
            var_Process.StartInfo.RedirectStandardInput = true;
            var_Process.StartInfo.RedirectStandardOutput = IsNeedResult;
            var_Process.StartInfo.RedirectStandardError = false;
            var_Process.StartInfo.CreateNoWindow = true;
            //启动运行Cmd进程
            var_Process.Start();
            //命令已由 /c 执行，关闭输入（/c 执行完即退出Cmd）
            var_Process.StandardInput.Close();

            string strResult = string.Empty;
            // 从流中读取结果
            if (IsNeedResult) strResult = var_Process.StandardOutput.ReadToEnd();
            // 否则等待最多 500 毫秒
            else var_Process.WaitForExit(500);
            // 进程仍未退出则结束它
            if (!var_Process.HasExited) var_Process.Kill();
            var_Process.Close();
            return strResult;
        }
        #endregion

        #region 任务栏显示隐藏
        /// <summary>
        /// 任务栏显示隐藏
        /// </summary>
        /// <param name="Part">任务栏的部位标识</param>
        /// <param name="Action">动作，即显示或隐藏</param>
        public static void ShowHideTaskbar(WinAPIHelper.emPart Part, WinAPIHelper.emAction Action)
        {
            IntPtr taskBarHandle = WinAPIHelper.FindWindow("Shell_Traywnd", null);
            switch (Part)
            {
                case WinAPIHelper.emPart.StartMenu:
                    {
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "Button", null);
                        break;
                    }
                case WinAPIHelper.emPart.FastBegin:
                    {
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "UserPane", null);
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "ToolbarWindow32", null);
                        break;
                    }
                case WinAPIHelper.emPart.DesktopIcon:
                    {
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "TrayNotifyWnd", null);
                        break;
                    }
                case WinAPIHelper.emPart.Clock:
                    {
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "TrayNotifyWnd", null);
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "TrayClockWClass", null);
                        break;
                    }
                case WinAPIHelper.emPart.ProgramButton:
                    {
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "UserPane", null);
                        taskBarHandle = WinAPIHelper.FindWindowEx(taskBarHandle, IntPtr.Zero, "<angel number>", null);
                        break;
                    }
            }
            if (Action == WinAPIHelper.emAction.Hide)
            {
                WinAPIHelper.ShowWindow(taskBarHandle, 0);
            }
            else
            {
                WinAPIHelper.ShowWindow(taskBarHandle, 5);
            }
        }
        #endregion

        #region 启用或禁用Ctrl + Alt + Del三键组合键
        /// <summary>
        /// 启用或禁用Ctrl + Alt + Del三键组合键
        /// </summary>
        /// <param name="bEnabled">True为启用，否则禁用</param>
        public static void EnabledCtrlAltDel(bool bEnabled)
        {
            int iValue;
            if (bEnabled)
            {
                iValue = 0;  //这个值可以根据需要设置，其实就是一些标志位的设置 
            }
            else
            {
                iValue = 1;
            }
            try
            {
                string path = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;//获取当前用户的主键
                RegistryKey k1 = key.CreateSubKey(path);
                k1.SetValue("DisableTaskMgr", iValue, Microsoft.Win32.RegistryValueKind.DWord);
                k1.SetValue("NoLogoff", iValue, Microsoft.Win32.RegistryValueKind.DWord);
                k1.Close();
                path = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
                k1 = key.OpenSubKey(path, true);
                if (k1 == null) //如果指定的主键不存在的话（HKEY_CURRENT_USER/Software/Microsoft/Windows/CurrentVersion/Policies/System）
                {
                    key.CreateSubKey(path);//创建它
                    k1 = key.OpenSubKey(path, true);
                }
                k1.SetValue("DisableChangePassword", iValue, Microsoft.Win32.RegistryValueKind.DWord);
                k1.SetValue("DisableLockWorkstation", iValue, Microsoft.Win32.RegistryValueKind.DWord);
                k1.SetValue("DisableTaskMgr", iValue, Microsoft.Win32.RegistryValueKind.DWord);
                k1.Close();
                key.Close();
            }
            catch (Exception e)
            {
                //you can do everything to record the process accord to your own needs
                Console.WriteLine(e.Message);
            }
        }
        #endregion

        #region 延迟禁用Ctrl + Alt + Del三键组合键的类模块代码
        public List<System.Windows.Forms.Keys> HookedKeys;
        IntPtr hhook = IntPtr.Zero;
        WinAPIHelper.keyboardHookProc hookProcDelegate;
        public ApplicationInfo()
        {
            HookedKeys = new System.Collections.Generic.List<System.Windows.Forms.Keys>();
            hhook = IntPtr.Zero;
        }
        /// <summary>
        /// 安装键盘钩子，拦截HookedKeys中的按键
        /// </summary>
        public void hook()
        {
            IntPtr hInstance = WinAPIHelper.LoadLibrary("User32");
            hookProcDelegate = new WinAPIHelper.keyboardHookProc(hookProc);
            hhook = WinAPIHelper.SetWindowsHookEx(13, hookProcDelegate, hInstance, 0);
        }

        /// <summary>
        /// 引发解除Ctrl + Alt + Del三键组合键调用的函数
        /// </summary>
        public void unhook()
        {
            WinAPIHelper.UnhookWindowsHookEx(hhook);
        }

        public int hookProc(int code, int wParam, ref WinAPIHelper.keyboardHookStruct lParam)
        {
            if (code < 0)
            {
                return WinAPIHelper.CallNextHookEx(hhook, code, wParam, ref lParam);
            }
            System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)lParam.vkCode;
            System.Windows.Forms.KeyEventArgs keyEvent = new System.Windows.Forms.KeyEventArgs(key);
            if (HookedKeys.Contains(keyEvent.KeyCode) == true)
            {
                return 1;
            }
            return WinAPIHelper.CallNextHookEx(hhook, code, wParam, ref lParam);
        }
        #endregion

        #region 启用或关闭屏幕保护程序
        /// <summary>
        /// 启用或关闭屏幕保护程序
        /// </summary>
        /// <param name="bEnabled">True为启用，否则禁用</param>
        public static void EnabledScreenSaved(bool bEnabled)
        {
            string strValue;
            if (bEnabled)
            {
                strValue = "1";
            }
            else
            {
                strValue = "0";
            }
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey k1;
                k1 = key.OpenSubKey(@"Control Panel\\Desktop", true);
                if (k1 == null)
                {
                    k1 = key.CreateSubKey(@"Control Panel\\Desktop"); //如果不存在就创建 
                }
                k1.SetValue("ScreenSaveActive", strValue, Microsoft.Win32.RegistryValueKind.String);
                k1.Close();
                key.Close();
            }
            catch (Exception e)
            {
                //you can do everything to record the process accord to your own needs!
                System.Windows.Forms.MessageBox.Show(string.Format("修改程序出现问题({0})！", e.Message));
            }
        }

        /// <summary>
        /// 禁用屏幕保护程序
        /// </summary>
        public static void DisableScreenSave()
        {
            try
            {
                string strValue = "0";
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                RegistryKey k1;
                k1 = key.OpenSubKey(@"Control Panel\\Desktop", true);
                if (k1 == null)
                {
                    k1 = key.CreateSubKey(@"Control Panel\\Desktop"); //如果不存在就创建 
                }
                k1.SetValue("ScreenSaveActive", strValue, Microsoft.Win32.RegistryValueKind.String);
                k1.Close();
                key.Close();
            }
            catch (Exception e)
            {
                //you can do everything to record the process accord to your own needs!
                System.Windows.Forms.MessageBox.Show(string.Format("修改程序出现问题({0})！", e.Message));
            }
        }
        #endregion

        #region 启用或禁用开机启动
        /// <summary>
        /// 启用或禁用开机启动
        /// </summary>
        /// <param name="path">系统启动时要运行的程序的路径（包括要传递的参数）</param>
        public static void EnabledAutoRun(string path)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
            RegistryKey k1;
            k1 = key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
            if (k1 == null)
            {
                k1 = key.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            }
            k1.SetValue("AutoStartPRG", path, Microsoft.Win32.RegistryValueKind.String);
            k1.Close();
            key.Close();
        }

        /// <summary>
        /// 禁用开机自动启动
        /// </summary>
        public static void DisableAutoRun()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
            RegistryKey k1;
            k1 = key.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
            if (k1 == null)
            {
                k1 = key.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            }
            k1.SetValue("AutoStartPRG", "", Microsoft.Win32.RegistryValueKind.String);
            k1.Close();
            key.Close();
        }
        #endregion
    }
}
