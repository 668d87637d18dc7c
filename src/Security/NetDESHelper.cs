/*
 * Encrypts and decrypts strings with DES in ECB mode, using the UTF-8 bytes of one caller-supplied
 * key as both key and IV. Text goes in as UTF-8, and the ciphertext is carried as Base64. Both
 * methods let failures throw rather than returning the input.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    /// <summary>
    /// 该加密方法有问题
    /// </summary>
    public class NetDESHelper
    {               /// <summary> 

        /// DES加密字符串 

        /// </summary> 

        /// <param name="encryptString">待加密的字符串</param> 

        /// <param name="sKey">加密密钥,要求为8位</param> 

        /// <returns>加密后的字符串，失败时抛出异常</returns> 

        public static string ToDESEncrypt(string encryptString, string sKey)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] encryptStringBytes;
            DESCryptoServiceProvider DES;

            try
            {
                // The key is not trimmed, so sKey must encode to exactly 8 UTF-8 bytes or
                // CreateEncryptor throws.
                keyBytes = System.Text.Encoding.UTF8.GetBytes(sKey);
                ivBytes = keyBytes;
                encryptStringBytes = System.Text.Encoding.UTF8.GetBytes(encryptString);

                DES = new DESCryptoServiceProvider();
                // ECB enciphers each 8-byte block on its own and ignores the IV, so the output
                // differs from DESHelper's CBC output for the same key.
                DES.Mode = System.Security.Cryptography.CipherMode.ECB;

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, DES.CreateEncryptor(keyBytes, ivBytes), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(encryptStringBytes, 0, encryptStringBytes.Length);
                // The PKCS7 padding default still applies, so 8 input bytes produce 16 cipher
                // bytes.
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                // The exception is rethrown unchanged, so this try block adds no handling.
                throw;
            }
        }


        /// <summary> 
        /// DES解密字符串 
        /// </summary> 
        /// <param name="decryptString">待解密的字符串</param> 
        /// <param name="sKey">解密密钥,要求为8位,和加密密钥相同</param> 
        /// <returns>解密后的字符串</returns> 
        public static string ToDESDecrypt(string decryptString, string sKey)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] decryptStringBytes;
            System.Security.Cryptography.DESCryptoServiceProvider DES;
            System.IO.MemoryStream ms;

            // The key must match the one used for encryption and be exactly 8 UTF-8 bytes.
            keyBytes = System.Text.Encoding.UTF8.GetBytes(sKey);
            ivBytes = keyBytes;
            // Invalid Base64 throws FormatException, and with no try block here it reaches the
            // caller.
            decryptStringBytes = Convert.FromBase64String(decryptString);

            DES = new System.Security.Cryptography.DESCryptoServiceProvider();
            DES.Mode = System.Security.Cryptography.CipherMode.ECB;

            ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, DES.CreateDecryptor(keyBytes, ivBytes), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(decryptStringBytes, 0, decryptStringBytes.Length);
            // This removes the padding; a wrong key throws CryptographicException here.
            cs.FlushFinalBlock();
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
