/*
 * Defines versioned data contracts for rich-text paragraphs and rectangle shapes, one class per
 * schema revision, each told apart on the wire by its DataContract namespace. The paragraph
 * classes hold indent, alignment and a typed list of runs. They can also hold a compact SimpleText
 * that Maximize expands into a single run before calling Maximize on every run. RichText Maximize
 * in the companion file feeds into this path by wrapping its own SimpleText in one of these
 * paragraphs. The rectangle classes report a fixed Rectangle kind and expose their background
 * through IBrush, so callers can read any revision the same way.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    #region Paragraph

    /// <summary>
    /// Paragraph for the 2015/06 revision, holding Run8 runs. Its namespace must stay fixed, or
    /// stored payloads of this revision will no longer bind to this class.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/06")]
    public class Paragraph8 : RichTextElement8, IParagraph, IHasSimpleText
    {
        /// <summary>
        /// Gets or sets indentation level.
        /// </summary>
        [DataMember]
        public int IndentLevel { get; set; }

        /// <summary>
        /// Gets or sets alignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? Alignment { get; set; }

        /// <summary>
        /// Gets or sets the runs.
        /// </summary>
        [DataMember]
        public List<Run8> Runs { get; set; }

        /// <summary>
        /// Compact form of the paragraph's text. A payload may carry this instead of a Runs list,
        /// and Maximize turns a non-empty value into a run.
        /// </summary>
        [DataMember]
        public string SimpleText { get; set; }

        /// <summary>
        /// Returns collection of runs.
        /// </summary>
        /// <returns>The collection of Runs fo this paragraph.</returns>
        public IEnumerable<IRun> GetRuns()
        {
            // Returns the Runs list itself viewed as IRun, so callers get null rather than an
            // empty sequence when no runs were set or deserialized.
            return Runs;
        }

        /// <summary>
        /// Returns text alignment.
        /// </summary>
        /// <returns>Text alignment.</returns>
        public HorizontalAlignment? GetAlignment()
        {
            // A null result means no alignment was stored, which callers must tell apart from any
            // explicit value.
            return Alignment;
        }

        /// <summary>
        /// Gets the tab count.
        /// </summary>
        public int TabCount
        {
            // These paragraphs carry no tab information, so the count is always zero.
            get { return 0; }
        }
        /// <summary>
        /// Expands the compact form, then cascades to the runs. With SimpleText "Hi", Runs becomes
        /// a new list holding one Run8 whose SimpleText is "Hi", and that run is then maximized.
        /// Any existing runs are replaced, not merged. SimpleText stays set, so a repeat call
        /// builds a fresh list again.
        /// </summary>
        public override void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                this.Runs = new List<Run8>();
                var run = new Run8() { SimpleText = this.SimpleText };
                this.Runs.Add(run);
            }
            // This step comes after the expansion so the newly created run is maximized too. With
            // null Runs and empty SimpleText, the paragraph is left untouched.
            if (this.Runs != null)
            {
                foreach (var r in this.Runs)
                    r.Maximize();
            }
        }
    }

    /// <summary>
    /// Same shape as Paragraph8 for the 2015/11 revision, using Run201511 runs.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/11")]
    public class Paragraph201511 : RichTextElement201511, IParagraph, IHasSimpleText
    {
        /// <summary>
        /// Gets or sets indentation level.
        /// </summary>
        [DataMember]
        public int IndentLevel { get; set; }

        /// <summary>
        /// Gets or sets alignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? Alignment { get; set; }

        /// <summary>
        /// Gets or sets the runs.
        /// </summary>
        [DataMember]
        public List<Run201511> Runs { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        /// <summary>
        /// Returns collection of runs.
        /// </summary>
        /// <returns>The collection of Runs fo this paragraph.</returns>
        public IEnumerable<IRun> GetRuns()
        {
            return Runs;
        }

        /// <summary>
        /// Returns text alignment.
        /// </summary>
        /// <returns>Text alignment.</returns>
        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }

        /// <summary>
        /// Gets the tab count.
        /// </summary>
        public int TabCount
        {
            get { return 0; }
        }
        /// <summary>
        /// Same expansion and cascade as Paragraph8.Maximize, creating a Run201511 and replacing
        /// any existing runs.
        /// </summary>
        public override void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                this.Runs = new List<Run201511>();
                var run = new Run201511() { SimpleText = this.SimpleText };
                this.Runs.Add(run);
            }
            if (this.Runs != null)
            {
                foreach (var r in this.Runs)
                    r.Maximize();
            }
        }
    }

    /// <summary>
    /// Same shape as Paragraph8 for the 2016/03 revision, using Run201603 runs.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/03")]
    public class Paragraph201603 : RichTextElement201603, IParagraph, IHasSimpleText
    {
        /// <summary>
        /// Gets or sets indentation level.
        /// </summary>
        [DataMember]
        public int IndentLevel { get; set; }

        /// <summary>
        /// Gets or sets alignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? Alignment { get; set; }

        /// <summary>
        /// Gets or sets the runs.
        /// </summary>
        [DataMember]
        public List<Run201603> Runs { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        /// <summary>
        /// Returns collection of runs.
        /// </summary>
        /// <returns>The collection of Runs fo this paragraph.</returns>
        public IEnumerable<IRun> GetRuns()
        {
            return Runs;
        }

        /// <summary>
        /// Returns text alignment.
        /// </summary>
        /// <returns>Text alignment.</returns>
        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }

        /// <summary>
        /// Gets the tab count.
        /// </summary>
        public int TabCount
        {
            get { return 0; }
        }
        /// <summary>
        /// Same expansion and cascade as Paragraph8.Maximize, creating a Run201603 and replacing
        /// any existing runs.
        /// </summary>
        public override void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                this.Runs = new List<Run201603>();
                var run = new Run201603() { SimpleText = this.SimpleText };
                this.Runs.Add(run);
            }
            if (this.Runs != null)
            {
                foreach (var r in this.Runs)
                    r.Maximize();
            }
        }
    }

    /// <summary>
    /// Same shape as Paragraph8 for the 2016/06 revision, using Run201606 runs.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/06")]
    public class Paragraph201606 : RichTextElement201606, IParagraph, IHasSimpleText
    {
        /// <summary>
        /// Gets or sets indentation level.
        /// </summary>
        [DataMember]
        public int IndentLevel { get; set; }

        /// <summary>
        /// Gets or sets alignment.
        /// </summary>
        [DataMember]
        public HorizontalAlignment? Alignment { get; set; }

        /// <summary>
        /// Gets or sets the runs.
        /// </summary>
        [DataMember]
        public List<Run201606> Runs { get; set; }

        [DataMember]
        public string SimpleText { get; set; }

        /// <summary>
        /// Returns collection of runs.
        /// </summary>
        /// <returns>The collection of Runs fo this paragraph.</returns>
        public IEnumerable<IRun> GetRuns()
        {
            return Runs;
        }

        /// <summary>
        /// Returns text alignment.
        /// </summary>
        /// <returns>Text alignment.</returns>
        public HorizontalAlignment? GetAlignment()
        {
            return Alignment;
        }

        /// <summary>
        /// Gets the tab count.
        /// </summary>
        public int TabCount
        {
            get { return 0; }
        }
        /// <summary>
        /// Same expansion and cascade as Paragraph8.Maximize, creating a Run201606 and replacing
        /// any existing runs.
        /// </summary>
        public override void Maximize()
        {
            if (!string.IsNullOrEmpty(SimpleText))
            {
                this.Runs = new List<Run201606>();
                var run = new Run201606() { SimpleText = this.SimpleText };
                this.Runs.Add(run);
            }
            if (this.Runs != null)
            {
                foreach (var r in this.Runs)
                    r.Maximize();
            }
        }
    }

    #endregion

    #region ShapeElement
    #region RectangleElement
    /// <summary>
    /// Rectangle for the 2014/06 revision. Unlike every later revision here, its Background is a
    /// Brush rather than a Brush2.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/06")]
    public class RectangleElement : ShapeElement, IRectangleElement
    {
        /// <summary>
        /// The fixed kind lets code that switches on Kind treat this element as a rectangle without
        /// a type test.
        /// </summary>
        public override ElementKind5 Kind
        {
            get { return ElementKind5.Rectangle; }
        }

        [DataMember]
        public Brush Background { get; set; }

        /// <summary>
        /// Corner rounding is stored as given; nothing in this class checks its values.
        /// </summary>
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Exposes Background through IBrush so callers read every revision alike. The result is
        /// null when no background was serialized.
        /// </summary>
        public IBrush GetBackground()
        {
            return this.Background;
        }
    }

    /// <summary>
    /// 2014/09 revision. It switches Background to Brush2 but still reports its kind through
    /// ElementKind5.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/09")]
    public class RectangleElement2 : ShapeElement2, IRectangleElement
    {
        public override ElementKind5 Kind
        {
            get { return ElementKind5.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public IBrush GetBackground()
        {
            return this.Background;
        }
    }

    /// <summary>
    /// 2014/12 revision, with the same members as RectangleElement2 under its own namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2014/12")]
    public class RectangleElement3 : ShapeElement3, IRectangleElement
    {
        public override ElementKind5 Kind
        {
            get { return ElementKind5.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public IBrush GetBackground()
        {
            return this.Background;
        }
    }

    /// <summary>
    /// From this 2015/06 revision on, each rectangle reports its kind through the enum of its own
    /// revision, here ElementKind8.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/06")]
    public class RectangleElement8 : ShapeElement8, IRectangleElement
    {
        public override ElementKind8 Kind
        {
            get { return ElementKind8.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public IBrush GetBackground()
        {
            return this.Background;
        }
    }

    /// <summary>
    /// 2015/11 revision, reporting its kind through ElementKind201511.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2015/11")]
    public class RectangleElement201511 : ShapeElement201511, IRectangleElement
    {
        public override ElementKind201511 Kind
        {
            get { return ElementKind201511.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public IBrush GetBackground()
        {
            return this.Background;
        }
    }

    /// <summary>
    /// 2016/03 revision, reporting its kind through ElementKind201603.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/03")]
    public class RectangleElement201603 : ShapeElement201603, IRectangleElement
    {
        public override ElementKind201603 Kind
        {
            get { return ElementKind201603.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        public IBrush GetBackground()
        {
            return this.Background;
        }
    }
    /// <summary>
    /// 2016/06 revision, reporting its kind through ElementKind201606.
    /// </summary>
    [DataContract(Namespace = "http://www.survey-contracts.example/common/2016/06")]
    public class RectangleElement201606 : ShapeElement201606, IRectangleElement
    {
        public override ElementKind201606 Kind
        {
            get { return ElementKind201606.Rectangle; }
        }

        [DataMember]
        public Brush2 Background { get; set; }

        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Same IBrush view as the other revisions, so renderers need no per-revision background
        /// handling.
        /// </summary>
        public IBrush GetBackground()
        {
            return this.Background;
        }
    }
    #endregion
    #endregion
}
