/*
 * A serializable image element on the ActionsElement8 base. Its source, width and height are kept
 * as strings, and its opacity, stretch mode and link address are data members too. Kind always
 * reports Image of ElementKind8.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public class ImageElement8 : ActionsElement8, IImageElement, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        public override ElementKind8 Kind
        {
            get { return ElementKind8.Image; }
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
