/*
 * A serializable image element on the ActionsElement base. Its source, width and height are kept
 * as strings, and its opacity, stretch mode and link address are data members too. Kind always
 * reports Image of ElementKind5.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public class ImageElement7 : ActionsElement, IImageElement, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        public override ElementKind5 Kind
        {
            get { return ElementKind5.Image; }
        }

        /// <summary>
        /// Stays 0 unless it is assigned or read from serialized data.
        /// </summary>
        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }
    }
}
