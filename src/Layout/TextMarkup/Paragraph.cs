using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// Represents a paragraph of formatted text.  This object can contain multiple Run objects
    /// </summary>
    public class Paragraph : RichTextElement
	{
        #region Constructors

        public Paragraph()
            : this(false)
        {
        }

        /// <summary>
        /// The runs list always exists, so Runs is never null.
        /// </summary>
        public Paragraph(Boolean isNewLine)
        {
            _runs = new List<Run>();
            IsNewLine = isNewLine;
        }
        #endregion Constructors

        #region IndentLevel

        [XmlAttribute]
        public int IndentLevel { get; set; }

        public bool ShouldSerializeIndentLevel()
        {
            // Zero and negative indents are not written.
            return this.IndentLevel > 0;
        }

        #endregion IndentLevel

        #region Alignment
        /// <summary>
        /// HorizontalAlignment is a nullable type. The Alignment property.is not serializable. 
        /// </summary>
        [XmlIgnore]
        public HorizontalAlignment? Alignment { get; set; }

        /// <summary>
        /// The _AlignmentProperty provides the default value if <see cref="Alignment" /> is null.
        /// The _AlignmentProperty is serializable. The value of the Alignment property is set in _AlignmentProperty's setter
        /// and vice versa. 
        /// </summary>
        [XmlAttribute(AttributeName = "Alignment")]
        public HorizontalAlignment AlignmentProperty
        {
            // A null Alignment reads back as Left, so a round trip can not tell unset from Left;
            // ShouldSerializeAlignmentProperty keeps unset values out of the output.
            get
            {
                if (Alignment.HasValue)
                {
                    return Alignment.Value;
                }
                else
                {
                    return HorizontalAlignment.Left;
                }
            }
            // Setting this property during deserialization makes Alignment non-null.
            set { Alignment = value; }
        }

        public bool ShouldSerializeAlignmentProperty()
        {
            return Alignment.HasValue;
        }

        #endregion Alignment

        #region TabCount

        [XmlAttribute]
        public int TabCount { get; set; }

        /// <summary>
        /// Replaces every existing run with one run that carries the system text.
        /// </summary>
        internal void SetSystemText(SystemText value)
        {
            Runs.Clear();
            Run run = new Run();
            run.SetSystemText(value);
            Runs.Add(run);
        }

        public bool ShouldSerializeTabCount()
        {
            return (this.TabCount > 0);
        }

        #endregion TabCount

        #region IsSimpleText
        public bool IsSimpleText
        {
            get
            {
                // True only for exactly one run that is itself simple; an empty paragraph is not
                // simple.
                return (Runs.Count == 1 && Runs[0].IsSimpleText);
            }
        }
        #endregion

        #region SimpleText

        /// <summary>
        /// This proprty serializes the run, when possible.  If there is one and Only one Run element, the
        /// the SimplText property is set to the SimpleText property of the Run.
        /// </summary>
        [XmlAttribute]
        public string SimpleText { get; set; }

        /// <summary>
        /// Every run is simplified, even after one has reported false, because &amp;= does not
        /// short-circuit.
        /// </summary>
        public override bool Simplify()
        {
            bool isSimpleText = true;
            foreach (Run run in Runs)
            {
                isSimpleText &= run.Simplify();
            }
            // Collapses into the SimpleText attribute only with one simple run and no explicit
            // alignment, since the alignment would otherwise be lost; the runs are cleared.
            if ((Runs.Count == 1) && isSimpleText && !Alignment.HasValue)
            {
                SimpleText = Runs[0].SimpleText;
                Runs.Clear();
                return (isSimpleText);
            }
            return false;
        }

        public override void Maximize()
        {
            // Reverses Simplify: a SimpleText with no runs becomes one run, and the runs are then
            // maximized in turn.
            if (!string.IsNullOrEmpty(SimpleText) && (Runs.Count == 0))
            {
                var run = new Run() { SimpleText = this.SimpleText };
                Runs.Add(run);
            }
            foreach (var run in Runs)
            {
                run.Maximize();
            }
        }
        #endregion SimpleText

        #region IsNewLine

        /// <summary>
        /// If IsNewLine is true, then the Paragraoh will be preceeded by a line return
        /// </summary>
        [XmlIgnore]
        public bool IsNewLine { get; set; }

        #endregion IsNewLine

        #region GetPlainText

        public override string GetPlainText()
        {
            StringBuilder result = new StringBuilder();
            // Concatenates the runs' text in order with no separator.
            foreach (Run run in Runs)
            {
                run.AddPlainText(result);
            }
            return result.ToString();
        }
        #endregion GetPlainText

        #region Runs

        private List<Run> _runs;

        /// <summary>
        /// Returns a list of Run objects that make up this Paragraph
        /// </summary>
        public List<Run> Runs
        {
            get { return _runs; }
        }

        /// <summary>
        /// An empty run list is not written.
        /// </summary>
        public bool ShouldSerializeRuns()
        {
            return this.Runs.Count > 0;
        }
        #endregion Runs

        #region ApplyStyle
        /// <summary>
        /// Applys the _style to all Runs of this Paragraph
        /// </summary>
        public override void ApplyStyle(Style style)
        {
            foreach (Run run in Runs)
            {
                // Runs without a font definition are skipped and keep their formatting.
                if (run.FontDefinition != null)
                {
                    run.FontDefinition.ApplyStyle(style);
                }
            }
        }
        #endregion ApplyStyle

        #region Parent

        /// <summary>
        /// Assigns each Run in the current set of runs to the parent control
        /// </summary>
        internal override IControl Parent
        {
            // Write-only: only the runs present now receive the parent; runs added later do not.
            set
            {
                foreach (Run run in Runs)
                {
                    run.Parent = value;
                }
            }
        }
        #endregion Parent
	}
}
