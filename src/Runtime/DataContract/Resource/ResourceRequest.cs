using System;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// Asks the style, font definitions and texts of an instrument at once.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class ResourceRequest
    {
        [DataMember]
        public Guid InstrumentId { get; set; }

        [DataMember]
        public string LanguageId { get; set; }

        [DataMember]
        public string ResourceSetName { get; set; }

        [DataMember]
        public string StyleName { get; set; }

        [DataMember]
        public bool GetFontDefinitions { get; set; }

        [DataMember]
        public string[] TextIds { get; set; }
    }
}
