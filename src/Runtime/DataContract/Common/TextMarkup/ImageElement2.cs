/*
 * A serializable image run on RunElement2 that holds its source, width and height as unparsed
 * strings.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/09")]
    public class ImageElement2 : RunElement2, IImageElement
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }


        [DataMember]
        public override ElementKind2 Kind
        {
            get { return ElementKind2.Image; }
            // The serializer needs a setter on a DataMember property, and this one drops the
            // incoming value, so Kind stays Image.
            set { }
        }
    }
}
