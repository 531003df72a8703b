/*
 * Holds one language's constant text as a Text attribute, written after the Language and TextType
 * attributes from the base class, so it needs no child elements in XML.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
	using PritaNor.Blaise.Meta.Runtime.Types;

	/// <summary>
	/// Represents a simple text, without variables
	/// </summary>
	internal class SimpleText : Text, ISimpleText
	{
		private string _text;
        private const string xmlText = "Text";

		/// <summary>
		/// Constructor for de-serialization
		/// </summary>
		public SimpleText()
		{
		}

        public override TextType TextType
        {
            get { return Texts.TextType.Simple; }
        }

		public string Text
		{
            get { return _text; }
            internal set { _text = value; }
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

			_text = reader.GetAttribute(xmlText);
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			writer.WriteAttributeString(xmlText, Text);
		}

        /// <summary>
        /// Concatenating a null text gives '' as the result.
        /// </summary>
        public override string ToString()
        {
            return "'" + _text + "'";
        }
    }
}
