/*
 * A text element that holds a literal string, serialized as the Text attribute of its XML element
 * and reported as the Constant structure.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Types;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	internal class ConstantTextElement : TextElement, IConstantTextElement
	{
		#region IConstantTextElement Members

		public override TextElementStructure Structure { get { return TextElementStructure.Constant; } }

		private string _text;
		public string Text { get { return _text; } internal set { _text = value; } }

		#endregion


		#region XmlAttributes override
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// GetAttribute returns null when the Text attribute is absent, so Text is then null.
			this._text = reader.GetAttribute(xmlText);
		}


		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			writer.WriteAttributeString(xmlText, this.Text);
		}
		#endregion

		private const string xmlText = "Text";
	}
}
