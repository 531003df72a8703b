/*
 * Turns answers and rich-text paragraphs into what the Android layout shows. GetText formats a
 * field value as text in the current UI culture. Each versioned GetRichTextControl method wraps
 * one paragraph in a rich text of its own format and hands both to GetParagraphControl.
 * GetParagraphControl builds either a single label or a one-row grid of per-element controls,
 * taking columns and rows from Helper's pools and the Android context from Helper.Context.
 */
using System.Collections.Generic;
using System.Globalization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using GridUnit = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit;
using GridUnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnitType;
using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public static partial class AndroidConverter
    {
        /// <summary>
        /// The text a text box shows for an answer, in the device's culture: the inverse of
        /// ConvertClientTextToStandard. An empty answer shows nothing, a special answer its own text.
        /// </summary>
        public static string GetText(IDataValue value)
        {
            // Only a real response is formatted by type below. Null returns the empty string
            // before the untyped conversion is reached, so that conversion never receives null.
            if (value == null || value.AnswerStatus != AnswerStatus.Response)
            {
                return value == null ? string.Empty : Data.DataValues.Convert.ToUntypedString(value);
            }
            // The culture is read once, on the calling thread. The user-interface culture, not
            // CurrentCulture, sets the decimal separator of reals and the short date pattern of
            // dates.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            switch (value.DataType)
            {
                case DataType.String:
                    // Strings are returned as stored, with no culture applied.
                    return (value as IStringValue).Value;
                case DataType.Real:
                    return (value as IRealValue).Value.ToString(culture);
                case DataType.Date:
                    // Only the date part is shown, laid out by the culture's short date pattern;
                    // no time of day appears.
                    return (value as IDateValue).Value.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
                case DataType.Time:
                    // Times ignore the culture and use a 24-hour clock, with the hour unpadded and
                    // minutes and seconds at two digits, so 9:05:03 shows as "9:05:03" and
                    // 21:05:03 as "21:05:03".
                    return (value as ITimeValue).Value.ToString("H:mm:ss", CultureInfo.InvariantCulture);
            }
            // Any other data type in a response falls back to the same untyped text that special
            // answers get.
            return Data.DataValues.Convert.ToUntypedString(value);
        }

        // The paragraph versions differ only in the rich text that holds them.

        private static IHasMeasuredControl GetRichTextControl201606(IParagraph p, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            // The paragraph becomes the only element of a rich text of this version. The paragraph
            // itself is passed on too, because the grid path reads its runs directly.
            var text = new RichText201606 { TextElements = new List<RichTextElement201606> { p as Paragraph201606 } };
            return GetParagraphControl(p, text, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
        }

        private static IHasMeasuredControl GetRichTextControl201603(IParagraph p, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            var text = new RichText201603 { TextElements = new List<RichTextElement201603> { p as Paragraph201603 } };
            return GetParagraphControl(p, text, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
        }

        private static IHasMeasuredControl GetRichTextControl201511(IParagraph p, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            var text = new RichText201511 { TextElements = new List<RichTextElement201511> { p as Paragraph201511 } };
            return GetParagraphControl(p, text, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
        }

        private static IHasMeasuredControl GetRichTextControl8(IParagraph p, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            var text = new RichText8 { TextElements = new List<RichTextElement8> { p as Paragraph8 } };
            return GetParagraphControl(p, text, fontInfo, verticalTextAlignment, horizontalTextAlignment, colIndex, rowIndex, state, isLeftToRight);
        }

        /// <summary>
        /// A paragraph of text (and inline media) becomes one label. A paragraph with buttons,
        /// hyperlinks or shapes becomes a one-row grid with a column per element, its buttons and
        /// hyperlinks listed as the grid's action controls.
        /// </summary>
        private static IHasMeasuredControl GetParagraphControl(IParagraph p, IRichText text, FontInfo fontInfo,
            VerticalAlignment verticalTextAlignment, HorizontalAlignment horizontalTextAlignment, int colIndex, int rowIndex, RenderState state, bool isLeftToRight)
        {
            // The label path keeps the paragraph's whole rich text in one control, while the grid
            // path below splits it into one control per element.
            if (!Measurement.Util.ParagraphNeedsGrid(p))
            {
                var label = CreateRichTextTableTextControl(colIndex, rowIndex, verticalTextAlignment, horizontalTextAlignment, isLeftToRight);
                label.MeasuredControl.Text = text;
                SetTypeface(label, text, fontInfo);
                AddRichText(label, text, fontInfo);
                return label;
            }

            // The grid draws its context and pools from Helper, so Helper.Context, ColumnPool and
            // RowPool must be set before any paragraph that needs a grid is converted.
            var grid = new RichTextGrid(Helper.Context, null, Helper.ColumnPool, Helper.RowPool, state);
            // The grid itself takes the outer table cell given by colIndex and rowIndex; its
            // children below each use their own column and row 0.
            FillProperties(grid.MeasuredControl, colIndex, rowIndex);
            var controls = new List<IHasMeasuredControl>();
            foreach (IRun run in p.GetRuns())
            {
                foreach (IRunElement element in run.GetElements())
                {
                    // The column is the count of controls made so far, not the element's position,
                    // so skipped elements leave no gap: runs holding the text "Press", an empty
                    // text and a button put the text in column 0 and the button in column 1.
                    int column = controls.Count;
                    IHasMeasuredControl control = null;
                    if (element is IButtonElement)
                    {
                        var button = CreateRichTextTableButton(column, 0, isLeftToRight, element as IButtonElement);
                        // Only buttons and hyperlinks are added to ActionControls; shapes and text
                        // are laid out in the grid but not listed there.
                        grid.ActionControls.Add(button);
                        control = button;
                    }
                    else if (element is IHyperlinkElement)
                    {
                        var hyperlink = CreateRichTextTableHyperlink(column, 0, verticalTextAlignment, horizontalTextAlignment, isLeftToRight, element as IHyperlinkElement);
                        grid.ActionControls.Add(hyperlink);
                        control = hyperlink;
                    }
                    else if (element is IEllipseElement)
                    {
                        control = CreateRichTextTableEllipse(column, 0, isLeftToRight, element as IEllipseElement);
                    }
                    else if (element is IRectangleElement)
                    {
                        control = CreateRichTextTableRectangle(column, 0, isLeftToRight, element as IRectangleElement);
                    }
                    else if (element is ILineElement)
                    {
                        control = CreateRichTextTableLine(column, 0, isLeftToRight, element as ILineElement);
                    }
                    else if (element is ITextElement && !string.IsNullOrEmpty((element as ITextElement).Text))
                    {
                        var label = CreateRichTextTableTextControl(column, 0, verticalTextAlignment, horizontalTextAlignment, isLeftToRight);
                        // The run's font is used when it is a FontInfo, else the paragraph's font;
                        // AddRichText still receives the paragraph font.
                        IRichText elementText = Helper.CreateRichTextForString((element as ITextElement).Text, (run.GetFont() as FontInfo) ?? fontInfo);
                        label.MeasuredControl.Text = elementText;
                        AddRichText(label, elementText, fontInfo);
                        control = label;
                    }

                    if (control != null)
                    {
                        // Each child is parented to the measured grid, and Helper.CreateView later
                        // uses that parent to find the view that the child's view is added to.
                        control.MeasuredControl.Parent = grid.MeasuredGrid;
                        controls.Add(control);
                    }
                }
            }

            // Cells are indexed [column, row], with one row and one column per control. With no
            // controls the array is empty, so the grid gets no columns but still one row.
            var cells = new MeasuredGridCell[controls.Count, 1];
            for (int i = 0; i < controls.Count; i++)
            {
                MeasuredColumn measuredCol = Helper.ColumnPool.Acquire();
                // Each column, like the single row below, is Auto-sized and taken from Helper's
                // pool rather than newly created.
                measuredCol.Width = new GridUnit { UnitType = GridUnitType.Auto };
                grid.MeasuredGrid.Columns.Add(measuredCol);
                cells[i, 0] = new MeasuredGridCell();
                cells[i, 0].Controls.Add(controls[i].MeasuredControl);
            }
            MeasuredRow measuredRow = Helper.RowPool.Acquire();
            measuredRow.Height = new GridUnit { UnitType = GridUnitType.Auto };
            grid.MeasuredGrid.Rows.Add(measuredRow);
            // Cells are assigned after the columns and the row exist, so the array's dimensions
            // match the grid's column and row counts.
            grid.MeasuredGrid.Cells = cells;
            return grid;
        }
    }
}
