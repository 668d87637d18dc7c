/*
 * Wraps RSACryptoServiceProvider to encrypt text with a public key and decrypt it with a private
 * key, both passed as the XML strings that GeneratePrivateKey produces. Text becomes UTF-16 bytes
 * before encryption and is turned back into a string after decryption. The string overloads
 * exchange ciphertext as Base64, while the bool overloads exchange raw bytes. The encrypt and
 * decrypt methods catch their own failures: they write a message to ErrorInfo and return an empty
 * string or false, and they leave ErrorInfo untouched on success.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    /// <summary>
    /// 类功能描述:RSA加密类
    /// </summary>
    public class RSAHelper
    {
        /// <summary>
        /// 方法功能描述:字符串RSA加密
        /// </summary>
        public static string Encrypt(string encryptString, string PublicKey, ref string ErrorInfo)
        {
            // Only the empty string is rejected here; a null input reaches GetBytes, whose
            // exception is caught below and reported through ErrorInfo.
            if (encryptString == string.Empty)
            {
                ErrorInfo = "加密字符串为空";
                return string.Empty;
            }
            if (PublicKey == string.Empty)
            {
                ErrorInfo = "公钥为空";
                return string.Empty;
            }
            try
            {
                CspParameters cspParams = new CspParameters();
                // The key container lives in the machine-level store rather than the current
                // user's profile.
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;//解决异常"Keyset does not exist",参见http://kb.csdn.net/hotnews.php?id=%7BE5556F7B-3F4B-4B09-8446-F9C6ADAA9A6C%7D&page=9#comments  

                // Encoding.Unicode is UTF-16, two bytes per character, so the limit in characters
                // is half the byte limit.
                byte[] plaindata = System.Text.Encoding.Unicode.GetBytes(encryptString);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
                rsa.FromXmlString(PublicKey);//加载公钥
                // The false flag selects PKCS#1 v1.5 padding, which caps the plaintext at the key
                // size in bytes minus 11. A 1024-bit key takes 128 - 11 = 117 bytes, which is at
                // most 58 characters; longer input throws and the message lands in ErrorInfo.
                plaindata = rsa.Encrypt(plaindata, false);
                return Convert.ToBase64String(plaindata);
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// 方法功能描述:字符串RSA加密
        /// </summary>
        public static bool Encrypt(string encryptString, string PublicKey, ref byte[] data, ref string ErrorInfo)
        {
            if (encryptString == string.Empty)
            {
                ErrorInfo = "加密字符串为空";
                return false;
            }
            if (PublicKey == string.Empty)
            {
                ErrorInfo = "公钥为空";
                return false;
            }
            try
            {
                CspParameters cspParams = new CspParameters();
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;//解决异常"Keyset does not exist",参见http://kb.csdn.net/hotnews.php?id=%7BE5556F7B-3F4B-4B09-8446-F9C6ADAA9A6C%7D&page=9#comments  

                // data first holds the UTF-16 plaintext and is then replaced by the ciphertext, so
                // if Encrypt throws, the caller still finds the plaintext bytes in data.
                data = System.Text.Encoding.Unicode.GetBytes(encryptString);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
                rsa.FromXmlString(PublicKey);//加载公钥
                data = rsa.Encrypt(data, false);
                return true;
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// 方法功能描述:字符串RSA解密
        /// </summary>
        public static string Decrypt(string decryptString,string PrivateKey, ref string ErrorInfo)
        {
            // The ciphertext itself is not checked here; input that is not valid Base64 fails
            // inside the try and is reported through ErrorInfo.
            if (PrivateKey == string.Empty)
            {
                ErrorInfo = "私钥为空！";
                return string.Empty;
            }
            try
            {
                CspParameters cspParams = new CspParameters();
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;//解决异常"Keyset does not exist",参见http://kb.csdn.net/hotnews.php?id=%7BE5556F7B-3F4B-4B09-8446-F9C6ADAA9A6C%7D&page=9#comments  

                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
                byte[] encryptdata = Convert.FromBase64String(decryptString);
                
                // The XML must carry the private parameters, as in the priKey output of
                // GeneratePrivateKey; a public-only key makes Decrypt throw.
                rsa.FromXmlString(PrivateKey);//加载私钥

                // The padding flag must match the false used by Encrypt, or the decryption fails.
                byte[] decryptdata = rsa.Decrypt(encryptdata, false);
                return System.Text.Encoding.Unicode.GetString(decryptdata);
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// 方法功能描述:字符串RSA解密
        /// </summary>
        public static bool Decrypt(byte[] data, string PrivateKey, ref string decryptString, ref string ErrorInfo)
        {
            if (PrivateKey == string.Empty)
            {
                ErrorInfo = "私钥为空！";
                return false;
            }
            try
            {
                CspParameters cspParams = new CspParameters();
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore;//解决异常"Keyset does not exist",参见http://kb.csdn.net/hotnews.php?id=%7BE5556F7B-3F4B-4B09-8446-F9C6ADAA9A6C%7D&page=9#comments  

                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParams);
                rsa.FromXmlString(PrivateKey);//加载私钥

                // data is expected to be the raw ciphertext from the byte overload of Encrypt, not
                // Base64 text.
                byte[] decryptdata = rsa.Decrypt(data, false);
                decryptString = System.Text.Encoding.Unicode.GetString(decryptdata);
                return true;
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// 方法功能描述:生成公钥和私钥
        /// </summary>
        public static void GeneratePrivateKey(int KeySize, ref string pubKey, ref string priKey)
        {
            // KeySize is in bits; an unsupported size throws straight to the caller, because
            // nothing in this method catches it.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(KeySize);
            // false exports only Modulus and Exponent, which is enough for Encrypt; true adds the
            // private parameters that Decrypt needs.
            pubKey = rsa.ToXmlString(false);
            priKey = rsa.ToXmlString(true);
        }
    }
}
