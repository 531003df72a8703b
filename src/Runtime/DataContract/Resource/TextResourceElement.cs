using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One text read from the resource database, or the error met reading it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class TextResourceElement
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Content { get; set; }

        [DataMember]
        public ResourceResult Result { get; set; }
    }
}
