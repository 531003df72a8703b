/*
 * Describes a line shape whose orientation is stored as a string and whose stroke width defaults
 * to "1". GetOrientation matches the string without regard to case and falls back to Horizontal
 * when it is null, empty or unparsable.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// An element drawing a line
    /// </summary>
    public class LineElement : ShapeElement
    {
        #region Constructor

        public LineElement()
        {
            // Orientation starts as null, so GetOrientation returns Horizontal until it is set.
            Orientation = null;
            StrokeWidth = "1";
        }

        #endregion

        #region Kind

        public override ElementKind Kind
        {
            get { return ElementKind.Line; }
        }

        #endregion

        #region Orientation

        /// <summary>
        /// The orientation of the line.
        /// </summary>
        public Orientation GetOrientation()
        {
            Orientation result;

            if (!string.IsNullOrEmpty(Orientation) && Enum.TryParse<Orientation>(Orientation, true, out result))
            {
                return result;
            }
            return PritaNor.Blaise.Layout.Types.Orientation.Horizontal;
        }

        [XmlAttribute(AttributeName = "Orientation")]
        public string Orientation { get; set; }

        public bool ShouldSerializeOrientatione()
        {
            return !string.IsNullOrEmpty(Orientation);
        }
        #endregion

        #region SteokeWidth
        /// <summary>
        /// Keeps the default stroke width out of the XML output.
        /// </summary>
        public override bool ShouldSerializeStrokeWidth()
        {
            // Only a non-null width that differs from the exact text "1" is written. "1.0" differs
            // as text and is still written, while null is skipped.
            return StrokeWidth != null && !StrokeWidth.Equals("1");
        }
        #endregion
    }
}
