/*
 * Builds and parses the file names that tie a service address to its proxy assembly. In the
 * address, '/' and ':' become '_'; the meta file's base name plus '_' is put in front; and
 * ExtractAddressPart strips that prefix back off.
 */
using System;
using System.IO;

namespace PritaNor.Blaise.Alien.Shared
{
    public static class AlienProxyHelper
    {
        public static string ReplaceUnwantedFileChars(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                // A null or empty address throws here, so cache lookups and proxy file names both
                // reject it.
                throw new ArgumentNullException("address");
            }
            return address.Replace('/', '_').Replace(':', '_');
        }

        public static string GetLocalProxyFileName(string address, string metaFileName)
        {
            string filename = ReplaceUnwantedFileChars(address);
            return Path.GetFileNameWithoutExtension(metaFileName) + "_" + filename + ".dll";
        }

        public static string ExtractAddressPart(string proxyFileName, string metaFileName)
        {
            string proxyName = Path.GetFileNameWithoutExtension(proxyFileName);
            string metaName = Path.GetFileNameWithoutExtension(metaFileName);
            // Without the exact meta name and '_' prefix the result is empty, which UnloadProxy
            // treats as nothing to remove.
            if (proxyName.StartsWith(metaName + "_"))
            {
                return proxyName.Substring(metaName.Length + 1);
            }
            return string.Empty;
        }

        public static string GetWsdlUri(string address)
        {
            return address + "?wsdl";
        }
    }
}
