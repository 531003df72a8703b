/*
 * Holds a named rich text for XML serialization, starting from an empty RichText so the RichText
 * getter returns a value unless null is assigned to it. The RichText element is written only when
 * its text is non-empty and already parsed. SetDefinedText derives the text from a text
 * definition.
 */
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.TextMarkup;

namespace PritaNor.Blaise.Layout.Controls
{
    public class RichTextItem
    {
        RichText _richText;

        public RichTextItem()
        {
            this._richText = new RichText();
        }
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlElement()]
        public RichText RichText
        {
            get { return this._richText; }
            set { this._richText = value; }
        }

        public virtual bool ShouldSerializeRichText()
        {
            return (RichText != null
                && !string.IsNullOrEmpty(RichText.Text)
                && RichText.IsParsed);
        }

        internal void SetDefinedText(BaseTextDefinition textDefinition)
        {
            this.RichText.Text = string.Empty;
            // The text is cleared first, so a null definition, one with zero or several elements,
            // or a single element that is not constant text all leave it empty.
            if (textDefinition != null && textDefinition.Elements.Count == 1)
            {
                ConstantTextDefinition ctd = textDefinition.Elements[0] as ConstantTextDefinition;
                if (ctd != null)
                {
                    this.RichText.Text = ctd.Text;
                }
            }
        }
    }
}
