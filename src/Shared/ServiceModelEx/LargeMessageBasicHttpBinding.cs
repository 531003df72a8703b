using System;
using System.ServiceModel;
using System.Xml;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Basic http binding whose message size and reader quotas are all lifted to Int32.MaxValue,
    /// so that large survey payloads (pages, data, resources) are not rejected.
    /// </summary>
    public class LargeMessageBasicHttpBinding : BasicHttpBinding
    {
        public LargeMessageBasicHttpBinding(BasicHttpSecurityMode securityMode)
            : base(securityMode)
        {
            MaxReceivedMessageSize = Int32.MaxValue;
            MaxBufferSize = Int32.MaxValue;
            ReaderQuotas = new XmlDictionaryReaderQuotas
            {
                MaxArrayLength = Int32.MaxValue,
                MaxBytesPerRead = Int32.MaxValue,
                MaxDepth = Int32.MaxValue,
                MaxNameTableCharCount = Int32.MaxValue,
                MaxStringContentLength = Int32.MaxValue
            };
        }
    }
}
