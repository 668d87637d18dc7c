/*
 * Converts strings to and from Base64 text. Each string is first turned into bytes with either an
 * encoding the caller picks or the platform default encoding, and Convert then does the Base64
 * step.
 */
using System;
using System.Text;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public class Base64Helper
    {
        public static string Encrypt(string data)
        {
            return Encrypt(Encoding.Default, data);
        }

        public static string Encrypt(Encoding encode, string data)
        {
            // GetBytes runs outside the try, so a null data throws here instead of returning null.
            var bytes = encode.GetBytes(data);

            try
            {
                return Convert.ToBase64String(bytes);
            }
            catch
            {
                return null;
            }
        }

        public static byte[] Decrypt(string data)
        {
            return Convert.FromBase64String(data);
        }

        public static string Decrypt(Encoding encode, string data)
        {
            var bytes = Decrypt(data);

            return encode.GetString(bytes);
        }
    }
}
