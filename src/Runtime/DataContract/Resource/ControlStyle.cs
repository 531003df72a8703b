using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// A named control style and the styled properties it sets.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/06")]
    public class ControlStyle
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PropertyStyle[] PropertyStyles { get; set; }
    }
}
