/*
 * Models the cells, columns and rows of a marked-up table. Each styling attribute is stored as its
 * raw string, which is what XML serialization writes and reads, and every setter re-parses that
 * string into a typed value, falling back to a fixed default when parsing fails. TableRow lays
 * cells into column slots: each slot's ColumnIndex equals its position in Cells, Occupied marks
 * slots that are taken, and RealCell separates cells from markup from span placeholders. Simplify
 * collapses a single simple paragraph into SimpleText, Maximize rebuilds it, and Parent pushes a
 * control down to the current paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public class TableCell
    {
        private List<Paragraph> _paragraphs;
        private string _colSpanProperty;
        private string _rowSpanProperty;
        private string _backgroundProperty;
        private string _borderWidthProperty;
        private string _borderColorProperty;
        private string _marginProperty;
        private string _verticalTextAlignmentProperty;
        /// <summary>
        /// Holds the enum's default value, not Center, until VerticalTextAlignmentProperty is set
        /// for the first time.
        /// </summary>
        private VerticalAlignment _verticalTextAlignment;
        /// <summary>
        /// Passing null makes SetAttributes do nothing, so the cell keeps the field defaults below;
        /// field initializers run before any constructor body even though they are written after
        /// it.
        /// </summary>
        public TableCell() : this(null)
        {
        }

        private int _colSpan = 1;    
        private int _rowSpan = 1;
        private Brush _background = new SolidColorBrush(Colors.Transparent);
        private Thickness _borderWidth = new Thickness(0);
        private Color _borderColor = Colors.Black;
        private Thickness _margin = new Thickness(0);

        public TableCell(Dictionary<string, string> attributes)
        {
            _paragraphs = new List<Paragraph>();
            SetAttributes(attributes);
        }

        /// <summary>
        /// Get-only, yet XmlSerializer still fills the existing list on deserialization; it is
        /// written only when ShouldSerializeParagraphs finds at least one paragraph, which is not
        /// the case after Simplify has emptied it.
        /// </summary>
        [XmlArrayItem(typeof(Paragraph))]
        public List<Paragraph> Paragraphs { get { return _paragraphs; } }
        public bool ShouldSerializeParagraphs() { return Paragraphs.Count > 0; }

        private int _columnIndex;
        [XmlAttribute("ColumnIndex")]
        public int ColumnIndex { get { return _columnIndex; } set { _columnIndex = value; } }

        /// <summary>
        /// Set by TableRow when this column slot is taken by a cell or by a span from the left or
        /// from above; padding placeholders stay false.
        /// </summary>
        private bool _occupied;
        [XmlIgnore]
        public bool Occupied { get { return _occupied; } set { _occupied = value; } }

        /// <summary>
        /// True only for cells created from markup by TableRow.AddCell; slots covered by a span are
        /// false.
        /// </summary>
        private bool _realCell;
        [XmlIgnore]
        public bool RealCell { get { return _realCell; } set { _realCell = value; } }

        #region attributes

        [XmlAttribute("ColSpan")]
        public string ColSpanProperty { get { return _colSpanProperty; } set { _colSpanProperty = value; SetColSpan(); } }
		/// <summary>
		/// A null, empty, non-numeric, zero or negative string leaves a span of 1; for example "3"
		/// gives 3, while "0" or "x" gives 1.
		/// </summary>
		private void SetColSpan()
        {
            _colSpan = 1;
            int colSpan;
            if (!string.IsNullOrEmpty(_colSpanProperty) && int.TryParse(_colSpanProperty, out colSpan) && colSpan > 0)
            {
                _colSpan = colSpan;
            }
        }

        /// <summary>
        /// A span of 1 is the default, so the attribute is left out of the XML.
        /// </summary>
        public bool ShouldSerializeColSpanProperty() { return ColSpan > 1;}
        /// <summary>
        /// Read-only and untagged, so it is not serialized; after deserialization its value comes
        /// back through the ColSpanProperty setter.
        /// </summary>
        public int ColSpan { get { return _colSpan; } }

        [XmlAttribute("RowSpan")]
        public string RowSpanProperty { get { return _rowSpanProperty; } set { _rowSpanProperty = value; SetRowSpan(); } }
        /// <summary>
        /// Same rule as SetColSpan: only a positive integer replaces the default of 1.
        /// </summary>
        private void SetRowSpan()
        {
            _rowSpan = 1;
            int rowSpan;
            if (!string.IsNullOrEmpty(_rowSpanProperty) && int.TryParse(_rowSpanProperty, out rowSpan) && rowSpan > 0)
            {
                _rowSpan = rowSpan;
            }
        }

        public bool ShouldSerializeRowSpanProperty() { return RowSpan > 1; }
        public int RowSpan { get { return _rowSpan; } }

        [XmlAttribute("Background")]
        public string BackgroundProperty { get { return _backgroundProperty; } set { _backgroundProperty = value; SetBackground(); } }
        /// <summary>
        /// Missing or unparsable input resets the brush to transparent rather than keeping the
        /// previous value; the border width, border color and margin setters below work the same
        /// way, with zero thickness, black and zero thickness as their fallbacks.
        /// </summary>
        private void SetBackground()
        {
            Brush brush;
            if (Brush.TryParse(_backgroundProperty, out brush))
            {
                _background = brush;
            }
            else
            {
                _background = new SolidColorBrush(Colors.Transparent);
            }
        }

        public Brush Background { get { return _background; } }

        [XmlAttribute("BorderWidth")]
        public string BorderWidthProperty { get { return _borderWidthProperty; } set { _borderWidthProperty = value; SetBorderWidth(); } }
        private void SetBorderWidth()
        {
            Thickness thickness;
            if (Thickness.TryParse(_borderWidthProperty, out thickness))
            {
                _borderWidth = thickness;
            }
            else
            {
                _borderWidth = new Thickness(0);
            }
        }

        public Thickness BorderWidth { get { return _borderWidth; } }

        [XmlAttribute("BorderColor")]
        public string BorderColorProperty { get { return _borderColorProperty; } set { _borderColorProperty = value; SetBorderColor(); } }
        private void SetBorderColor()
        {
            Color color;
            if (Color.TryParse(_borderColorProperty, out color))
            {
                _borderColor = color;
            }
            else
            {
                _borderColor = Colors.Black;
            }
        }
        public Color BorderColor { get { return _borderColor; } }

        [XmlAttribute("Margin")]
        public string MarginProperty { get { return _marginProperty; } set { _marginProperty = value; SetMargin(); } }
        private void SetMargin()
        {
            Thickness margin;
            if (Thickness.TryParse(_marginProperty, out margin))
            {
                _margin = margin;
            }
            else
            {
                _margin = new Thickness(0);
            }
        }
        public Thickness Margin { get { return _margin; } }

        [XmlAttribute("VerticalTextAlignment")]
        public string VerticalTextAlignmentProperty
        {
            get { return _verticalTextAlignmentProperty; }
            set
            {
                _verticalTextAlignmentProperty = value;
                SetVerticalTextAlignment();
            }
        }

        private void SetVerticalTextAlignment()
        {
            VerticalAlignment verticalTextAlignment;
            // Parses the VerticalAlignment names case-insensitively; anything that fails to parse
            // yields Center.
            if (Enum.TryParse(_verticalTextAlignmentProperty, true, out verticalTextAlignment))
            {
                _verticalTextAlignment = verticalTextAlignment;
            }
            else
            {
                _verticalTextAlignment = VerticalAlignment.Center;
            }
        }

        public VerticalAlignment VerticalTextAlignment { get { return _verticalTextAlignment; } }
        #endregion

        /// <summary>
        /// Applies only keys present in the dictionary, each through its string property so the
        /// same parsing and fallbacks hold; missing keys keep the current values, and a null
        /// dictionary changes nothing. Keys are looked up in lower case.
        /// </summary>
        public void SetAttributes(Dictionary<string, string> attributes)
        {
            if (attributes != null)
            {
                if (attributes.ContainsKey("colspan"))
                {
                    ColSpanProperty = attributes["colspan"];
                }
                if (attributes.ContainsKey("rowspan"))
                {
                    RowSpanProperty = attributes["rowspan"];
                }
                if (attributes.ContainsKey("background"))
                {
                    BackgroundProperty = attributes["background"];
                }
                if (attributes.ContainsKey("borderwidth"))
                {
                    BorderWidthProperty = attributes["borderwidth"];
                }
                if (attributes.ContainsKey("bordercolor"))
                {
                    BorderColorProperty = attributes["bordercolor"];
                }
                if (attributes.ContainsKey("margin"))
                {
                    MarginProperty = attributes["margin"];
                }
                if (attributes.ContainsKey("verticaltextalignment"))
                {
                    VerticalTextAlignmentProperty = attributes["verticaltextalignment"];
                }
            }
        }

        public void AddParagraph(Paragraph paragraph)
        {
            _paragraphs.Add(paragraph);
        }

        /// <summary>
        /// Styles only the paragraphs; after Simplify has moved the text into SimpleText, there are
        /// none left to style.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            foreach (var paragraph in _paragraphs) paragraph.ApplyStyle(style);
        }

        #region simplyfy/maximize
        [XmlAttribute]
        public string SimpleText { get; set; }

        /// <summary>
        /// Simplify the table cell. If the only paragraph (of this cell) is a simple paragraph, then the
        /// paragraph is replaced by simple text 
        /// </summary>
        /// <returns>true is this table cell is replaced by simple text.</returns>
        public bool Simplify()
        {
            // Uses &= rather than && so that every paragraph is simplified, even after one reports
            // that it cannot be.
            var simple = true;
            foreach (var paragraph in Paragraphs) simple &= paragraph.Simplify();
            // Collapses only when there is exactly one paragraph; an empty cell or one with
            // several paragraphs returns false with the list unchanged, though each paragraph has
            // still been simplified.
            if (Paragraphs.Count == 1 && simple)
            {
                SimpleText = Paragraphs[0].SimpleText;
                Paragraphs.Clear();
                return simple;
            }
            return false;
        }

        public void Maximize()
        {
            // Rebuilds the paragraph only when the list is empty; SimpleText itself is left set.
            if (!string.IsNullOrEmpty(SimpleText) && Paragraphs.Count == 0)
            {
                var paragraph = new Paragraph {SimpleText = SimpleText};
                Paragraphs.Add(paragraph);
            }
            // Runs on every paragraph, including one just rebuilt from SimpleText.
            foreach (var paragraph in Paragraphs) paragraph.Maximize();
        }
        #endregion

        /// <summary>
        /// Set-only and applied to the paragraphs present now; paragraphs added later do not
        /// receive the value.
        /// </summary>
        internal IControl Parent { set { foreach (var paragraph in Paragraphs) paragraph.Parent = value; } }
    }

    public class TableColumn
    {
        private string _widthProperty;
        private string _backgroundProperty;
        
        public TableColumn() : this(null) { }

        private GridUnit _width = GridUnit.Undefined();
        private Brush _background = new SolidColorBrush(Colors.Transparent);

        public TableColumn(Dictionary<string, string> attributes)
        {
            SetAttributes(attributes);
        }

        [XmlAttribute("Width")]
        public string WidthProperty { get { return _widthProperty; } set { _widthProperty = value; SetWidth(); } }

        /// <summary>
        /// GridUnit.TryParse decides which forms are accepted; a failure or null input yields
        /// GridUnit.Undefined().
        /// </summary>
        private void SetWidth()
        {
            GridUnit width;
            if (GridUnit.TryParse(_widthProperty, out width))
            {
                _width = width;
            }
            else
            {
                _width = GridUnit.Undefined();
            }
        }

        public GridUnit Width { get { return _width; } }

        [XmlAttribute("Background")]
        public string BackgroundProperty { get { return _backgroundProperty; } set { _backgroundProperty = value; SetBackground(); } }
        
        private void SetBackground()
        {
            Brush brush;
            if (Brush.TryParse(_backgroundProperty, out brush))
            {
                _background = brush;
            }
            else
            {
                _background = new SolidColorBrush(Colors.Transparent);
            }
        }

        public Brush Background { get { return _background; } }
        
        /// <summary>
        /// Checks the raw strings, so a width that failed to parse still makes the column
        /// non-default.
        /// </summary>
        public bool IsDefault { get { return string.IsNullOrEmpty(WidthProperty) && string.IsNullOrEmpty(BackgroundProperty); } }

        /// <summary>
        /// Reads only the width and background keys; all other keys are ignored.
        /// </summary>
        public void SetAttributes(Dictionary<string, string> attributes)
        {
            if (attributes != null)
            {
                if (attributes.ContainsKey("width")) WidthProperty = attributes["width"];
                if (attributes.ContainsKey("background")) BackgroundProperty = attributes["background"];
            }
        }
    }

    public class TableRow
    {
        /// <summary>
        /// Column slots. AddCell and AddSpannedCell keep Cells[i].ColumnIndex equal to i, and
        /// AddCell's search for free columns relies on this.
        /// </summary>
        private List<TableCell> _cells;
        private string _backgroundProperty;

        public TableRow() : this(null) { }

        public TableRow(Dictionary<string, string> attributes)
        {
            _cells = new List<TableCell>();
            SetAttributes(attributes);
        }

        public List<TableCell> Cells { get { return _cells; } }

        #region attributes
        private Brush _background = new SolidColorBrush(Colors.Transparent);

        [XmlAttribute("Background")]
        public string BackgroundProperty { get { return _backgroundProperty; } set { _backgroundProperty = value; SetBackground(); } }
        private void SetBackground()
        {
            Brush brush;
            if (Brush.TryParse(_backgroundProperty, out brush))
            {
                _background = brush;
            }
            else
            {
                _background = new SolidColorBrush(Colors.Transparent);
            }
        }
        public Brush Background { get { return _background; } }
        #endregion

        public void SetAttributes(Dictionary<string, string> attributes)
        {
            if (attributes != null)
            {
                if (attributes.ContainsKey("background")) BackgroundProperty = attributes["background"];
            }
        }

        /// <summary>
        /// Called for each row below a cell whose RowSpan exceeds 1. It pads the row with
        /// unoccupied placeholders up to the cell's column, then marks the spanned columns as
        /// occupied non-real slots, reusing slots that already exist. Example: a row with one cell,
        /// given a cell at ColumnIndex 3 with ColSpan 2, gets placeholders at 1 and 2 and occupied
        /// slots at 3 and 4.
        /// </summary>
        public void AddSpannedCell(TableCell cell)
        {
            // Adds only indices past the end of the row; existing slots before the column are left
            // as they are.
            for (var i = 0; i < cell.ColumnIndex; ++i)
            {
                if (i >= _cells.Count)
                {
                    var emptyCell = new TableCell { Occupied = false, ColumnIndex = i };
                    _cells.Add(emptyCell);
                }
            }
            for (var i = cell.ColumnIndex; i < cell.ColumnIndex + cell.ColSpan; ++i)
            {
                TableCell spanCell;
                if (i < _cells.Count)
                {
                    spanCell = _cells[i];
                }
                else
                {
                    spanCell = new TableCell();
                    _cells.Add(spanCell);
                }
                spanCell.ColumnIndex = i;
                spanCell.Occupied = true;
                spanCell.RealCell = false;
            }
        }

        /// <summary>
        /// Places a real cell in the first run of ColSpan consecutive unoccupied slots, or after
        /// the last occupied slot, then marks the rest of its span as occupied but not real.
        /// </summary>
        public TableCell AddCell(Dictionary<string , string> attributes)
        {
            var cell = new TableCell(attributes) { Occupied = true, RealCell = true };
            //first available column
            var index = 0;
            var span = cell.ColSpan;
            // span counts down the free slots still needed; an occupied slot restarts the count
            // and moves index past itself. Example with ColSpan 2: [taken, free, taken] ends with
            // index 3 and appends, while [taken, free, free] stops with index 1.
            foreach (var tableCell in _cells)
            {
                if (tableCell.Occupied)
                {
                    span = cell.ColSpan;
                    index = tableCell.ColumnIndex + 1;
                }
                else
                {
                    // index is set only at the first free slot of a run.
                    if(span == cell.ColSpan) index = tableCell.ColumnIndex;
                    --span;
                    if (span == 0)
                        break;
                }
            }
            cell.ColumnIndex = index;
            // The chosen slot is either an unoccupied slot or one past the end, so it is replaced
            // or appended.
            if (index < _cells.Count)
            {
                _cells[index] = cell;
            }
            else
            {
                _cells.Add(cell);
            }
            // Spanned columns reuse existing slots or are appended, which keeps ColumnIndex equal
            // to the position.
            for (var i = 1; i < cell.ColSpan; ++i)
            {
                var next = index + i;
                TableCell spanCell;
                if (next < _cells.Count)
                {
                    spanCell = _cells[next];
                }
                else
                {
                    spanCell = new TableCell();
                    _cells.Add(spanCell);
                }
                spanCell.Occupied = true;
                spanCell.RealCell = false;
                spanCell.ColumnIndex = next;
            }
            return cell;
        }

        public void ApplyStyle(Style style)
        {
            foreach (var cell in _cells)
            {
                cell.ApplyStyle(style);
            }
        }
        /// <summary>
        /// Simplify cells. No simplification is needed for the current row but we need simplification
        /// of the cells
        /// </summary>
        public bool Simplify()
        {
			Cells.ForEach(cell => cell.Simplify());
            return false;
        }

        public void Maximize()
        {
			Cells.ForEach(cell => cell.Maximize());
        }
        
		/// <summary>
		/// Set-only; passes the control to each cell, which passes it on to its paragraphs.
		/// </summary>
		internal IControl Parent { set { foreach (var cell in Cells) cell.Parent = value; } }
    }
}
