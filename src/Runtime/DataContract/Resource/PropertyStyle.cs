using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

namespace PritaNor.Blaise.Runtime.DataContract.Resource
{
    /// <summary>
    /// One styled property of a control, such as "BorderColor", and its value.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/resource/2016/06")]
    public class PropertyStyle
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public PropertyValue201606 Value { get; set; }
    }
}
