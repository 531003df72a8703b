using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo
{
    /// <summary>
    /// The colour of a FontInfo. Channels are bytes, as in the layout colour.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class Color : IColor
    {
        [DataMember]
        public byte A { get; set; }

        [DataMember]
        public byte B { get; set; }

        [DataMember]
        public byte G { get; set; }

        [DataMember]
        public byte R { get; set; }
    }
}
