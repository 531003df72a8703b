/*
 * A serializable hyperlink element on the ActionsElement base. Its background, address, text and
 * target are data members, Kind is fixed to Hyperlink of ElementKind5, and GetBackground returns
 * the brush as IBrush, or null when unset.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public class HyperlinkElement7 : ActionsElement, IHyperlinkElement, IHasGetBackground, IHasTarget
    {
        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Target { get; set; }

        public override ElementKind5 Kind
        {
            get { return ElementKind5.Hyperlink; }
        }

        public IBrush GetBackground()
        {
            return Background;
        }
    }
}
