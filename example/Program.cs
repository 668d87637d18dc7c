using System;
using System.IO;
using MelmeBex.CommonLibrary.GeneralLibrary.IO;
using MelmeBex.CommonLibrary.GeneralLibrary.Security;

namespace Example
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 1)
            {
                string text = args[0];
                Console.WriteLine("Base64:  " + Base64Helper.Encrypt(text));
                string encrypted = DESHelper.Encrypt(text, "Ex4mpleK", "Ex4mple!");
                Console.WriteLine("DES:     " + encrypted);
                Console.WriteLine("DES back: " + DESHelper.Decrypt(encrypted, "Ex4mpleK", "Ex4mple!"));
                Console.WriteLine("MD5:     " + MD5Helper.MD5EncryptStringFor32(text));
                Console.WriteLine("BZip2 back: " + CompressHelper.Decompress(CompressHelper.Compress(text)));
                return 0;
            }
            if (args.Length == 2)
            {
                if (args[0].EndsWith(".rar", StringComparison.OrdinalIgnoreCase))
                {
                    if (!CompressHelper.UnRARFile(args[0], args[1]))
                        return 1;
                }
                else
                {
                    CompressHelper.UnZipFile(args[0], args[1]);
                }
                foreach (string file in Directory.GetFiles(args[1], "*", SearchOption.AllDirectories))
                    Console.WriteLine(file);
                return 0;
            }
            Console.WriteLine("Example.exe <text> | Example.exe <archive.zip|archive.rar> <folder>");
            return 2;
        }
    }
}
