using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.ResourceResult;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One font definition of the resource database, with the style applied.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2013/03")]
    public class FontDefinitionResourceElement
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Layout.Types.CurrentableFontDefinition Content { get; set; }

        [DataMember]
        public ResourceResult Result { get; set; }
    }
}
