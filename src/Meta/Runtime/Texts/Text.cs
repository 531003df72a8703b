namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System;
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
	using PritaNor.Blaise.Meta.Runtime.Types;
	using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;

    /// <summary>
    /// Base class for texts.
    /// </summary>
    internal abstract class Text : MetaEntityScopeItem, Shared.Collections.IIdentifiableObject, IText
    {
		private string _language;
        private const string xmlText = "Text";
        private const string xmlLanguage = "Language";
        private const string xmlTextType = "TextType";

		internal Text()
		{
			// An empty language rather than null, because Language is the collection key.
			_language = string.Empty;
		}

        public abstract TextType TextType { get; }

		public string Language
		{
            get { return _language; }
            internal set { _language = value; }
		}

        protected override string XmlStartElementName
        {
            get { return xmlText; }
        }

        internal static Text Create(TextType textType)
        {
            switch (textType)
            {
                case Texts.TextType.Simple:
                    return new SimpleText();
                case Texts.TextType.Composed:
                    return new ComposedText();
                default:
                    // Unknown text types give null, which collection readers take as no further
                    // item.
                    return null;
            }
        }

        internal static Text GetTextAhead(XmlReader reader)
        {
            if (reader.IsStartElement(xmlText))
            {
                // Enum.Parse throws when the TextType attribute is missing or does not name a
                // member.
                return Create((TextType)Enum.Parse(typeof(TextType), reader.GetAttribute(xmlTextType)));
            }
            else
            {
                return null;
            }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlLanguage, Language);
            // TextType is written so that GetTextAhead can pick the subclass before the element's
            // contents are read.
            writer.WriteAttributeString(xmlTextType, Enum.GetName(typeof(TextType), this.TextType));
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // TextType is not read back here; it is consumed in GetTextAhead when the instance is
            // created.
            Language = reader.GetAttribute(xmlLanguage);
        }

        /// <summary>
        /// Implementation of the interface <see cref="IIdentifiableObject"/>
        /// </summary>
        public string Key
        {
            get { return Language; }
        }

        /// <summary>
        /// Implementation of the interface <see cref="IIdentifiableObject"/>
        /// </summary>
        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For most text elements their value contribute to the statistical content of Blaise. Hence the values are
        /// part of the checksum. However, some text elements contribute only to the layout, and hence fall outside the
        /// scope of the checksum.
        /// </summary>
        protected internal virtual void UpdateChecksum(Checksum checksum)
        {
        }
    }
}
