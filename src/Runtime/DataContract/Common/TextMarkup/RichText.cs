using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    #region RichText
    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2013/03")]
    public class RichText : IRichText
    {
        /// <summary>
        /// Gets or sets information about tabs and the max tab count
        /// in all the paragraphs.
        /// </summary>
        [DataMember]
        public int MaxTabCount { get; set; }

        /// <summary>
        /// Gets or sets paragraphs.
        /// </summary>
        [DataMember]
        public List<Paragraph> Paragraphs { get; set; }

        /// <summary>
        /// Gets a collection of the current paragraph.
        /// </summary>
        /// <returns>The paragraph collection.</returns>
        public IEnumerable<IParagraph> GetParagraphs()
        {
            // Returns the stored list itself, not a copy. The result is null when no paragraphs
            // were deserialized.
            return Paragraphs;
        }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return Paragraphs;
        }
    }
    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2013/09")]
    public class RichText2 : IRichText
    {
        /// <summary>
        /// Gets or sets information about tabs and the max tab count
        /// in all the paragraphs.
        /// </summary>
        [DataMember]
        public int MaxTabCount { get; set; }

        /// <summary>
        /// Gets or sets paragraphs.
        /// </summary>
        [DataMember]
        public List<Paragraph2> Paragraphs { get; set; }

        /// <summary>
        /// Gets a collection of the current paragraph.
        /// </summary>
        /// <returns>The paragraph collection.</returns>
        public IEnumerable<IParagraph> GetParagraphs()
        {
            return Paragraphs;
        }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return Paragraphs;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }
    }

    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2013/12")]
    public class RichText3 : IRichText
    {
        /// <summary>
        /// Gets or sets information about tabs and the max tab count
        /// in all the paragraphs.
        /// </summary>
        [DataMember]
        public int MaxTabCount { get; set; }

        /// <summary>
        /// Gets or sets paragraphs.
        /// </summary>
        [DataMember]
        public List<Paragraph3> Paragraphs { get; set; }

        /// <summary>
        /// Gets a collection of the current paragraph.
        /// </summary>
        /// <returns>The paragraph collection.</returns>
        public IEnumerable<IParagraph> GetParagraphs()
        {
            return Paragraphs;
        }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return Paragraphs;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }
    }

    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/03")]
    public class RichText4 : IRichText, IHasIsSimpleText
    {
        /// <summary>
        /// Gets or sets information about tabs and the max tab count
        /// in all the paragraphs.
        /// </summary>
        [DataMember]
        public int MaxTabCount { get; set; }

        /// <summary>
        /// Gets or sets paragraphs.
        /// </summary>
        [DataMember]
        public List<Paragraph4> Paragraphs { get; set; }

        /// <summary>
        /// Gets a collection of the current paragraph.
        /// </summary>
        /// <returns>The paragraph collection.</returns>
        public IEnumerable<IParagraph> GetParagraphs()
        {
            return Paragraphs;
        }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return Paragraphs;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }
    }

    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/06")]
    public class RichText5 : IRichText, IHasIsSimpleText
    {
        /// <summary>
        /// Gets or sets the text elements.
        /// </summary>
        [DataMember]
        public List<RichTextElement> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            // Returns the stored list itself and may be null. This schema has no Paragraphs
            // property, so it exposes only text elements.
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }
    }

    /// <summary>
    /// Contains a text fragment with layout information.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/09")]
    public class RichText6 : IRichText, IHasIsSimpleText
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement2> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }
    }

    /// <summary>
    /// Each release keeps its own data contract namespace, so payloads written under one schema
    /// only bind to the class carrying the same namespace. Changing the namespace string stops
    /// previously serialized data of this version from deserializing into this class.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/12")]
    public class RichText7 : IRichText, IHasIsSimpleText, IHasSimpleText, IHasMaximize
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement3> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }

        /// <summary>
        /// Compact form of the whole text. When it is set, Maximize turns it into a paragraph and
        /// discards TextElements.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }
        /// <summary>
        /// Expands the compact form into the full structure. A non-empty SimpleText replaces
        /// whatever TextElements held with a single Paragraph7 carrying that text, so any existing
        /// elements are discarded. Each element is then maximized in turn, which lets the new
        /// paragraph build its own runs.
        /// </summary>
        public void Maximize()
        {
            // SimpleText is not cleared afterwards, so calling Maximize again rebuilds the list
            // from SimpleText and drops any edits made to the expanded elements in between.
            if (!string.IsNullOrEmpty(this.SimpleText))
            {
                this.TextElements = new List<RichTextElement3>();
                var paraph = new Paragraph7() { SimpleText = this.SimpleText };
                this.TextElements.Add(paraph);
            }
            // TextElements can still be null here when SimpleText is null or empty and nothing was
            // deserialized into the list. In that case the method does nothing.
            if (this.TextElements != null)
            {
                // Elements are maximized after the list is rebuilt, so the paragraph created above
                // is expanded in the same call.
                foreach (var current in this.TextElements)
                    current.Maximize();
            }
        }
    }

    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/06")]
    public class RichText8 : IRichText, IHasIsSimpleText, IHasSimpleText, IHasMaximize
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement8> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }

        /// <summary>
        /// Compact form of the whole text. When it is set, Maximize turns it into a paragraph and
        /// discards TextElements.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }
        /// <summary>
        /// Follows the same rules as the other Maximize methods. A non-empty SimpleText replaces
        /// TextElements with one Paragraph8 holding that text, and every element is then maximized.
        /// Repeated calls rebuild the list again because SimpleText is kept.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(this.SimpleText))
            {
                this.TextElements = new List<RichTextElement8>();
                var paraph = new Paragraph8() { SimpleText = this.SimpleText };
                this.TextElements.Add(paraph);
            }
            // A null list with empty SimpleText is left as null.
            if (this.TextElements != null)
            {
                foreach (var current in this.TextElements)
                    current.Maximize();
            }
        }
    }

    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/11")]
    public class RichText201511 : IRichText, IHasIsSimpleText, IHasSimpleText, IHasMaximize
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement201511> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }

        /// <summary>
        /// Compact form of the whole text. When it is set, Maximize turns it into a paragraph and
        /// discards TextElements.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }
        /// <summary>
        /// A non-empty SimpleText wins over existing TextElements. The list is replaced by one
        /// Paragraph201511, and then every element is maximized.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(this.SimpleText))
            {
                this.TextElements = new List<RichTextElement201511>();
                var paraph = new Paragraph201511() { SimpleText = this.SimpleText };
                this.TextElements.Add(paraph);
            }
            // This branch is skipped when no elements were deserialized and SimpleText is empty.
            if (this.TextElements != null)
            {
                foreach (var current in this.TextElements)
                    current.Maximize();
            }
        }
    }

    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/03")]
    public class RichText201603 : IRichText, IHasIsSimpleText, IHasSimpleText, IHasMaximize
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement201603> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }

        /// <summary>
        /// Compact form of the whole text. When it is set, Maximize turns it into a paragraph and
        /// discards TextElements.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }
        /// <summary>
        /// A non-empty SimpleText replaces TextElements with one Paragraph201603, and every element
        /// is then maximized. SimpleText stays set, so a second call rebuilds the list again.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(this.SimpleText))
            {
                this.TextElements = new List<RichTextElement201603>();
                var paraph = new Paragraph201603() { SimpleText = this.SimpleText };
                this.TextElements.Add(paraph);
            }
            // The list stays null when it was never set and SimpleText is empty.
            if (this.TextElements != null)
            {
                foreach (var current in this.TextElements)
                    current.Maximize();
            }
        }
    }
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/06")]
    public class RichText201606 : IRichText, IHasIsSimpleText, IHasSimpleText, IHasMaximize
    {
        /// <summary>
        /// The text elements
        /// </summary>
        [DataMember]
        public List<RichTextElement201606> TextElements { get; set; }

        /// <summary>
        /// Gets a collection of the current text elements.
        /// </summary>
        /// <returns>The text elements collection.</returns>
        public IEnumerable<IRichTextElement> GetTextElements()
        {
            return TextElements;
        }

        /// <summary>
        /// When true indicates this element is purly text.
        /// </summary>
        [DataMember]
        public bool IsSimpleText { get; set; }

        /// <summary>
        /// Gets max tab count
        /// </summary>
        public int MaxTabCount { get { return 0; } }

        /// <summary>
        /// Compact form of the whole text. When it is set, Maximize turns it into a paragraph and
        /// discards TextElements.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }
        /// <summary>
        /// A non-empty SimpleText replaces TextElements with one Paragraph201606, and every element
        /// is then maximized. SimpleText stays set, so a second call rebuilds the list again.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(this.SimpleText))
            {
                this.TextElements = new List<RichTextElement201606>();
                var paraph = new Paragraph201606() { SimpleText = this.SimpleText };
                this.TextElements.Add(paraph);
            }
            // The list stays null when it was never set and SimpleText is empty.
            if (this.TextElements != null)
            {
                foreach (var current in this.TextElements)
                    current.Maximize();
            }
        }
    }
    #endregion

    #region RichTextElement

    #region RichTextElement
    /// <summary>
    /// Provides a representation of content of a rich text.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/06")]
    [KnownType(typeof(Table))]
    [KnownType(typeof(Paragraph5))]
    public abstract class RichTextElement : IRichTextElement
    {
    }
    #endregion

    #region RichTextElement2
    /// <summary>
    /// Provides a representation of content of a rich text.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/09")]
    [KnownType(typeof(Table2))]
    [KnownType(typeof(Paragraph6))]
    public abstract class RichTextElement2 : IRichTextElement
    {
    }
    #endregion

    #region RichTextElement3
    /// <summary>
    /// KnownType lists the concrete subclasses that DataContractSerializer may create when it reads
    /// a list typed as this abstract base. A subclass missing from this list fails to deserialize.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/12")]
    [KnownType(typeof(Table3))]
    [KnownType(typeof(Paragraph7))]
    public abstract class RichTextElement3 : IRichTextElement, IHasMaximize
    {
        /// <summary>
        /// Every concrete element must expand its own compact SimpleText form, because
        /// RichText7.Maximize calls this on each element.
        /// </summary>
        public abstract void Maximize();
    }
    #endregion

    /// <summary>
    /// Only Table8 and Paragraph8 can be deserialized through this base type.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/06")]
    [KnownType(typeof(Table8))]
    [KnownType(typeof(Paragraph8))]
    public abstract class RichTextElement8 : IRichTextElement, IHasMaximize
    {
        /// <summary>
        /// RichText8.Maximize calls this on every element in its list.
        /// </summary>
        public abstract void Maximize();
    }

    /// <summary>
    /// Only the two listed subclasses can be deserialized through this base type.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/11")]
    [KnownType(typeof(Table201511))]
    [KnownType(typeof(Paragraph201511))]
    public abstract class RichTextElement201511 : IRichTextElement, IHasMaximize
    {
        /// <summary>
        /// RichText201511.Maximize calls this on every element in its list.
        /// </summary>
        public abstract void Maximize();
    }

    /// <summary>
    /// Only the two listed subclasses can be deserialized through this base type.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/03")]
    [KnownType(typeof(Table201603))]
    [KnownType(typeof(Paragraph201603))]
    public abstract class RichTextElement201603 : IRichTextElement, IHasMaximize
    {
        /// <summary>
        /// RichText201603.Maximize calls this on every element in its list.
        /// </summary>
        public abstract void Maximize();
    }
    /// <summary>
    /// Only the two listed subclasses can be deserialized through this base type.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/06")]
    [KnownType(typeof(Table201606))]
    [KnownType(typeof(Paragraph201606))]
    public abstract class RichTextElement201606 : IRichTextElement, IHasMaximize
    {
        /// <summary>
        /// RichText201606.Maximize calls this on every element in its list.
        /// </summary>
        public abstract void Maximize();
    }
    #endregion

    #region IRun
    /// <summary>
    /// Represents a span of a rich text.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2013/03")]
    public class Run : IRun
    {
        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the child elements.
        /// </summary>
        [DataMember]
        public List<RunElement> Elements { get; set; }

        /// <summary>
        /// Returns collection of child elements.
        /// </summary>
        /// <returns>The child elements.</returns>
        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        /// <summary>
        /// Returns font information.
        /// </summary>
        /// <returns>Font information.</returns>
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }

    /// <summary>
    /// Same shape as Run, but its Elements use the version-2 element classes, which include
    /// hyperlinks.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2013/09")]
    public class Run2 : IRun
    {
        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the child elements.
        /// </summary>
        [DataMember]
        public List<RunElement2> Elements { get; set; }

        /// <summary>
        /// Returns collection of child elements.
        /// </summary>
        /// <returns>The child elements.</returns>
        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        /// <summary>
        /// Returns font information.
        /// </summary>
        /// <returns>Font information.</returns>
        public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }
    #endregion

    /// <summary>
    /// Flattens the first four paragraph-based schemas into plain text, with inline markers for
    /// images, tabs and, from RichText2 onwards, hyperlinks.
    /// </summary>
    public static class DataContractTextMarkupExtension
    {
        /// <summary>
        /// Get the plain text composing RTF documents
        /// </summary>
        /// <param name="richText">The <see cref="RichText"/> object.</param>
        /// <returns>The plain text.</returns>
        public static string GetPlainText(this RichText richText)
        {
            string fullText = string.Empty;
            // Paragraphs, Runs and Elements are iterated directly, so a null list at any level
            // throws a NullReferenceException.
            foreach (Paragraph paragraph in richText.Paragraphs)
            {
                foreach (var run in paragraph.Runs)
                {
                    foreach (var element in run.Elements)
                    {
                        // Element kinds other than image, text and tab add nothing to the output.
                        // This first schema has no hyperlink case.
                        switch (element.Kind)
                        {
                            case ElementKind.Image:
                                {
                                    var ie = (ImageElement)element;
                                    // An image with Source "a.png" is written as [image
                                    // source='a.png'].
                                    fullText += string.Format("[image source='{0}']", ie.Source);
                                    break;
                                }

                            case ElementKind.Text:
                                {
                                    var ie = (TextElement)element;
                                    fullText += ie.Text;
                                    break;
                                }

                            case ElementKind.Tab:
                                {
                                    var ie = (TabElement)element;
                                    // Tabs become a marker with their count. For example, a Count
                                    // of 2 is written as [tab count='2'].
                                    fullText += string.Format("[tab count='{0}']", ie.Count);
                                    break;
                                }
                        }
                    }
                }
                // A newline follows every paragraph, including the last, but only when there are
                // two or more paragraphs. For example, paragraphs "A" and "B" give "A\nB\n", while
                // a single paragraph "A" gives "A" with no newline.
                if (richText.Paragraphs.Count > 1)
                    fullText += "\n";
            }
            return fullText;
        }

        /// <summary>
        /// Get the plain text composing RTF documents
        /// </summary>
        /// <param name="richText">The <see cref="RichText2"/> object.</param>
        /// <returns>The plain text.</returns>
        public static string GetPlainText(this RichText2 richText)
        {
            string fullText = string.Empty;
            foreach (Paragraph2 paragraph in richText.Paragraphs)
            {
                foreach (var run in paragraph.Runs)
                {
                    foreach (var element in run.Elements)
                    {
                        // Kinds outside the four handled cases are skipped silently.
                        switch (element.Kind)
                        {
                            case ElementKind2.Image:
                                {
                                    var ie = (ImageElement2)element;
                                    fullText += string.Format("[image source='{0}']", ie.Source);
                                    break;
                                }

                            case ElementKind2.Text:
                                {
                                    var ie = (TextElement2)element;
                                    fullText += ie.Text;
                                    break;
                                }

                            case ElementKind2.Tab:
                                {
                                    var ie = (TabElement2)element;
                                    fullText += string.Format("[tab count='{0}']", ie.Count);
                                    break;
                                }

                            case ElementKind2.Hyperlink:
                                {
                                    var ie = (HyperlinkElement)element;
                                    // A link keeps its display text between the markers. For
                                    // example, Uri "x" and Text "Go" give [link uri='x']Go[/link].
                                    fullText += string.Format("[link uri='{0}']{1}[/link]", ie.Uri, ie.Text);
                                    break;
                                }
                        }
                    }
                }
                // Paragraphs are separated only when there are several of them. For example, two
                // paragraphs "A" and "B" give "A\nB\n", and a single paragraph gets no trailing
                // newline.
                if (richText.Paragraphs.Count > 1)
                    fullText += "\n";
            }
            return fullText;
        }

        /// <summary>
        /// Get the plain text composing RTF documents
        /// </summary>
        /// <param name="richText">The <see cref="RichText3"/> object.</param>
        /// <returns>The plain text.</returns>
        public static string GetPlainText(this RichText3 richText)
        {
            string fullText = string.Empty;
            foreach (Paragraph3 paragraph in richText.Paragraphs)
            {
                foreach (var run in paragraph.Runs)
                {
                    foreach (var element in run.Elements)
                    {
                        // This schema reuses ElementKind2 but casts to the version-3 element
                        // classes, so the element with a given Kind must be of the matching
                        // version-3 type or the cast throws.
                        switch (element.Kind)
                        {
                            case ElementKind2.Image:
                                {
                                    var ie = (ImageElement3)element;
                                    fullText += string.Format("[image source='{0}']", ie.Source);
                                    break;
                                }

                            case ElementKind2.Text:
                                {
                                    var ie = (TextElement3)element;
                                    fullText += ie.Text;
                                    break;
                                }

                            case ElementKind2.Tab:
                                {
                                    var ie = (TabElement3)element;
                                    fullText += string.Format("[tab count='{0}']", ie.Count);
                                    break;
                                }

                            case ElementKind2.Hyperlink:
                                {
                                    var ie = (HyperlinkElement3)element;
                                    fullText += string.Format("[link uri='{0}']{1}[/link]", ie.Uri, ie.Text);
                                    break;
                                }
                        }
                    }
                }
                // The trailing newline after each paragraph is added only for documents with more
                // than one paragraph.
                if (richText.Paragraphs.Count > 1)
                    fullText += "\n";
            }
            return fullText;
        }

        /// <summary>
        /// Get the plain text composing RTF documents
        /// </summary>
        /// <param name="richText">The <see cref="RichText4"/> object.</param>
        /// <returns>The plain text.</returns>
        public static string GetPlainText(this RichText4 richText)
        {
            string fullText = string.Empty;
            foreach (Paragraph4 paragraph in richText.Paragraphs)
            {
                foreach (var run in paragraph.Runs)
                {
                    foreach (var element in run.Elements)
                    {
                        // Kinds not listed here contribute no text.
                        switch (element.Kind)
                        {
                            case ElementKind4.Image:
                                {
                                    var ie = (ImageElement4)element;
                                    fullText += string.Format("[image source='{0}']", ie.Source);
                                    break;
                                }

                            case ElementKind4.Text:
                                {
                                    var ie = (TextElement4)element;
                                    fullText += ie.Text;
                                    break;
                                }

                            case ElementKind4.Tab:
                                {
                                    var ie = (TabElement4)element;
                                    fullText += string.Format("[tab count='{0}']", ie.Count);
                                    break;
                                }

                            case ElementKind4.Hyperlink:
                                {
                                    var ie = (HyperlinkElement4)element;
                                    fullText += string.Format("[link uri='{0}']{1}[/link]", ie.Uri, ie.Text);
                                    break;
                                }
                        }
                    }
                }
                // The trailing newline after each paragraph is added only for documents with more
                // than one paragraph.
                if (richText.Paragraphs.Count > 1)
                    fullText += "\n";
            }
            return fullText;
        }
    }
}
