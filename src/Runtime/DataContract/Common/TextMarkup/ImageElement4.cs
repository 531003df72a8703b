/*
 * A serializable image run on RunElement4 whose source, width, height, opacity, stretch mode, link
 * address and click handler are data members. Kind always reports Image of ElementKind4.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
    public class ImageElement4 : RunElement4, IImageElement, IHasOnClick4, IHasGetOnClick, IHasUri, IHasOpacity, IHasStretch
    {
        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Width { get; set; }

        [DataMember]
        public string Height { get; set; }

        public override ElementKind4 Kind
        {
            get { return ElementKind4.Image; }
        }

        [DataMember]
        public double Opacity { get; set; }

        [DataMember]
        public Stretch Stretch { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public ActionsEventHandler4 OnClick { get; set; }

        /// <summary>
        /// Returns the stored ActionsEventHandler4 as IHasGetActions, so callers reach the click
        /// actions without knowing the handler version, and null when none was set.
        /// </summary>
        public IHasGetActions GetOnClick()
        {
            return OnClick;
        }
    }
}
