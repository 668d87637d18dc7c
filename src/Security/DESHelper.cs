/*
 * Encrypts and decrypts strings with DES, turning UTF-8 text into Base64 ciphertext and back
 * again. One Encrypt/Decrypt pair takes its key and IV from the first eight characters of the two
 * property initial values. Each static call reads these from a new instance. The other pair takes
 * the key and IV from the caller. Both pairs run the data through a CryptoStream over a
 * MemoryStream. On failure, the default-key pair and the three-argument Decrypt return their input
 * string, while the three-argument Encrypt throws.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public class DESHelper
    {
        /// <summary>
        /// Only the first eight characters are used as the key, so a value shorter than eight
        /// characters makes Substring throw.
        /// </summary>
        public string encryptKey { get; set; } = "MelmeBex.Key";
        /// <summary>
        /// Only the first eight characters serve as the IV, so the same length rule applies as for
        /// the key.
        /// </summary>
        public string encryptIV { get; set; } = "GenLib#1.IV";

        public static string Encrypt(string encryptString)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] encryptStringBytes;
            DESCryptoServiceProvider DES;
            try
            {
                // Because a new instance is built, values set on any other DESHelper never reach
                // this method.
                DESHelper mySelfDes = new DESHelper();
                // DES needs exactly 8 key bytes. Eight ASCII characters give that, but non-ASCII
                // characters encode to more bytes and make CreateEncryptor throw, which the catch
                // below handles.
                keyBytes = Encoding.UTF8.GetBytes(mySelfDes.encryptKey.Substring(0, 8));
                ivBytes = Encoding.UTF8.GetBytes(mySelfDes.encryptIV.Substring(0, 8));
                encryptStringBytes = Encoding.UTF8.GetBytes(encryptString);

                // The default settings apply: CBC mode with PKCS7 padding. For example, 5 UTF-8
                // bytes become 8 cipher bytes (12 Base64 characters), and exactly 8 bytes gain a
                // whole padding block, giving 16 bytes (24 characters).
                DES = new DESCryptoServiceProvider();

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
                cs.Write(encryptStringBytes, 0, encryptStringBytes.Length);
                // This writes the padded final block; without it, the last block would be missing
                // from ms.ToArray().
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {
                // Any failure, such as a null input, returns the input unchanged instead of
                // throwing.
                return encryptString;
            }

        }

        public static string Decrypt(string decryptString)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] decryptStringBytes;
            DESCryptoServiceProvider DES;
            MemoryStream ms;

            try
            {
                DESHelper mySelfDes = new DESHelper();
                keyBytes = Encoding.UTF8.GetBytes(mySelfDes.encryptKey.Substring(0, 8));
                ivBytes = Encoding.UTF8.GetBytes(mySelfDes.encryptIV.Substring(0, 8));
                // Input that is not valid Base64 throws FormatException here, so plain text passed
                // in comes back unchanged.
                decryptStringBytes = Convert.FromBase64String(decryptString);
                DES = new DESCryptoServiceProvider();

                ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
                cs.Write(decryptStringBytes, 0, decryptStringBytes.Length);
                // This removes the PKCS7 padding. A wrong key or IV, or truncated data, throws
                // CryptographicException here.
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch
            {
                // Every failure returns the argument unchanged.
                return decryptString;
            }

        }

        /// <summary>
        /// 加密方法
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <param name="Key">加密密钥,要求为8位</param>
        public static string Encrypt(string encryptString, string Key, string IV)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] encryptStringBytes;
            DESCryptoServiceProvider DES;
            MemoryStream ms;

            try
            {
                // Key and IV must each have at least eight characters. Passing the property
                // initial values gives the same output as the one-argument Encrypt.
                keyBytes = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
                ivBytes = Encoding.UTF8.GetBytes(IV.Substring(0, 8));
                encryptStringBytes = Encoding.UTF8.GetBytes(encryptString);

                DES = new DESCryptoServiceProvider();

                ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
                cs.Write(encryptStringBytes, 0, encryptStringBytes.Length);
                cs.FlushFinalBlock();

                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {
                // Unlike the other three methods, this one passes failures on to the caller.
                throw;
            }
        }

        public static string Decrypt(string decryptString, string Key, string IV)
        {
            byte[] keyBytes;
            byte[] ivBytes;
            byte[] decryptStringBytes;
            DESCryptoServiceProvider DES;
            MemoryStream ms;

            try
            {
                keyBytes = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
                ivBytes = Encoding.UTF8.GetBytes(IV.Substring(0, 8));
                decryptStringBytes = Convert.FromBase64String(decryptString);
                DES = new DESCryptoServiceProvider();

                ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(keyBytes, ivBytes), CryptoStreamMode.Write);
                cs.Write(decryptStringBytes, 0, decryptStringBytes.Length);
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch
            {
                // Failures return the input unchanged, even though the matching Encrypt throws.
                return decryptString;
            }
        }
    }
}
