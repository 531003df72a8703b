/*
 * Plain class with no contract attributes that bundles instrument metadata, a file stream and
 * newly stamped credentials for an upload.
 */
using System;
using System.IO;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    public class InstrumentUploadMessage : IDisposable
    {
        public InstrumentUploadMessage()
        {

        }

        public InstrumentUploadMessage(InstrumentMeta meta, Stream stream, string username, string password)
        {
            this.Meta = meta;
            // Keeps the caller's stream itself, which Dispose later closes and clears.
            this.FileByteStream = stream;
            this.Credentials = new Credentials()
            {
                UserName = username,
                Password = password
            };

         }

        public InstrumentMeta Meta { get; set; }

        public Credentials Credentials { get; set; }

        public Stream FileByteStream { get; set; }

        /// <summary>
        /// Closes the stream and nulls it; a second call finds it null and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                FileByteStream = null;
            }
        }
    }
}
