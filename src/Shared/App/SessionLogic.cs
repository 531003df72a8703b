/*
 * Looks up the stored session record for an instrument by key value and returns its content as
 * text. GetSessionDataByKeyValue gets a SessionInfoManager through a factory from
 * SessionDataFileHelper and passes any record that has content to ReadSessionInfo, which
 * decompresses and decodes the bytes. A missing record or missing content gives null.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Administer.Deploy.ClientProxy;
using PritaNor.Blaise.Administer.Deploy.DataLayer;
using PritaNor.Blaise.Administer.Package;
using PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.DataLayer;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Session.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.IServiceContract;


namespace PritaNor.Blaise.Shared.App
{
    public static class SessionLogic
    {
        public static string GetSessionDataByKeyValue(string instrumentId, string keyValue)
        {
            var dataFileHelper =
                new SessionDataFileHelper();

            var managerFactory = dataFileHelper.CreateManagerFactory(null);

            var result = managerFactory.SessionInfoManager.GetByKeyValue(instrumentId, keyValue);

            // Both checks matter: a null Content would make the MemoryStream constructor in
            // ReadSessionInfo throw instead of returning null.
            if (result != null && result.Content != null)
            {
                return ReadSessionInfo(result);
            }

            return null;
        }

        /// <summary>
        /// Gunzips the stored content and decodes it as UTF-8, as DataValidatorFacade.StoreSessionData
        /// writes it.
        /// </summary>
        private static string ReadSessionInfo(SessionInfo info)
        {
            StringBuilder sb = null;

            //uncompress :
            using (var originalFileStream = new MemoryStream(info.Content))
            {
                using (var zipSream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                {
                    var decompressed = new MemoryStream();
                    zipSream.CopyTo(decompressed);
                    byte[] buffer = decompressed.ToArray();
                    int len = buffer.Length;
                    // With three or fewer decompressed bytes nothing is appended, so the method
                    // returns an empty string, not null.
                    sb = new StringBuilder(len);
                    // The first three decompressed bytes, the UTF-8 byte order mark that the writer's
                    // XmlWriter puts first, are left out of the result.
                    if (len > 3)
                    {
                        // For example, 10 decompressed bytes decode bytes 3 to 9, that is 7 bytes
                        // of UTF-8 text.
                        sb.Append(Encoding.UTF8.GetString(buffer, 3, len - 3));
                    }
                }
            }
            return sb.ToString();
        }
    }
}
