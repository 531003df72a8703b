/*
 * Holds one piece of markup text together with its parsed form. The parsed form is either a list
 * of Paragraph and Table elements or, after Simplify, a single SimpleText string. Parse fills the
 * element list from Text through an external parser. XML can fill it directly, or fill the
 * Paragraphs list, which the RichTextElements getter moves into the element list when it is first
 * read. Setting Text discards every parsed form, Simplify and Maximize convert between the element
 * list and SimpleText, and RichTextConverter lets a plain string stand for a RichText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls.Common;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    [TypeConverter(typeof(RichTextConverter))]
    public class RichText : ICloneable, IRichText
    {
        /// <summary>
        /// Items read from a Paragraphs XML element wait here until the RichTextElements getter
        /// moves them into _richTextElements.
        /// </summary>
        private List<Paragraph> _paragraphs;
        private List<RichTextElement> _richTextElements;
        private int _maxTabCount;
        private string _text = string.Empty;

        public RichText()
        {
            _text = string.Empty;
            _richTextElements = null;
        }

        public RichText(string value)
        {
            _text = value;
            _richTextElements = null;
        }

        /// <summary>
        /// A non-empty _paragraphs list replaces whatever _richTextElements held and is then
        /// dropped. For example, two deserialized Paragraphs become a two-item list and _paragraphs
        /// becomes null. The result can still be null, for example right after Text is set.
        /// </summary>
        [XmlIgnore]
        public IList<RichTextElement> RichTextElements 
        { 
            get 
            {
                if ((_paragraphs != null) && (_paragraphs.Count > 0))
                {
                    _richTextElements = new List<RichTextElement>();
                    foreach (Paragraph paragraph in _paragraphs)
                    {
                        _richTextElements.Add(paragraph);
                    }
                    _paragraphs = null;
                }
                return _richTextElements;
            }
        }

        /// <summary>
        /// Read from XML but never written, because ShouldSerializeParagraphsProperty returns
        /// false. Its items reach the element list only through the RichTextElements getter.
        /// </summary>
        [XmlElement(ElementName = "Paragraphs")]
        public List<Paragraph> ParagraphsProperty 
        {
            get 
            {
                return _paragraphs ?? (_paragraphs = new List<Paragraph>());
            }
        }

        public bool ShouldSerializeParagraphsProperty()
        {
            return false;
        }

        /// <summary>
        /// The getter creates the list lazily so the serializer can add Paragraph and Table items
        /// to it. The list is written only when it has items.
        /// </summary>
        [XmlArray(ElementName = "RichTextElements")]
        [XmlArrayItem(typeof(Paragraph))]
        [XmlArrayItem(typeof(Table))]
        public List<RichTextElement> RichTextElementsProperty
        {
            get
            {
                return _richTextElements ?? (_richTextElements = new List<RichTextElement>());
            }
        }

        public bool ShouldSerializeRichTextElementsProperty()
        {
            return (_richTextElements != null) && (_richTextElements.Count > 0);
        }

        [XmlAttribute]
        public int MaxTabCount 
        { 
            get
            {
                return _maxTabCount;
            }
            set
            {
                _maxTabCount = value;
            }
        }

        public bool ShouldSerializeMaxTabCount()
        {
            return MaxTabCount > 0;
        }

        [XmlIgnore]
        public string Text
        {
            get 
            { 
                return _text; 
            }
            // New text invalidates every parsed form, so both lists and SimpleText are cleared.
            // Parse has to run again before the elements are read.
            set
            {
                _text = value;
                _richTextElements = null;
                _paragraphs = null;
                SimpleText = null;
            }
        }

        /// <summary>
        /// The order matters. The Text assignment nulls the element list, RichTextElementsProperty
        /// then creates an empty one, and only after that does RichTextElements return a non-null
        /// list for the Add. A null value or an empty key leaves the object untouched.
        /// </summary>
        public void SetSystemText(SystemText value)
        {
            if ((value == null) || (String.IsNullOrEmpty(value.Key)))
            {
                return;
            }
            Text = value.ToString();
            RichTextElementsProperty.Clear();
            Paragraph paragraph = new Paragraph();
            paragraph.SetSystemText(value);
            RichTextElements.Add(paragraph);
        }

        /// <summary>
        /// True once either parsed form exists: a SimpleText, or a non-empty element list or legacy
        /// paragraph list.
        /// </summary>
        public bool IsParsed 
        {
            get { return (!String.IsNullOrEmpty(SimpleText) || (HasParsedElements)); }
        }

        public bool HasParsedElements
        {
            get { return ((_richTextElements != null && _richTextElements.Count > 0) || (_paragraphs != null && _paragraphs.Count > 0)); }
        }
        
        public bool HasNoText
        {
            get 
            { 
                return string.IsNullOrEmpty(Text) && !IsParsed; 
            }
        }

        public bool IsSimpleText
        {
            get
            {
                if (!String.IsNullOrEmpty(SimpleText))
                {
                    return true;
                }
                
                // Reading RichTextElements first moves any legacy paragraphs, so the direct
                // _richTextElements[0] access that follows sees the same element.
                return HasParsedElements && RichTextElements[0] is Paragraph && (_richTextElements[0] as Paragraph).IsSimpleText;
            }
        }

        [XmlAttribute]
        public string SimpleText { get; set; }

        /// <summary>
        /// Collapses a single, fully simplifiable paragraph into SimpleText, empties the list and
        /// returns true. Several elements, one element that cannot simplify, or an empty or null
        /// list leave the list in place and return false.
        /// </summary>
        public bool Simplify()
        {
            if (RichTextElements != null)
            {
                bool simplified = true;
                foreach (RichTextElement element in RichTextElements)
                {
                    // The &= operator does not short-circuit, so every element's Simplify runs
                    // even after one has returned false.
                    simplified &= element.Simplify();
                }
                if ((RichTextElements.Count == 1) && simplified)
                {
                    SimpleText = (RichTextElements[0] as Paragraph).SimpleText;
                    RichTextElements.Clear();
                    return simplified;
                }
            }
            return false;
        }

        /// <summary>
        /// Undoes Simplify. If SimpleText is set and the list is empty, a Paragraph carrying that
        /// SimpleText is added. Every element in the list, if there is a list, is then maximized.
        /// SimpleText itself is kept.
        /// </summary>
        public void Maximize()
        {
            if (!String.IsNullOrEmpty(SimpleText))
            {
                if (_richTextElements == null)
                {
                    _richTextElements = new List<RichTextElement>();
                }
                if (RichTextElements.Count == 0)
                {
                    Paragraph paragraph = new Paragraph
                        {
                            SimpleText = SimpleText
                        };
                    _richTextElements.Add(paragraph);
                }
            }

            if (_richTextElements != null)
            {
                foreach (RichTextElement element in RichTextElements)
                {
                    element.Maximize();
                }
            }
        }

        /// <summary>
        /// Drops both lists but not SimpleText, so IsParsed stays true for simplified text.
        /// </summary>
        public void ResetIsParsed()
        {
            _richTextElements = null;
            _paragraphs = null;
        }

        /// <summary>
        /// Empty text does nothing and leaves any earlier elements in place. Otherwise the parser's
        /// output replaces the element list and MaxTabCount.
        /// </summary>
        public void Parse(Parser parser, IEnumerable<string> fontNames, HorizontalAlignment alignment)
        {
            if (!string.IsNullOrEmpty(_text))
            {
                parser.Parse(_text, fontNames, alignment, out _richTextElements, out _maxTabCount);
            }
        }

        public void ApplyStyle(Style style)
        {
            if (HasParsedElements)
            {
                foreach (RichTextElement element in RichTextElements)
                {
                    if (element is Paragraph)
                    {
                        (element as Paragraph).ApplyStyle(style);
                    }
                    else if (element is Table)
                    {
                        (element as Table).ApplyStyle(style);
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the raw Text. The clone is unparsed, has no SimpleText and has a MaxTabCount
        /// of zero.
        /// </summary>
        public object Clone()
        {
            return new RichText(Text);
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Write-only. The parent is passed to each element present now, so elements created by a
        /// later parse do not receive it.
        /// </summary>
        public IControl Parent
        {
            set
            {
                if (RichTextElements != null)
                {
                    foreach (RichTextElement element in RichTextElements)
                    {
                        element.Parent = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Conversion goes through Text in both directions. ConvertFrom yields an unparsed RichText,
    /// and ConvertTo drops SimpleText and the elements.
    /// </summary>
    public class RichTextConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                return new RichText((string)value);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return ((RichText)value).Text;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [XmlInclude(typeof(Paragraph))]
    [XmlInclude(typeof(Table))]
    public abstract partial class RichTextElement
    {
        public abstract string GetPlainText();
    }
}
