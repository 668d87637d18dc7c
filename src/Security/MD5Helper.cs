/*
 * Computes MD5 hex digests of strings, as either 16 lowercase characters or 32 uppercase
 * characters.
 */
using System;
using System.Text;
using System.Web.Security;
using System.Security.Cryptography;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public class MD5Helper
    {
        /// <summary>
        /// MD5 16位加密（加密后密码为小写）
        /// </summary>
        /// <param name="str">要加密字符</param>
        /// <returns></returns>
        public static string MD5EncryptString(string str)
        {
            // The 32-character hash is cut down by Substring(8, 16), which keeps characters 8 to
            // 23 (the middle eight digest bytes).
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5").ToLower().Substring(8, 16);
        }

        /// <summary>
        /// MD5 32位加密
        /// </summary>
        /// <param name="str">要加密字符</param>
        /// <returns></returns>
        public static string MD5EncryptStringFor32(string str)
        {
            string result = "";
            MD5 md5 = MD5.Create();
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < s.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, so the 16 digest bytes make 32
                // characters.
                result = result + s[i].ToString("X2");
            }
            return result;
        }


    }
}
