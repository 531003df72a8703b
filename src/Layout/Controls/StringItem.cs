using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A StringItem element is a basic translatable layout element and exists in a StringTable.<br/>
    /// It contains one basic String property, the text to be translated<br/>
    /// possibly followed by some alternative strings(texts_roles used by systemtexts)<br/>
    /// a systemtext key is to be a name prefixed with 'IDS_'<br/><br/>
    /// get systemtexts e.g like this<br/>
    /// text key="IDS_button_help"/><br/> 
    /// alternative tooltip<br/>
    /// keyto text key="IDS_button_help.ToolTip" default=""? /text><br/>
    /// text key="IDS_button_help.SpecialAnswerA" default=""? /text><br/>
    /// text key="IDS_button_help.SpecialAnswerB" default=""? /text>
    /// </summary>
    public class StringItem
    {
        private string _text;

        public StringItem()
        {
            // Text starts as null rather than empty, so an item that is never set is not written;
            // ShouldSerializeText skips null and empty.
            _text = null;
        }

        [XmlAttribute]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// gets the text of the stringitem or it's textelements<br/>
        /// sets the text in an textelements element
        /// </summary>
        [XmlElement()]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public virtual bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(Text);

        }

        /// <summary>
        /// Sets the text array.<br/>
        /// assumes the processing of a render resource instance and wants to read value from text element
        /// </summary>
        internal void SetDefinedText(BaseTextDefinition textDefinition)
        {
            // Text is reset to empty first, so a null or non-constant definition clears an earlier
            // text rather than keeping it.
            this._text = string.Empty;
            if (textDefinition != null)
            {
                // Only a definition made of a single constant element is read. A composite or
                // conditional text leaves the text empty.
                if (textDefinition.Elements.Count == 1)
                { 
                    ConstantTextDefinition ctd = textDefinition.Elements[0] as ConstantTextDefinition;
                    if (ctd != null)
                    {
                        this._text = ctd.Text;
                    }
                }
            }
        }

    }
}
