/*
 * WCF message contract for a download, with instrument metadata as a required header and the file
 * as the streamed body.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [MessageContract]
    public class InstrumentDownloadMessage : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public InstrumentMeta Meta { get; set; }

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream { get; set; }


        /// <summary>
        /// Closes the stream once and nulls it, so a second call does nothing.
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
