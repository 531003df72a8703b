/*
 * A serializable image run that holds its source, width and height as unparsed strings.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ImageElement : RunElement, IImageElement
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }


        [DataMember]
        public override ElementKind Kind
        {
            get { return ElementKind.Image; }
            // The serializer needs a setter on a DataMember property, and this one drops the
            // incoming value, so Kind stays Image.
            set { }
        }
    }
}
