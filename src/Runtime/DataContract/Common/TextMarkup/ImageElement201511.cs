/*
 * Three serializable image elements, one per data contract namespace, each on its own actions
 * element base. All carry the same data members: a source, a width and a height kept as strings
 * with no parsing here, plus an opacity, a stretch mode and a link address separate from the
 * source. Kind is fixed to the Image value of each class's own element-kind enum. The IHasUri,
 * IHasOpacity and IHasStretch interfaces let callers read these members whatever the version.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class ImageElement201511 : ActionsElement201511, IImageElement, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        /// <summary>
        /// Getter only, with no DataMember here, so every instance reports Image whatever data it
        /// was read from.
        /// </summary>
        public override ElementKind201511 Kind
        {
            get { return ElementKind201511.Image; }
        }

        /// <summary>
        /// No default is assigned, so this stays 0 unless it is set or read from serialized data.
        /// </summary>
        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public class ImageElement201603 : ActionsElement201603, IImageElement, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        public override ElementKind201603 Kind
        {
            get { return ElementKind201603.Image; }
        }

        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class ImageElement201606 : ActionsElement201606, IImageElement, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        public override ElementKind201606 Kind
        {
            get { return ElementKind201606.Image; }
        }

        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }
    }
}
