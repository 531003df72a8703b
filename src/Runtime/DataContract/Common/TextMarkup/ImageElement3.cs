/*
 * A serializable image run whose source, width, height, opacity, stretch mode, link address and
 * click handler are data members. Kind always reports Image of ElementKind2.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
    public class ImageElement3 : RunElement3, IImageElement, IHasOnClick3, IHasGetOnClick, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }


        public override ElementKind2 Kind
        {
            get { return ElementKind2.Image; }
        }

        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public ActionsEventHandler3 OnClick { get; set; }

        /// <summary>
        /// Returns the stored ActionsEventHandler3 as IHasGetActions, so callers reach the click
        /// actions without knowing the handler version. The result is null when no handler was set
        /// or read in.
        /// </summary>
        public IHasGetActions GetOnClick()
        {
            return OnClick;
        }
    }
}
