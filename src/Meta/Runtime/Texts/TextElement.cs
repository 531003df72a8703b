namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System;
	using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;

    /// <summary>
    /// Base-class for text elements
    /// </summary>
	internal abstract class TextElement : MetaEntityScopeItem, ITextElement
	{
        private const string xmlTextElement = "TextElement";
        private const string xmlStructure = "Structure";

        /// <summary>
        /// The type structure of the text element
        /// </summary>
        public abstract TextElementStructure Structure { get; }

        protected override string XmlStartElementName
        {
            get { return xmlTextElement; }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // The Structure attribute is the discriminator that TextElementAhead reads back to
            // choose the subclass.
            writer.WriteAttributeString(xmlStructure, Enum.GetName(typeof(TextElementStructure), Structure));
        }

        internal static TextElement Create(TextElementStructure structure)
        {
            switch (structure)
            {
                case TextElementStructure.Constant:
                    return new ConstantTextElement();
                case TextElementStructure.Variable:
                    return new VariableTextElement();
                default:
                    // An unknown structure gives null, which ends the element list when it is
                    // read.
                    return null;
            }
        }

        internal static TextElement TextElementAhead(XmlReader reader)
        {
            if (reader.IsStartElement(xmlTextElement))
            {
                return Create((TextElementStructure)Enum.Parse(typeof(TextElementStructure), reader.GetAttribute(xmlStructure)));
            }
            else
            {
                return null;
            }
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
