/*
 * Three serializable hyperlink elements, one per data contract namespace, each built on its own
 * actions element base. All three have the same members: a background brush, a link address,
 * display text and a target, each read and written by the data contract serializer through its
 * DataMember attribute. Each class fixes Kind to the Hyperlink value of its own element-kind enum.
 * GetBackground exposes the brush through IBrush, so callers can use the shared interfaces without
 * knowing which version they hold.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class HyperlinkElement201511 : ActionsElement201511, IHyperlinkElement, IHasGetBackground, IHasTarget
    {
        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Getter only, with no DataMember here, so Kind is a constant of the class rather than
        /// stored data.
        /// </summary>
        public override ElementKind201511 Kind
        {
            get { return ElementKind201511.Hyperlink; }
        }

        /// <summary>
        /// Returns the stored Brush2 as IBrush with no conversion, and null when no background was
        /// set or read in.
        /// </summary>
        public IBrush GetBackground()
        {
            return Background;
        }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public class HyperlinkElement201603 : ActionsElement201603, IHyperlinkElement, IHasGetBackground, IHasTarget
    {
        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Target { get; set; }

        public override ElementKind201603 Kind
        {
            get { return ElementKind201603.Hyperlink; }
        }

        public IBrush GetBackground()
        {
            return Background;
        }
    }
    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class HyperlinkElement201606 : ActionsElement201606, IHyperlinkElement, IHasGetBackground, IHasTarget
    {
        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public string Uri { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Target { get; set; }

        public override ElementKind201606 Kind
        {
            get { return ElementKind201606.Hyperlink; }
        }

        public IBrush GetBackground()
        {
            return Background;
        }
    }
}
