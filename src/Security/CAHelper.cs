/*
 * Looks up a certificate by issuer name in the current user's personal store. It returns the
 * common-name value from the first match's subject, or an empty string when nothing matches or the
 * subject has no CN part.
 */
using System.Security.Cryptography.X509Certificates;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Security
{
    public class CAHelper
    {
        public static string GetCAByIssuerName(string IssuerName)
        {
            X509Certificate2Collection x509Coll=null;
            string[] subject;
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            // Passing false keeps expired or untrusted certificates among the matches.
            x509Coll = (store.Certificates).Find(X509FindType.FindByIssuerName, IssuerName,false);
            if (x509Coll.Count>0)
            {
                // For the subject "CN=Foo, O=Bar", the split and trim yield "CN=Foo", so "Foo" is
                // returned and later parts are never read.
                subject = x509Coll[0].Subject.Split(',');
                for (var i = 0; i < subject.Length; i++)
                {
                    var tmpTrim = subject[i].Trim();
                    if (tmpTrim.StartsWith("CN="))
                        return tmpTrim.Substring(tmpTrim.IndexOf("CN=") + 3);
                }
            }
            return string.Empty;
        }
    }
}
