/*
 * Text runs that pair a font with an ordered list of run elements, exposed through IRun so callers
 * read every run type the same way. Each class has its own data contract namespace and a matching
 * element base type, so the serializer binds XML to just one of them. From Run7 onward a run also
 * carries SimpleText as a compact form of its content. GetElements never looks at SimpleText, so
 * text stored only there shows up in GetElements only after Maximize has copied it into Elements.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Font is a plain FontInfo here and in Run4 to Run6; the later runs switch to
    /// CurrentableFontDefinition and add SimpleText.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/12")]
    public class Run3 : IRun
    {
        [DataMember]
        public LayoutFormatInfo.FontInfo Font { get; set; }

        /// <summary>
        /// Typed as the contract's own base element list, so the serializer resolves each item's
        /// concrete type from the KnownType entries on RunElement3.
        /// </summary>
        [DataMember]
        public List<RunElement3> Elements { get; set; }

        /// <summary>
        /// Returns the live Elements list through IEnumerable covariance rather than a copy; the
        /// result is null while Elements is unset.
        /// </summary>
        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        /// <summary>
        /// Returns the stored font unchanged, or null when none was set.
        /// </summary>
        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
    public class Run4 : IRun
    {
        [DataMember]
        public LayoutFormatInfo.FontInfo Font { get; set; }

        [DataMember]
        public List<RunElement4> Elements { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2014/06")]
    public class Run5 : IRun
    {
        [DataMember]
        public LayoutFormatInfo.FontInfo Font { get; set; }

        [DataMember]
        public List<RunElement5> Elements { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
    public class Run6 : IRun
    {
        [DataMember]
        public LayoutFormatInfo.FontInfo Font { get; set; }

        [DataMember]
        public List<RunElement6> Elements { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }
    }

    /// <summary>
    /// The first run type with SimpleText; GetFont compiles only because CurrentableFontDefinition
    /// converts to IFontInfo.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
    public class Run7 : IRun, IHasSimpleText, IHasMaximize
    {
        [DataMember]
        public CurrentableFontDefinition Font { get; set; }

        [DataMember]
        public List<RunElement7> Elements { get; set; }

        /// <summary>
        /// Serialized next to Elements; nothing keeps the two in step until Maximize is called.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }

        /// <summary>
        /// Acts only when SimpleText has at least one character. It then replaces Elements with a
        /// new list holding one TextElement7 that carries that text, and drops whatever was there
        /// before. For example, SimpleText "Name" with two existing elements leaves Elements as a
        /// single text element "Name". With SimpleText null or empty, Elements stays as it was,
        /// possibly null. SimpleText itself is kept, so repeated calls rebuild the same one-item
        /// list.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText) )
            {
                Elements = new List<RunElement7>();
                var element = new TextElement7
                {
                    Text = SimpleText
                };
                Elements.Add(element);
            }
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
    public class Run8 : IRun, IHasSimpleText, IHasMaximize
    {
        [DataMember]
        public CurrentableFontDefinition Font { get; set; }

        [DataMember]
        public List<RunElement8> Elements { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }

        /// <summary>
        /// Same expansion as in Run7, but it builds a TextElement8, which the RunElement8 list
        /// accepts and serializes under this contract.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText) )
            {
                Elements = new List<RunElement8>();
                var element = new TextElement8
                {
                    Text = SimpleText
                };
                Elements.Add(element);
            }
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2015/11")]
    public class Run201511 : IRun, IHasSimpleText, IHasMaximize
    {
        [DataMember]
        public CurrentableFontDefinition Font { get; set; }

        [DataMember]
        public List<RunElement201511> Elements { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }

        /// <summary>
        /// Same expansion, building a TextElement201511; existing elements are discarded.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                Elements = new List<RunElement201511>();
                var element = new TextElement201511
                {
                    Text = SimpleText
                };
                Elements.Add(element);
            }
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/03")]
    public class Run201603 : IRun, IHasSimpleText, IHasMaximize
    {
        [DataMember]
        public CurrentableFontDefinition Font { get; set; }

        [DataMember]
        public List<RunElement201603> Elements { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }

        /// <summary>
        /// Same expansion, building a TextElement201603.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                Elements = new List<RunElement201603>();
                var element = new TextElement201603
                {
                    Text = SimpleText
                };
                Elements.Add(element);
            }
        }
    }

    [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
    public class Run201606 : IRun, IHasSimpleText, IHasMaximize
    {
        [DataMember]
        public CurrentableFontDefinition Font { get; set; }

        [DataMember]
        public List<RunElement201606> Elements { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        public IEnumerable<IRunElement> GetElements()
        {
            return Elements;
        }

        public LayoutFormatInfo.IFontInfo GetFont()
        {
            return Font;
        }

        /// <summary>
        /// Same expansion, building a TextElement201606; an empty SimpleText leaves Elements
        /// untouched.
        /// </summary>
        public void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                Elements = new List<RunElement201606>();
                var element = new TextElement201606
                {
                    Text = SimpleText
                };
                Elements.Add(element);
            }
        }
    }
}
