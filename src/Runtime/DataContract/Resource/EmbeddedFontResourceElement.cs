using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One font embedded in the resource file: its name, file name and bytes.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/03")]
    public class EmbeddedFontResourceElement
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public ResourceResult Result { get; set; }
    }
}
