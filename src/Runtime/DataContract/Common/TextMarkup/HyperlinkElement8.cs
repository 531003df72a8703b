/*
 * A serializable hyperlink element on the ActionsElement8 base. Its background, address, text and
 * target are data members, Kind always reports Hyperlink of ElementKind8, and GetBackground
 * returns the stored brush as IBrush, or null when unset.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public class HyperlinkElement8 : ActionsElement8, IHyperlinkElement, IHasGetBackground, IHasTarget
    {
        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Target { get; set; }

        public override ElementKind8 Kind
        {
            get { return ElementKind8.Hyperlink; }
        }

        public IBrush GetBackground()
        {
            return Background;
        }
    }
}
