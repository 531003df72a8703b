/*
 * Accumulates the parsed result of text markup. Literals go into the current run; CloseRun gives
 * the run a font resolved from the format stack and adds it to the current paragraph;
 * CloseParagraph places the paragraph either in RichTextElements or, while a table is open, in the
 * current cell. Table calls keep row and cell cursors, create a row or cell on demand when a
 * paragraph arrives without one, and pre-create rows for row spans, and CloseTable adds the
 * finished table to the list. Each close flushes pending content into whatever container is
 * current at that moment, so closes must come before structural changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.InstrumentGeneration;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    /// <summary>
    /// Holds a summary of the needed state during text markup parsing. Like the current paragaph,
    /// font and table settings
    /// </summary>
    internal class TextParameters
    {
        /// <summary>
        /// Top-level output in document order: paragraphs outside tables and finished tables.
        /// </summary>
        private List<RichTextElement> _richTextElements = new List<RichTextElement>();

        public IDictionary<string, StyleableFontDefinition> FontDefinitions { get; set; }
        public IEnumerable<string> BasicFontNames { get; set; }

        public List<RichTextElement> RichTextElements { get { return _richTextElements; } }

        private Table _currentTable;

        /// <summary>
        /// Row and cell cursors are non-null only while a table is open. _lastRow is the last row
        /// entered and survives CloseRow, so AddRow can step onto rows created earlier by row
        /// spans.
        /// </summary>
        private TableRow _currentRow;
        private TableRow _lastRow;
        private TableCell _currentCell;

        /// <summary>
        /// One sequence per instance, so every ActionsElement named during one parse gets a
        /// distinct id.
        /// </summary>
        private ShortIdEnumerator _idEnumerator = new ShortIdEnumerator();

        public Table CurrentTable { get { return _currentTable; } }

        private Paragraph _currentParagraph= new Paragraph();
        public Paragraph CurrentParagraph { get { return _currentParagraph; } }

        private Run _currentRun = new Run();
        public Run CurrentRun { get { return _currentRun; } }

        private HorizontalAlignment? _alignment;
        public HorizontalAlignment? Alignment { get { return _alignment; } set { _alignment = value; } }

        private int _indentLevel;
        public int IndentLevel { get { return _indentLevel; } set { _indentLevel = value; } }

        /// <summary>
        /// Largest TabCount among the kept paragraphs; TabCount itself is reset after each kept
        /// paragraph.
        /// </summary>
        private int _maxTabCount;
		public int MaxTabCount {get { return _maxTabCount; }}
		internal int TabCount{ get; set; }

        /// <summary>
        /// Resolved from bottom to top by GetFontDefinition, so later entries override earlier
        /// ones.
        /// </summary>
        private List<FontInfo> _formatStack = new List<FontInfo>();
        public List<FontInfo> FormatStack { get { return _formatStack; } }

        public string ExpectedEndTag { get; set; }

        public void AddLiteral(string text)
        {
            // While a table is open, text is kept only when both a row and a cell are current;
            // otherwise it is dropped.
            if (_currentTable == null || (_currentTable != null && _currentRow != null && _currentCell != null))
                _currentRun.AddLiteral(text);
        }

        public void AddLiteral(char c)
        {
            if (_currentTable == null || (_currentTable != null && _currentRow != null && _currentCell != null))
                _currentRun.AddLiteral(c);
        }

        /// <summary>
        /// Unlike the other overloads, this one appends without checking the table state.
        /// </summary>
        public void AddLiteral(char c, int count)
        {
            _currentRun.AddLiteral(c, count);
        }

        public void CloseRun()
        {
            // An empty run is discarded, but a new run is started either way.
            if (CurrentRun.Elements.Count > 0)
            {
                // The font reflects FormatStack at the moment of closing, so pending text must be
                // closed into a run before the stack changes if it is to keep the earlier
                // formatting.
                CurrentRun.FontDefinition = GetFontDefinition(FormatStack, false);
                CurrentParagraph.Runs.Add(CurrentRun);
				// Each actions element gets the next short id: a, b, c, e and so on.
				foreach (var e in CurrentRun.Elements.OfType<ActionsElement>())
                    { _idEnumerator.MoveNext(); e.Name = _idEnumerator.Current; }
            }
            _currentRun = new Run();
        }

        public void CloseParagraph(bool isNewLine = false)
        {
            CloseRun();
            // A paragraph is kept when it has runs or is marked as a new line, either by this call
            // or when it was created; so CloseParagraph(true) called twice keeps the second, empty
            // paragraph as well.
            if (isNewLine || CurrentParagraph.IsNewLine || CurrentParagraph.Runs.Count > 0)
            {
                // Alignment, indent and tab count are taken from the state at closing, not at
                // opening.
                CurrentParagraph.Alignment = Alignment;
                CurrentParagraph.IndentLevel = IndentLevel;
				CurrentParagraph.TabCount = TabCount;
                if (_currentTable == null)
                {
                    _richTextElements.Add(CurrentParagraph);
                }
                else
                {
                    // A kept paragraph that arrives while no row or cell is current gets them
                    // created on demand, and the table's ColumnCount grows to match the row's cell
                    // count.
                    if (_currentRow == null)
                    {
                        _currentRow = _currentTable.AddRow(null);
                        _lastRow = _currentRow;
                    }
                    if (_currentCell == null)
                    {
                        _currentCell = _currentRow.AddCell(null);
                        if (_currentRow.Cells.Count > _currentTable.ColumnCount) _currentTable.ColumnCount = _currentRow.Cells.Count;
                    }
                    _currentCell.AddParagraph(CurrentParagraph);
                }
                if (TabCount > _maxTabCount) _maxTabCount = TabCount;
                TabCount = 0;
            }
            // The new paragraph remembers isNewLine, so it is kept on its next close even if it
            // stays empty.
            _currentParagraph = new Paragraph(isNewLine);
		}

        public void OpenTable(Dictionary<string, string> attributes)
        {
            // Flushes pending content before the table becomes current; with no table open, that
            // content lands in RichTextElements ahead of the table.
            CloseParagraph();
            _currentTable = new Table(attributes);
            _currentRow = null;
            _lastRow = null;
            _currentCell = null;
        }

        public void CloseTable(bool forceNewParagraph=true)
        {
            if (_currentTable != null)
            {
                CloseParagraph();
                // The pending paragraph is flushed into the last cell before FixTable runs and the
                // table is appended.
                _currentTable.FixTable();
                _richTextElements.Add(_currentTable);
                _currentTable = null;
                _currentRow = null;
                _lastRow = null;
                _currentCell = null;
            }
        }

        public void AddColumn(Dictionary<string, string> attributes)
        {
            if (_currentTable != null)
            {
                _currentTable.AddColumn(attributes);
            }
        }

        public void AddRow(Dictionary<string, string> attributes)
        {
            if (_currentTable != null)
            {
                // Steps to the row after _lastRow if it already exists, applying the attributes to
                // that row instead of appending a new one. Example: a cell in row 0 with RowSpan 3
                // creates rows 1 and 2, so the next two AddRow calls reuse them and only the third
                // appends.
                if (_lastRow != null)
                {
                    var index = _currentTable.Rows.IndexOf(_lastRow);
                    if (index + 1 < _currentTable.Rows.Count)
                    {
                        _currentRow = _currentTable.Rows[index + 1];
                        _lastRow = _currentRow;
                        _currentRow.SetAttributes(attributes);
                    }
                    else
                    {
                        _currentRow = _currentTable.AddRow(attributes);
                        _lastRow = _currentRow;
                    }
                }
                else
                {
                    _currentRow = _currentTable.AddRow(attributes);
                    _lastRow = _currentRow;
                }
                // A new row starts without a current cell.
                _currentCell = null;
            }
        }

        public void CloseRow()
        {
            // Clears the cursors but keeps _lastRow, so the next AddRow continues below this row.
            CloseParagraph();
            _currentRow = null;
            _currentCell = null;
        }

        public void AddCell(Dictionary<string, string> attributes)
        {
            if (_currentTable != null)
            {
                if (_currentRow == null)
                {
                    _currentRow = _currentTable.AddRow(null);
                    _lastRow = _currentRow;
                }
                // The row puts the cell in its first free columns, skipping slots already filled
                // by spans from above.
                _currentCell = _currentRow.AddCell(attributes);
                if (_currentTable.ColumnCount < _currentRow.Cells.Count) _currentTable.ColumnCount = _currentRow.Cells.Count;
                // For a RowSpan of n, the n-1 rows below, existing or appended, get the cell's
                // columns marked as occupied; appending these rows does not move _lastRow.
                var index = _currentTable.Rows.IndexOf(_currentRow);
                for (var i = 1; i < _currentCell.RowSpan; ++i)
                {
                    var next = index + i;
                    TableRow spanRow;
                    if (next < _currentTable.Rows.Count)
                    {
                        spanRow = _currentTable.Rows[next];
                    }
                    else
                    {
                        spanRow = _currentTable.AddRow(null);
                    }
                    spanRow.AddSpannedCell(_currentCell);
                }
            }
        }

        public void CloseCell()
        {
            // Keeps the row, so the next AddCell goes into the same row.
            CloseParagraph();
            _currentCell = null;
        }

        internal StyleableFontDefinition GetBasicFontDefinition()
        {
            // Default font plus BasicFontNames, with no markup formatting applied.
            return GetFontDefinition(new List<FontInfo>(), true);
        }

        internal StyleableFontDefinition GetWatermarkFontDefinition()
        {
            StyleableFontDefinition result;
            if (!FontDefinitions.TryGetValue(ResourceDatabase.DefaultFontName, out result))
            {
                result = new StyleableFontDefinition(true);
            }
            else
            {
                result = result.Clone(); // so that we can safely modify in the next statement
            }
            // Italic and gray are set before the basic fonts are layered on, so a basic font that
            // states its own italic or color overrides them.
            result.Italic.SetTypedExplicit(true);
            result.Color.SetTypedExplicit(Colors.Gray);
            StyleableFontDefinition currentableFontDefinition= null;
            if (BasicFontNames != null)
                foreach (var basicFontName in BasicFontNames)
                    if (!string.IsNullOrEmpty(basicFontName) && FontDefinitions.TryGetValue(basicFontName, out currentableFontDefinition))
                        SuperImpose(result, currentableFontDefinition);
            return result;
        }

        /// <summary>
        /// Layers in increasing priority: the base, then each named basic font in order, then every
        /// FormatStack entry from bottom to top. With useDefaultFont, the base is a copy of the
        /// registered default font, or a new definition if none is registered; otherwise it is a
        /// new definition built with false. FontDefinitions must be set before this is called.
        /// </summary>
        private StyleableFontDefinition GetFontDefinition(List<FontInfo> formatStack, bool useDefaultFont)
        {
            StyleableFontDefinition result;
            if (useDefaultFont)
            {
                StyleableFontDefinition defaultFont;
                if (!FontDefinitions.TryGetValue(ResourceDatabase.DefaultFontName, out defaultFont))
                {
                    result = new StyleableFontDefinition(true);
                }
                else
                {
                    result = defaultFont.Clone(); // so that we can safely modify in the coming steps
                }
            }
            else
            {
                result = new StyleableFontDefinition(false);
            }
            StyleableFontDefinition currentableFontDefinition = null;
		    // Blank names and names missing from FontDefinitions are skipped.
		    if (BasicFontNames != null)
                foreach (var basicFontName in BasicFontNames)
                    if (!string.IsNullOrEmpty(basicFontName) && FontDefinitions.TryGetValue(basicFontName, out currentableFontDefinition))
                        SuperImpose(result, currentableFontDefinition);
            for (var i = 0; i < formatStack.Count; ++i)
            {
                currentableFontDefinition = formatStack[i].FontDefinition;
                SuperImpose(result, currentableFontDefinition);
            }
            return result;
        }

        /// <summary>
        /// Copies each of family, size, bold, italic, underline and color only where the source
        /// does not use the current value, so anything the source leaves open keeps what lower
        /// layers set.
        /// </summary>
        private void SuperImpose(StyleableFontDefinition result, StyleableFontDefinition currentableFontDefinition)
        {
            if (!currentableFontDefinition.Family.UseCurrent)
                currentableFontDefinition.Family.CopyTo(result.Family, false);
            if (!currentableFontDefinition.Size.UseCurrent)
                currentableFontDefinition.Size.CopyTo(result.Size, false);
            if (!currentableFontDefinition.Bold.UseCurrent)
                currentableFontDefinition.Bold.CopyTo(result.Bold, false);
            if (!currentableFontDefinition.Italic.UseCurrent)
                currentableFontDefinition.Italic.CopyTo(result.Italic, false);
            if (!currentableFontDefinition.Underline.UseCurrent)
                currentableFontDefinition.Underline.CopyTo(result.Underline, false);
            if (!currentableFontDefinition.Color.UseCurrent)
                currentableFontDefinition.Color.CopyTo(result.Color, false);
        }
    }
}
