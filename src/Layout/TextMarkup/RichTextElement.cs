/*
 * Shared base for rich text elements: it holds margins, kind, parent and tab count, leaves
 * styling, Simplify and Maximize to subclasses, and starts MaxTabCount at zero.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	public abstract partial class RichTextElement : ITextView, IRichTextElement
	{
		public void ResizeToCanvas()
		{
		}

		[XmlIgnore]
		public Padding Margins { get; set; }

		protected RichTextElement(){ MaxTabCount = 0;}

        public abstract void ApplyStyle(Style style);

        /// <summary>
        /// Internal and untagged, so the XML serializer ignores it.
        /// </summary>
        internal virtual IControl Parent { get; set; }

        [XmlIgnore]
        public ElementKind Kind { get; protected set; }

        public virtual int MaxTabCount { get; set; }

		public abstract bool Simplify();
		public abstract void Maximize();

	}
}
