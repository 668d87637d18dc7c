using System;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MelmeBex.CommonLibrary.GeneralLibrary;
namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public class RC4Helper
    {
        #region Private methods

        /// <summary>
        /// Converts a character into an integer using
        /// default windows 1252 character encoding.
        /// The integer will corespond to the character
        /// ascii code
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static int charCodeAt(char a)
        {
            Encoding encoding = Encoding.GetEncoding(1252);
            var a1 = encoding.GetBytes(a.ToString());
            return a1[0];
        }

        /// <summary>
        /// Converts an integer into a character using
        /// default windows 1252 character encoding.
        /// The integer will corespond to the character
        /// ascii code
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static char chr(int a)
        {
            byte[] bytes = new byte[1];
            bytes[0] = (byte)a;
            Encoding encoding = Encoding.GetEncoding(1252);
            return encoding.GetString(bytes)[0];
        }

        /// <summary>
        /// Converts a hexa nr. string representation
        /// into it's ascii code
        /// </summary>
        /// <param name="ispwdHex"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        private static string convertStringHexToAscii(object ispwdHex, object pwd)
        {
            //This function will not be used from the exterior
            //so there is no need for validation        
            byte[] data = null;
            int i, j = 0, sLength = 0;
            char[] tmp = new char[2];
            string tchr;
            sLength = ((string)pwd).Length;
            data = new byte[(sLength / 2) + (sLength % 2)];
            for (i = 0; i < sLength; i += 2)
            {
                tmp[0] = ((string)pwd)[i];
                if (i + 1 == sLength)
                {
                    tmp[1] = '0';
                }
                else
                {
                    tmp[1] = ((string)pwd)[i + 1];
                }
                //convert back to binary 
                tchr = new string(tmp, 0, 2);
                try
                {
                    data[j++] = byte.Parse(tchr, System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    /* I am letting invalid char pass*/
                }
                //The above line simply ignores and continues
                //with the next char regardless you encouter 
                //Invalid chars or not
            }
            return Encoding.GetEncoding(1252).GetString(data);
        }

        /// <summary>
        /// Converts a string into the hex values
        /// of its windows 1252 bytes
        /// </summary>
        /// <param name="bindata"></param>
        /// <returns></returns>
        public static string bin2hex(string bindata)
        {
            int i;
            byte[] data;
            string ret = "";
            data = Encoding.GetEncoding(1252).GetBytes(bindata);
            for (i = 0; i < data.Length; i++)
            {
                ret = ret + data[i].ToString("X2");
            }
            return ret;
        }

        /// <summary>
        /// Core work horest that performs both encryption
        /// and decryption of data using RC4 algorithm
        /// http://en.wikipedia.org/wiki/RC4
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Encrypt(string pwd, byte[] data, bool ispwdHex)
        {
            int[] mBox = null;
            int[] rBox = null;
            int i, j, k, a, n, t;
            byte y;
            byte[] cipher = null;
            if (ispwdHex)
                pwd = convertStringHexToAscii(ispwdHex, pwd);
            //Initialize boxes
            mBox = new int[256];
            rBox = new int[256];
            
            //get the length of the key
            k = pwd.Length;
            for (a = 0, i = 0; i < 256; a = (a + 1) % k, i++)
            {
                //populate first mBox with incremental numbers 
                mBox[i] = i;
                /* 
                 * the key is repeated over all 256 elements of rBox,
                 * so a key of 9 chars ends up as:
                 * 
                 * rBox["123456789123456789123456"]
                 * 
                 * a = (a + 1) % k - will form the 
                 * [a] indexer to be: 0123456789123456789-123456....on all 256
                 * 
                 */
                //charCodeAt works with ascii table 1252
                rBox[i] = charCodeAt(pwd[a]);

            }//do this fo all 256 chars
            for (i = 0, j = 0; i < 256; i++)
            {
                j = (j + mBox[i] + rBox[i]) % 256;
                //save  a temp value for swap process that follows
                t = mBox[i];
                mBox[i] = mBox[j];
                //swap the values
                mBox[j] = t;
            }
            
            //Here is the main part. 
            k = 0;
            i = 0;
            j = 0;
            //total length of the chars that should be encrypted
            t = data.Length;
            //allocate byte[] which will contain encrypted chars
            cipher = new byte[data.Length];
            while (k < t)
            {
                //this one is a simple wheel
                i = (i + 1) % 256;
                j = (j + mBox[i]) % 256;
                //regenerate mBox with the new modification
                n = mBox[i];
                mBox[i] = mBox[j];
                mBox[j] = n;
                //this is going to be the stream component
                y = (byte)mBox[(mBox[i] + mBox[j]) % 256];
                //XOR with cipher with the original data one by one
                cipher[k] = (byte)(data[k] ^ y);
                k += 1;
            }
            return cipher;
        }

        /// <summary>
        /// Decryption is the same process with encryption.
        /// So no additional work to be performed on the data
        /// </summary>
        /// <param name="pwd"></param>
        /// <param name="data"></param>
        /// <param name="ispwdHex"></param>
        /// <returns></returns>
        public static byte[] Decrypt(string pwd, byte[] data, bool ispwdHex)
        {
            return Encrypt(pwd, data, ispwdHex);
        }

        /// <summary>
        /// 对文件进行加密
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="newfilename">加密以后的文件名</param>
        /// <param name="blocksize">文件块大小（字节）</param>
        /// <param name="pwd"></param>
        /// <param name="EncryptSecond"></param>
        /// <param name="ErrorMsg"></param>
        /// <param name="OnProcessFileCallback">文件加密进度回调</param>
        /// <returns></returns>
        public static bool EncryptFile(string filename, string newfilename, int blocksize, string pwd, ref double EncryptSecond, ref string ErrorMsg, Delegate_OnProcessFile OnProcessFileCallback)
        {
            DateTime starttime;
            starttime = System.DateTime.Now;
            byte[] encryptbyte;
            FileStream fsToBeEncrypt, _source = null;
            long filelength;
            encryptbyte = new byte[blocksize];
            filelength = (fsToBeEncrypt = new FileStream(filename, FileMode.Open, FileAccess.Read)).Length;
            try
            {
                _source = new FileStream(newfilename, FileMode.CreateNew, FileAccess.Write);
                try
                {
                    long processlength = 0;
                    int procesnumber = 0;
                    while (true)
                    {
                        int rsize;
                        rsize = fsToBeEncrypt.Read(encryptbyte, 0, encryptbyte.Length);

                        if (rsize != 0)
                        {
                            byte[] bytes = new byte[rsize];
                            Array.Copy(encryptbyte, bytes, rsize);
                            bytes = RC4Helper.Encrypt(pwd, bytes, false);
                            if (bytes != null)
                                _source.Write(bytes, 0, bytes.Length);
                            procesnumber++;
                            processlength += rsize;
                            if (OnProcessFileCallback != null)
                                OnProcessFileCallback(filename, filelength, processlength);
                        }
                        else
                            break;
                    }
                    TimeSpan ts = DateTime.Now.Subtract(starttime);
                    EncryptSecond = ts.TotalSeconds;
                    return true;
                }
                catch (Exception exp)
                {
                    ErrorMsg = exp.Message;
                }
                finally
                {
                    if (_source != null)
                    {
                        _source.Close();
                        _source.Dispose();
                    }
                }
                return false;
            }
            catch (Exception exp)
            {
                ErrorMsg = exp.Message;
                return false;
            }
            finally
            {
                if (fsToBeEncrypt != null)
                {
                    fsToBeEncrypt.Close();
                    fsToBeEncrypt.Dispose();
                }
            }
        }

        /// <summary>
        /// 对文件进行解密
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="newfilename">解密以后的文件名</param>
        /// <param name="blocksize">文件块大小（字节）</param>
        /// <param name="pwd"></param>
        /// <param name="DecryptSecond"></param>
        /// <param name="ErrorMsg"></param>
        /// <param name="OnProcessFileCallback">文件解密进度回调</param>
        /// <returns></returns>
        public static bool DecryptFile(string filename, string newfilename, int blocksize, string pwd, ref double DecryptSecond, ref string ErrorMsg, Delegate_OnProcessFile OnProcessFileCallback)
        {
            return EncryptFile(filename, newfilename, blocksize, pwd, ref DecryptSecond, ref ErrorMsg, OnProcessFileCallback);
        }

        #endregion
    }
}
