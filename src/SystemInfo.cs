/*
 * Reads machine identifiers: the computer name from the environment, plus disk model strings and
 * processor IDs from the WMI classes Win32_DiskDrive and Win32_Processor. Both WMI methods collect
 * the non-null property values, sort them and join them into one string with a trailing "|" after
 * each value. Each method returns an empty string on any exception.
 */
using System;
using System.Management;
using System.Collections.Generic;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    public class SystemInfo
    {
        /// <summary>
        /// 获取计算机名
        /// </summary>
        public static string GetComputerName()
        {
            try
            {
                // Returns null, not an empty string, when the variable is unset, because the catch
                // below handles only exceptions.
                return Environment.GetEnvironmentVariable("COMPUTERNAME");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取硬盘型号
        /// </summary>
        public static string GetDiskID()
        {

            try
            {
                string HDid = "";
                ManagementClass MyDisk = new ManagementClass("Win32_DiskDrive");
                System.Collections.Generic.List<string> ide = new System.Collections.Generic.List<string>();
                foreach (ManagementObject mo in MyDisk.GetInstances())
                {
                    // Disks without a Model are skipped, so the ToString call below cannot throw
                    // on null.
                    if (mo.Properties["Model"].Value != null)
                        ide.Add(mo.Properties["Model"].Value.ToString());
                }


                // No models yields the same empty string as a failure, so callers cannot tell the
                // two apart.
                if (ide.Count == 0)
                    return "";
                else
                {                   
                    // Sorting makes the result independent of WMI enumeration order: models "B"
                    // and "A" give "A|B|".
                    ide.Sort();
                    foreach(var iin in ide)
                    {
                        HDid += iin + "|";
                    }
                    return HDid;

                }

            }
            catch
            {
                return "";
            }


        }


        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        public static string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
                System.Collections.Generic.List<string> cls = new System.Collections.Generic.List<string>();
                foreach (ManagementObject mo in cimobject1.GetInstances())
                {
                    // Duplicate IDs are kept, so two identical processors give "X|X|".
                    if (mo.Properties["ProcessorId"].Value != null)
                        cls.Add(mo.Properties["ProcessorId"].Value.ToString());
                }


                if (cls.Count == 0)
                    return "";
                else
                {                 
                    cls.Sort();
                    foreach(var ii in cls)
                    {
                        cpuInfo += ii + "|";
                    }
                    return cpuInfo;

                }
            }
            catch
            {
                return "";
            }
        }

    }
}
