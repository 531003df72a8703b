/*
 * Message contract that asks for an instrument download, sending the metadata and credentials as
 * headers the receiver must understand.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
    [MessageContract]
    public class InstrumentDownloadRequestMessage
    {
        public InstrumentDownloadRequestMessage()
        {

        }
        
        public InstrumentDownloadRequestMessage(InstrumentMeta meta, string username, string password)
        {
            this.Meta = meta;
            // The new Credentials sets its own ValidUntil, so the request expires one minute after
            // it is built.
            this.Credentials = new Credentials()
            {
                UserName = username,
                Password = password
            };
        }

        [MessageHeader(MustUnderstand = true)]
        public InstrumentMeta Meta { get; set; }
        
        [MessageHeader(MustUnderstand = true)]
        public Credentials Credentials { get; set; }
    }
}
