/*
 * Run element base with a Text attribute, started empty and serialized only when non-empty.
 */
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	public abstract class TextElement : RunElement
	{
		protected TextElement()
		{
			Text = string.Empty;
		}

        [XmlAttribute]
		public String Text { get; set; }

		public bool ShouldSerializeText()
		{
			return !string.IsNullOrEmpty(Text);
		}
	}
}
