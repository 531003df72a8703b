/*
 * Converts a layout rich-text tree into one of six data-contract shapes, chosen by the entry point
 * the caller uses, from Convert for the oldest up to Convert6. Each entry point returns null for
 * null text and calls Maximize on the caller's text. It then walks elements, tables, rows, cells,
 * paragraphs, runs and run elements, and each level calls the same-version overload one level
 * down. Leaf values go through TypesConvert and click actions through ActionDataContractConvert.
 * Versions 1 to 5 take a horizontal alignment that is passed unchanged down to every paragraph.
 * The class keeps no state of its own.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

using LTS = PritaNor.Blaise.Layout.TextMarkup;
using RTS = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using LT = PritaNor.Blaise.Layout.Types;
using RT = PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using LA = PritaNor.Blaise.Layout.Actions;
using RA = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataConversion
{
    /// <summary>
    /// Each contract version has its own overload chain, from Convert up to Convert6. A change to
    /// one element kind usually has to be repeated in every version that supports that kind.
    /// </summary>
    public static class RichTextConvert
    {
        /// <summary>
        /// Version 6 entry point. Its elements may be paragraphs or tables, so no screen-level
        /// alignment is passed in, and null text maps to null.
        /// </summary>
        internal static RichText6 Convert6(LTS.RichText text)
        {
            // Null text gives a null result, which differs from text with no parsed elements: that
            // case still returns a RichText6 whose element list is empty. Every entry point in the
            // class keeps this same split, so callers must handle both a null result and an empty
            // list.
            if (text is null)
            {
                return null;
            }
            // Maximize runs before anything is read from the text, so MaxTabCount,
            // HasParsedElements and the elements below are read after it. This call acts on the
            // caller's object, not on a copy.
            text.Maximize();
            // RichText6 gets no MaxTabCount, and neither does RichText5. Only versions 1 to 4 copy
            // it, because only they keep tab elements in their runs.
            var result = new RichText6();
            // At this level each source element adds exactly one entry, in source order. There is
            // no null filtering here, unlike the run loops further down.
            var elements = new List<RichTextElement2>();
            // Without parsed elements the result still gets an empty, non-null element list, and
            // IsSimpleText keeps the contract's default value.
            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    elements.Add(Convert6(element));
                }
                result.IsSimpleText = text.IsSimpleText;
            }
            // TextElements is assigned only after the loop finishes. If any element conversion
            // throws, the exception leaves this method and no partly filled RichText6 is returned.
            result.TextElements = elements;
            return result;
        }

        /// <summary>
        /// Version 5 entry point. The alignment is handed down to every paragraph and table cell as
        /// the fallback for their own alignment.
        /// </summary>
        internal static RichText5 Convert5(LTS.RichText text, LT.HorizontalAlignment alignment)
        {
            if (text is null)
            {
                return null;
            }
            text.Maximize();
            var result = new RichText5();
            // Paragraph5 and Table results are both added to this one RichTextElement list. Tables
            // therefore stay inline among the paragraphs, in document order, instead of being
            // collected separately.
            var elements = new List<RichTextElement>();
            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    // The same alignment value reaches every paragraph, including those nested in
                    // table cells. The row and cell converters pass it on untouched, so a
                    // paragraph in the third row of a table gets the same fallback as a top-level
                    // paragraph.
                    elements.Add(Convert5(element, alignment));
                }
                result.IsSimpleText = text.IsSimpleText;
            }
            result.TextElements = elements;
            return result;
        }

        /// <summary>
        /// Versions 2 to 4 expect every top-level element to be a paragraph. The foreach cast
        /// throws InvalidCastException if a table appears.
        /// </summary>
        internal static RichText4 Convert4(LTS.RichText text, LT.HorizontalAlignment alignment)
        {
            if (text is null)
            {
                return null;
            }
            text.Maximize();
            // MaxTabCount is copied even when the text has no parsed elements. A result can
            // therefore have an empty Paragraphs list together with whatever MaxTabCount the
            // source reports.
            var result = new RichText4 { MaxTabCount = text.MaxTabCount };
            var paragraphs = new List<Paragraph4>();
            if (text.HasParsedElements)
            {
                // The explicit cast in this foreach fails at run time on any element that is not a
                // paragraph.
                foreach (LTS.Paragraph paragraph in text.RichTextElements)
                {
                    // Each source paragraph adds exactly one Paragraph4. If a table appears
                    // anywhere in the list, the cast exception propagates out of this method and
                    // no version 4 result is produced, so there is never partial output.
                    paragraphs.Add(Convert4(paragraph, alignment));
                }
                result.IsSimpleText = text.IsSimpleText;
            }
            result.Paragraphs = paragraphs;
            return result;
        }

        /// <summary>
        /// Version 3 entry point, with the same steps as version 4: null gives null, then Maximize,
        /// MaxTabCount, the HasParsedElements gate and paragraph-only conversion with the fallback
        /// alignment. The differences lie lower down, in the run elements, which use the version 3
        /// action mapping.
        /// </summary>
        internal static RichText3 Convert3(LTS.RichText text, LT.HorizontalAlignment alignment)
        {
            if (text is null)
            {
                return null;
            }
            text.Maximize();
            var result = new RichText3 { MaxTabCount = text.MaxTabCount };
            var paragraphs = new List<Paragraph3>();
            if (text.HasParsedElements)
            {
                foreach (LTS.Paragraph paragraph in text.RichTextElements)
                {
                    paragraphs.Add(Convert3(paragraph, alignment));
                }
                result.IsSimpleText = text.IsSimpleText;
            }
            result.Paragraphs = paragraphs;
            return result;
        }

        /// <summary>
        /// Version 2 entry point. Apart from the IsParsed gate it matches version 3, and
        /// MaxTabCount is still copied before and outside that gate.
        /// </summary>
        internal static RichText2 Convert2(LTS.RichText text, LT.HorizontalAlignment alignment)
        {
            if (text is null)
            {
                return null;
            }
            text.Maximize();
            var result = new RichText2 { MaxTabCount = text.MaxTabCount };
            var paragraphs = new List<Paragraph2>();
            // This version tests IsParsed where the others test HasParsedElements. The two flags
            // are read as they are and are not interchangeable here.
            if (text.IsParsed)
            {
                foreach (LTS.Paragraph paragraph in text.RichTextElements)
                {
                    paragraphs.Add(Convert2(paragraph, alignment));
                }
                result.IsSimpleText = text.IsSimpleText;
            }
            result.Paragraphs = paragraphs;
            return result;
        }

        /// <summary>
        /// The oldest contract carries no IsSimpleText flag, so only MaxTabCount and the paragraphs
        /// are copied.
        /// </summary>
        internal static RichText Convert(LTS.RichText text, LT.HorizontalAlignment alignment)
        {
            if (text is null)
            {
                return null;
            }
            text.Maximize();
            var result = new RichText { MaxTabCount = text.MaxTabCount };
            var paragraphs = new List<Paragraph>();
            if (text.HasParsedElements)
            {
                // The oldest version has the same paragraph-only cast as versions 2 to 4, so a
                // table in the text throws InvalidCastException here as well.
                foreach (LTS.Paragraph paragraph in text.RichTextElements)
                {
                    paragraphs.Add(Convert(paragraph, alignment));
                }
            }
            // Paragraphs is always a non-null list. For text without parsed elements the result
            // holds only MaxTabCount and an empty list.
            result.Paragraphs = paragraphs;
            return result;
        }

        #region Local

        /// <summary>
        /// Elements that are not paragraphs are treated as tables. The as-cast yields null for any
        /// other kind, and the table converter then reads its members.
        /// </summary>
        private static RichTextElement2 Convert6(LTS.RichTextElement element)
        {
            if (element is LTS.Paragraph paragraph)
            {
                return Convert6(paragraph);
            }
            return Convert6(element as LTS.Table);
        }

        /// <summary>
        /// Same dispatch as version 6: anything not a paragraph goes down the table path.
        /// </summary>
        private static RichTextElement Convert5(LTS.RichTextElement element, LT.HorizontalAlignment alignment)
        {
            if (element is LTS.Paragraph paragraph)
            {
                return Convert5(paragraph, alignment);
            }
            return Convert5(element as LTS.Table, alignment);
        }

        /// <summary>
        /// Version 6 tables use the Convert2 background mapping. Version 5 tables use the plain
        /// Convert mapping, which produces the older background type.
        /// </summary>
        private static Table2 Convert6(LTS.Table table, LT.HorizontalAlignment alignment)
        {
            // Apart from the background, the border, grid and margin values go through the same
            // TypesConvert overloads as in version 5. GridWidth is copied as a raw number with no
            // conversion.
            var result = new Table2
            {
                Background = TypesConvert.Convert2(table.Background),
                BorderColor = TypesConvert.Convert(table.BorderColor),
                BorderWidth = TypesConvert.Convert(table.BorderWidth),
                Grid = TypesConvert.Convert(table.Grid),
                GridColor = TypesConvert.Convert(table.GridColor),
                GridWidth = table.GridWidth,
                Margin = TypesConvert.Convert(table.Margin)
            };

            // Rows are converted in source order and receive the fallback alignment the table was
            // given. A table with no rows yields an empty, non-null Rows list.
            var rows = new List<TableRow2>();
            foreach (var row in table.Rows)
            {
                rows.Add(Convert6(row, alignment));
            }
            result.Rows = rows;
            var columns = new List<TableColumn2>();
            // Columns come from GetColumns rather than from the rows. Each cell's ColumnIndex and
            // ColSpan refer back to this column list.
            foreach (var column in table.GetColumns())
            {
                // A column carries only width and background. Rows and columns are converted
                // independently, so the column count is whatever GetColumns returns. It is not
                // derived from the cells or from their spans.
                columns.Add(Convert6(column));
            }
            result.Columns = columns;

            return result;
        }

        /// <summary>
        /// Version 5 table, filled field by field like Table2, with TableRow, TableCell and
        /// TableColumn children in place of the version 6 types.
        /// </summary>
        private static Table Convert5(LTS.Table table, LT.HorizontalAlignment alignment)
        {
            var result = new Table
            {
                Background = TypesConvert.Convert(table.Background),
                BorderColor = TypesConvert.Convert(table.BorderColor),
                BorderWidth = TypesConvert.Convert(table.BorderWidth),
                Grid = TypesConvert.Convert(table.Grid),
                GridColor = TypesConvert.Convert(table.GridColor),
                GridWidth = table.GridWidth,
                Margin = TypesConvert.Convert(table.Margin)
            };

            var rows = new List<TableRow>();
            foreach (var row in table.Rows)
            {
                rows.Add(Convert5(row, alignment));
            }
            result.Rows = rows;
            var columns = new List<TableColumn>();
            foreach (var column in table.GetColumns())
            {
                // Columns are taken from GetColumns here as well, so version 5 and version 6
                // tables get the same column count for the same source table.
                columns.Add(Convert5(column));
            }
            result.Columns = columns;

            return result;
        }

        /// <summary>
        /// Version 6 column: the width goes through TypesConvert.Convert and the background through
        /// Convert2, matching the version 6 table, row and cell backgrounds.
        /// </summary>
        private static TableColumn2 Convert6(LTS.TableColumn column)
        {
            return new TableColumn2
            {
                Width = TypesConvert.Convert(column.Width),
                Background = TypesConvert.Convert2(column.Background)
            };
        }

        /// <summary>
        /// Version 5 column: the same two fields as version 6, but the background uses the plain
        /// Convert overload.
        /// </summary>
        private static TableColumn Convert5(LTS.TableColumn column)
        {
            return new TableColumn
            {
                Width = TypesConvert.Convert(column.Width),
                Background = TypesConvert.Convert(column.Background)
            };
        }

        private static TableRow2 Convert6(LTS.TableRow row, LT.HorizontalAlignment alignment)
        {
            // A row's background is its only own property, and all other styling lives on the
            // table or the cells. Cells are added one per source cell in source order, and an
            // empty row gives an empty, non-null Cells list.
            var result = new TableRow2 { Background = TypesConvert.Convert2(row.Background) };

            var cells = new List<TableCell2>();
            foreach (var cell in row.Cells)
            {
                cells.Add(Convert6(cell, alignment));
            }
            result.Cells = cells;

            return result;
        }

        private static TableRow Convert5(LTS.TableRow row, LT.HorizontalAlignment alignment)
        {
            // Version 5 row: the same shape as version 6, with the plain background converter and
            // version 5 cells.
            var result = new TableRow { Background = TypesConvert.Convert(row.Background) };

            var cells = new List<TableCell>();
            foreach (var cell in row.Cells)
            {
                cells.Add(Convert5(cell, alignment));
            }
            result.Cells = cells;

            return result;
        }

        /// <summary>
        /// Span and column index are copied unchanged. Cell paragraphs inherit the same fallback
        /// alignment as top-level paragraphs.
        /// </summary>
        private static TableCell2 Convert6(LTS.TableCell cell, LT.HorizontalAlignment alignment)
        {
            // VerticalTextAlignment is converted once per cell. Horizontal alignment does not
            // appear here; it comes from the fallback passed down, combined with each paragraph's
            // own value. As an example, a cell with ColumnIndex 1, ColSpan 2 and RowSpan 1 arrives
            // with exactly those three numbers.
            var result = new TableCell2
            {
                Background = TypesConvert.Convert2(cell.Background),
                BorderColor = TypesConvert.Convert(cell.BorderColor),
                BorderWidth = TypesConvert.Convert(cell.BorderWidth),
                ColSpan = cell.ColSpan,
                RowSpan = cell.RowSpan,
                ColumnIndex = cell.ColumnIndex,
                Margin = TypesConvert.Convert(cell.Margin),
                VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
            };

            var paragraphs = new List<Paragraph6>();
            // Cell content goes straight through the paragraph overload, with no
            // paragraph-or-table dispatch. In the contract, a cell's content is therefore a flat
            // list of Paragraph6, one per source paragraph.
            foreach (var paragraph in cell.Paragraphs)
            {
                paragraphs.Add(Convert6(paragraph, alignment));
            }
            result.Paragraphs = paragraphs;

            return result;
        }

        private static TableCell Convert5(LTS.TableCell cell, LT.HorizontalAlignment alignment)
        {
            // Version 5 cell: the same field set as TableCell2, with the plain background
            // converter and Paragraph5 content.
            var result = new TableCell
            {
                Background = TypesConvert.Convert(cell.Background),
                BorderColor = TypesConvert.Convert(cell.BorderColor),
                BorderWidth = TypesConvert.Convert(cell.BorderWidth),
                ColSpan = cell.ColSpan,
                RowSpan = cell.RowSpan,
                ColumnIndex = cell.ColumnIndex,
                Margin = TypesConvert.Convert(cell.Margin),
                VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
            };

            var paragraphs = new List<Paragraph5>();
            foreach (var paragraph in cell.Paragraphs)
            {
                paragraphs.Add(Convert5(paragraph, alignment));
            }
            result.Paragraphs = paragraphs;

            return result;
        }

        /// <summary>
        /// The paragraph alignment is resolved from the passed fallback together with the
        /// paragraph's own value. Version 5 and later carry no TabCount, matching the dropped tab
        /// elements.
        /// </summary>
        private static Paragraph6 Convert6(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            var result = new Paragraph6
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            // Each source run yields exactly one Run6, even when all of its elements are dropped.
            // A paragraph with no runs gets an empty, non-null Runs list.
            var runs = new List<Run6>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert6(run));
            }
            result.Runs = runs;

            return result;
        }

        private static Paragraph5 Convert5(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            // Version 5 paragraph: like version 6, it copies IndentLevel and resolves the
            // alignment from the fallback and the paragraph's own value, and TabCount is not read.
            var result = new Paragraph5
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel
            };

            var runs = new List<Run5>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert5(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Versions 2 to 4 keep TabCount alongside tab elements. Together with the text's
        /// MaxTabCount, this lets tab stops be laid out.
        /// </summary>
        private static Paragraph4 Convert4(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            // TabCount is copied unchanged from the source paragraph. It is not recomputed from
            // the tab elements that the runs below carry.
            var result = new Paragraph4
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run4>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert4(run));
            }
            result.Runs = runs;

            return result;
        }

        private static Paragraph3 Convert3(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            // Version 3 paragraph: the same three fields as version 4. Only the run and element
            // types below differ.
            var result = new Paragraph3
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run3>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert3(run));
            }
            result.Runs = runs;

            return result;
        }

        private static Paragraph2 Convert2(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            // Version 2 paragraph: TabCount and IndentLevel are copied as in versions 3 and 4.
            var result = new Paragraph2
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run2>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert2(run));
            }
            result.Runs = runs;

            return result;
        }

        private static Paragraph Convert(LTS.Paragraph paragraph, LT.HorizontalAlignment alignment)
        {
            // The oldest paragraph also keeps TabCount, like versions 2 to 4. Its runs go through
            // the run converter that filters out hyperlinks.
            var result = new Paragraph
            {
                Alignment = TypesConvert.Convert(alignment, paragraph.Alignment),
                IndentLevel = paragraph.IndentLevel,
                TabCount = paragraph.TabCount
            };

            var runs = new List<Run>();
            foreach (var run in paragraph.Runs)
            {
                runs.Add(Convert(run));
            }
            result.Runs = runs;

            return result;
        }

        /// <summary>
        /// Font is converted once per run and applies to every element in it. A run whose elements
        /// are all filtered out still yields a Run6 with an empty list.
        /// </summary>
        private static Run6 Convert6(LTS.Run run)
        {
            var result = new Run6 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement6>();
            foreach (var element in run.Elements)
            {
                // Tabs are the only kind that returns null in version 6. For example, the elements
                // Literal, Tab, Tab, Literal yield a run with two TextElement6 entries, and both
                // tabs are gone.
                var conv = Convert6(element);
                if (conv != null)
                {
                    elements.Add(conv);
                }
            }
            result.Elements = elements;

            return result;
        }

        private static Run5 Convert5(LTS.Run run)
        {
            var result = new Run5 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement5>();
            foreach (var element in run.Elements)
            {
                // Same null filtering as version 6. For example, Literal, Tab, Image becomes a
                // two-entry list holding the text and then the image.
                var conv = Convert5(element);
                if (conv != null)
                {
                    elements.Add(conv);
                }
            }
            result.Elements = elements;

            return result;
        }

        /// <summary>
        /// Unlike versions 5 and 6, this loop adds every result without a null check. That is fine
        /// only while Convert4 returns an element for every kind it accepts.
        /// </summary>
        private static Run4 Convert4(LTS.Run run)
        {
            var result = new Run4 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement4>();
            foreach (var element in run.Elements)
            {
                // Elements map one to one here. For example, Literal, Tab, Literal becomes three
                // entries, with the tab as a TabElement4 that keeps its Count. A shape or button
                // anywhere in the run throws, and no Run4 is produced.
                elements.Add(Convert4(element));
            }
            result.Elements = elements;

            return result;
        }

        private static Run3 Convert3(LTS.Run run)
        {
            var result = new Run3 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement3>();
            foreach (var element in run.Elements)
            {
                // Version 3 maps one to one like version 4. Any shape or button in the run makes
                // the whole conversion throw.
                elements.Add(Convert3(element));
            }
            result.Elements = elements;

            return result;
        }

        private static Run2 Convert2(LTS.Run run)
        {
            var result = new Run2 { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement2>();
            foreach (var element in run.Elements)
            {
                // Version 2 maps one to one as well, and every element kind outside its switch
                // throws.
                elements.Add(Convert2(element));
            }
            result.Elements = elements;

            return result;
        }

        private static Run Convert(LTS.Run run)
        {
            var result = new Run { Font = TypesConvert.Convert(run.FontDefinition) };

            var elements = new List<RunElement>();
            foreach (var element in run.Elements)
            {
                // The oldest contract has no hyperlink element, so hyperlinks are filtered out
                // before conversion. Without this filter they would reach the default case and
                // throw.
                if (element.Kind != LTS.ElementKind.Hyperlink)
                {
                    // Example: Literal, Hyperlink, Image gives two entries, the text and then the
                    // image. The filter tests Kind, so an element is dropped by its declared kind
                    // and not by its class.
                    elements.Add(Convert(element));
                }
            }
            result.Elements = elements;

            return result;
        }

        private static RunElement6 Convert6(LTS.RunElement element)
        {
            // Each switch in this class dispatches on Kind and then uses an as-cast. Kind must
            // match the element's concrete class: on a mismatch the as-cast yields null, and the
            // next member read throws NullReferenceException.
            switch (element.Kind)
            {
                // Version 6 drops tabs: it returns null here, and the run loop skips nulls, so tab
                // stops never reach this contract. Any new kind that returns null is dropped the
                // same way.
                case LTS.ElementKind.Tab:
                    return null;
                case LTS.ElementKind.Literal:
                // TextValue is serialized exactly like plain Text. Both are read as a TextElement,
                // so any distinction between them is not kept in the contract.
                case LTS.ElementKind.TextValue:
                    return new TextElement6 { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        // Height, Width, Source, Opacity and Uri are copied raw, and only Stretch
                        // and the click action go through converters. The click action is read
                        // through GetOnClick and mapped by ActionDataContractConvert.Convert4,
                        // which versions 4, 5 and 6 share.
                        var image = element as LTS.ImageElement;
                        // Version 4 and later image elements carry opacity, stretch, link target
                        // and click action. Versions 2 and earlier keep only size and source.
                        return new ImageElement6
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source,
                            Opacity = image.Opacity,
                            Stretch = TypesConvert.Convert(image.Stretch),
                            Uri = image.Uri,
                            OnClick = ActionDataContractConvert.Convert4(image.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Hyperlink:
                    {
                        // Background is read through a getter. Version 6 maps it with Convert2 and
                        // earlier versions with Convert.
                        var hyperlink = element as LTS.HyperlinkElement;
                        // Uri and Text are copied as they are, and the click action goes through
                        // the same version 4 action mapping as images.
                        return new HyperlinkElement6
                        {
                            Background = TypesConvert.Convert2(hyperlink.GetBackground()),
                            Uri = hyperlink.Uri,
                            Text = hyperlink.Text,
                            OnClick = ActionDataContractConvert.Convert4(hyperlink.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Ellipse:
                    {
                        var ellipse = element as LTS.EllipseElement;
                        // Version 6 shapes are built from the suffix-2 shape types. Unlike an
                        // image, a shape's Height and Width pass through TypesConvert, while
                        // StrokeWidth is copied raw.
                        return new EllipseElement2
                        {
                            StrokeColor = TypesConvert.Convert(ellipse.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(ellipse.GetStrokeStyle()),
                            StrokeWidth = ellipse.GetStrokeWidth(),
                            Height = TypesConvert.Convert(ellipse.GetHeight()),
                            Width = TypesConvert.Convert(ellipse.GetWidth()),
                            Background = TypesConvert.Convert2(ellipse.GetBackground())
                        };
                    }
                case LTS.ElementKind.Line:
                    {
                        var line = element as LTS.LineElement;
                        // A line has Orientation in place of a background, so no Background is set
                        // on the result.
                        return new LineElement2
                        {
                            StrokeColor = TypesConvert.Convert(line.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(line.GetStrokeStyle()),
                            StrokeWidth = line.GetStrokeWidth(),
                            Height = TypesConvert.Convert(line.GetHeight()),
                            Width = TypesConvert.Convert(line.GetWidth()),
                            Orientation = TypesConvert.Convert(line.GetOrientation())
                        };
                    }
                case LTS.ElementKind.Rectangle:
                    {
                        var rectangle = element as LTS.RectangleElement;
                        // A rectangle takes the ellipse's field set and adds CornerRadius.
                        return new RectangleElement2
                        {
                            StrokeColor = TypesConvert.Convert(rectangle.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(rectangle.GetStrokeStyle()),
                            StrokeWidth = rectangle.GetStrokeWidth(),
                            Height = TypesConvert.Convert(rectangle.GetHeight()),
                            Width = TypesConvert.Convert(rectangle.GetWidth()),
                            Background = TypesConvert.Convert2(rectangle.GetBackground()),
                            CornerRadius = TypesConvert.Convert(rectangle.GetCornerRadius())
                        };
                    }
                // Buttons exist only from version 5 on. The button caption is itself rich text and
                // goes through the full version 6 text conversion.
                case LTS.ElementKind.Button:
                    {
                        var button = element as LTS.ButtonElement;
                        // A null caption from GetText gives a null Text, because the entry point
                        // returns null for null text. A non-null caption is maximized in place,
                        // just like top-level text. No fallback alignment is handed to the caption
                        // here. The button's HorizontalTextAlignment is converted only as its own
                        // field.
                        return new ButtonElement2
                        {
                            Background = TypesConvert.Convert2(button.GetBackground()),
                            BorderColor = TypesConvert.Convert(button.GetBorderColor()),
                            BorderWidth = button.GetBorderWidth(),
                            CornerRadius = TypesConvert.Convert(button.GetCornerRadius()),
                            Height = TypesConvert.Convert(button.GetHeight()),
                            Width = TypesConvert.Convert(button.GetWidth()),
                            HorizontalTextAlignment = TypesConvert.Convert(button.GetHorizontalTextAlignment()),
                            VerticalTextAlignment = TypesConvert.Convert(button.GetVerticalTextAlignment()),
                            TextMargin = TypesConvert.Convert(button.GetTextMargin()),
                            Text = Convert6(button.GetText()),
                            OnClick = ActionDataContractConvert.Convert4(button.GetOnClick())
                        };
                    }
                // Unknown kinds throw NotImplementedException instead of being skipped, so a new
                // layout element kind fails loudly until it has a case here.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        private static RunElement5 Convert5(LTS.RunElement element)
        {
            switch (element.Kind)
            {
                // Version 5 drops tabs the same way as version 6. Its run loop filters the null,
                // so the element list can end up shorter than the source run.
                case LTS.ElementKind.Tab:
                    return null;
                case LTS.ElementKind.Literal:
                case LTS.ElementKind.TextValue:
                    // TextValue shares the Literal branch here, exactly as in version 6.
                    return new TextElement5 { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        var image = element as LTS.ImageElement;
                        // The version 5 image has the same fields and converters as version 6,
                        // including the version 4 action mapping.
                        return new ImageElement5
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source,
                            Opacity = image.Opacity,
                            Stretch = TypesConvert.Convert(image.Stretch),
                            Uri = image.Uri,
                            OnClick = ActionDataContractConvert.Convert4(image.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Hyperlink:
                    {
                        var hyperlink = element as LTS.HyperlinkElement;
                        // The version 5 hyperlink differs from version 6 only in its background
                        // converter, the plain Convert overload.
                        return new HyperlinkElement5
                        {
                            Background = TypesConvert.Convert(hyperlink.GetBackground()),
                            Uri = hyperlink.Uri,
                            Text = hyperlink.Text,
                            OnClick = ActionDataContractConvert.Convert4(hyperlink.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Ellipse:
                    {
                        var ellipse = element as LTS.EllipseElement;
                        // Version 5 shapes use the shape types without a suffix and the plain
                        // background converter. Otherwise their fields match version 6.
                        return new EllipseElement
                        {
                            StrokeColor = TypesConvert.Convert(ellipse.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(ellipse.GetStrokeStyle()),
                            StrokeWidth = ellipse.GetStrokeWidth(),
                            Height = TypesConvert.Convert(ellipse.GetHeight()),
                            Width = TypesConvert.Convert(ellipse.GetWidth()),
                            Background = TypesConvert.Convert(ellipse.GetBackground())
                        };
                    }
                case LTS.ElementKind.Line:
                    {
                        var line = element as LTS.LineElement;
                        return new LineElement
                        {
                            StrokeColor = TypesConvert.Convert(line.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(line.GetStrokeStyle()),
                            StrokeWidth = line.GetStrokeWidth(),
                            Height = TypesConvert.Convert(line.GetHeight()),
                            Width = TypesConvert.Convert(line.GetWidth()),
                            Orientation = TypesConvert.Convert(line.GetOrientation())
                        };
                    }
                case LTS.ElementKind.Rectangle:
                    {
                        var rectangle = element as LTS.RectangleElement;
                        return new RectangleElement
                        {
                            StrokeColor = TypesConvert.Convert(rectangle.GetStrokeColor()),
                            StrokeStyle = TypesConvert.Convert(rectangle.GetStrokeStyle()),
                            StrokeWidth = rectangle.GetStrokeWidth(),
                            Height = TypesConvert.Convert(rectangle.GetHeight()),
                            Width = TypesConvert.Convert(rectangle.GetWidth()),
                            Background = TypesConvert.Convert(rectangle.GetBackground()),
                            CornerRadius = TypesConvert.Convert(rectangle.GetCornerRadius())
                        };
                    }
                case LTS.ElementKind.Button:
                    {
                        var button = element as LTS.ButtonElement;
                        // The caption goes through the version 5 entry point with the button's own
                        // horizontal text alignment as its fallback. Caption paragraphs are
                        // therefore aligned relative to the button, not to the paragraph that
                        // contains the button.
                        return new ButtonElement
                        {
                            Background = TypesConvert.Convert(button.GetBackground()),
                            BorderColor = TypesConvert.Convert(button.GetBorderColor()),
                            BorderWidth = button.GetBorderWidth(),
                            CornerRadius = TypesConvert.Convert(button.GetCornerRadius()),
                            Height = TypesConvert.Convert(button.GetHeight()),
                            Width = TypesConvert.Convert(button.GetWidth()),
                            HorizontalTextAlignment = TypesConvert.Convert(button.GetHorizontalTextAlignment()),
                            VerticalTextAlignment = TypesConvert.Convert(button.GetVerticalTextAlignment()),
                            TextMargin = TypesConvert.Convert(button.GetTextMargin()),
                            Text = Convert5(button.GetText(), button.GetHorizontalTextAlignment()),
                            OnClick = ActionDataContractConvert.Convert4(button.GetOnClick())
                        };
                    }
                default:
                    // Unknown kinds throw here just as in version 6, so nothing is skipped
                    // silently apart from tabs.
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Version 4 element converter: it keeps tabs, maps text, image and hyperlink, and rejects
        /// the three shapes by name. Buttons have no case here, reach the default and throw.
        /// </summary>
        private static RunElement4 Convert4(LTS.RunElement element)
        {
            switch (element.Kind)
            {
                case LTS.ElementKind.Tab:
                    // Up to version 4, tabs are kept as explicit elements carrying their repeat
                    // Count.
                    return new TabElement4 { Count = (element as LTS.TabElement).Count };
                case LTS.ElementKind.Literal:
                case LTS.ElementKind.TextValue:
                    // Literal and TextValue collapse into one TextElement4, as in every other
                    // version.
                    return new TextElement4 { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        var image = element as LTS.ImageElement;
                        // The image fields and the version 4 action mapping are the same as in
                        // versions 5 and 6.
                        return new ImageElement4
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source,
                            Opacity = image.Opacity,
                            Stretch = TypesConvert.Convert(image.Stretch),
                            Uri = image.Uri,
                            OnClick = ActionDataContractConvert.Convert4(image.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Hyperlink:
                    {
                        var hyperlink = element as LTS.HyperlinkElement;
                        // The hyperlink keeps its background, Uri, text and click action, with the
                        // background mapped by the plain Convert overload.
                        return new HyperlinkElement4
                        {
                            Background = TypesConvert.Convert(hyperlink.GetBackground()),
                            Uri = hyperlink.Uri,
                            Text = hyperlink.Text,
                            OnClick = ActionDataContractConvert.Convert4(hyperlink.GetOnClick())
                        };
                    }
                // Shapes exist in the layout model but version 4 has no contract for them. A run
                // holding a rectangle, ellipse or line makes the whole version 4 conversion throw
                // rather than silently losing the shape.
                case LTS.ElementKind.Rectangle:
                    throw new NotImplementedException("Rectangle is not implemented yet");
                case LTS.ElementKind.Ellipse:
                    throw new NotImplementedException("Ellipse is not implemented yet");
                case LTS.ElementKind.Line:
                    throw new NotImplementedException("Line is not implemented yet");
                default:
                    // Buttons, and any kind added later, end up here.
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Version 3 differs from version 4 in two ways. Image and hyperlink clicks use the version
        /// 3 action mapping, and shapes have no named cases, so they throw only the generic
        /// message.
        /// </summary>
        private static RunElement3 Convert3(LTS.RunElement element)
        {
            switch (element.Kind)
            {
                case LTS.ElementKind.Tab:
                    // The tab Count is copied unchanged. A source tab with Count 3 stays one
                    // element with Count 3 and is not split into three elements.
                    return new TabElement3 { Count = (element as LTS.TabElement).Count };
                case LTS.ElementKind.Literal:
                case LTS.ElementKind.TextValue:
                    return new TextElement3 { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        var image = element as LTS.ImageElement;
                        // Version 3 images already keep opacity, stretch and Uri, but their clicks
                        // go through ActionDataContractConvert.Convert3.
                        return new ImageElement3
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source,
                            Opacity = image.Opacity,
                            Stretch = TypesConvert.Convert(image.Stretch),
                            Uri = image.Uri,
                            OnClick = ActionDataContractConvert.Convert3(image.GetOnClick())
                        };
                    }
                case LTS.ElementKind.Hyperlink:
                    {
                        var hyperlink = element as LTS.HyperlinkElement;
                        // The version 3 hyperlink uses the plain background converter and the
                        // version 3 action mapping.
                        return new HyperlinkElement3
                        {
                            Background = TypesConvert.Convert(hyperlink.GetBackground()),
                            Uri = hyperlink.Uri,
                            Text = hyperlink.Text,
                            OnClick = ActionDataContractConvert.Convert3(hyperlink.GetOnClick())
                        };
                    }
                // Version 3 knows only tab, text, image and hyperlink. Shapes and buttons fall
                // through to the default case and throw.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Version 2 keeps tab, text, image and hyperlink. Images shrink to height, width and
        /// source, and hyperlink clicks go through the version 2 action mapping.
        /// </summary>
        private static RunElement2 Convert2(LTS.RunElement element)
        {
            switch (element.Kind)
            {
                case LTS.ElementKind.Tab:
                    return new TabElement2 { Count = (element as LTS.TabElement).Count };
                case LTS.ElementKind.Literal:
                case LTS.ElementKind.TextValue:
                    return new TextElement2 { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        var image = element as LTS.ImageElement;
                        // No opacity, stretch, Uri or click action is carried for a version 2
                        // image, so those source values are not read here.
                        return new ImageElement2
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source
                        };
                    }
                case LTS.ElementKind.Hyperlink:
                    {
                        var hyperlink = element as LTS.HyperlinkElement;
                        // The hyperlink type here has no version suffix, and this is the only
                        // place in the class that creates it.
                        return new HyperlinkElement
                        {
                            Background = TypesConvert.Convert(hyperlink.GetBackground()),
                            Uri = hyperlink.Uri,
                            Text = hyperlink.Text,
                            OnClick = ActionDataContractConvert.Convert2(hyperlink.GetOnClick())
                        };
                    }
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Oldest element converter: only tab, text and image have cases here.
        /// </summary>
        private static RunElement Convert(LTS.RunElement element)
        {
            switch (element.Kind)
            {
                case LTS.ElementKind.Tab:
                    // As in versions 2 to 4, Count is copied unchanged and one source tab stays
                    // one element.
                    return new TabElement { Count = (element as LTS.TabElement).Count };
                case LTS.ElementKind.Literal:
                case LTS.ElementKind.TextValue:
                    return new TextElement { Text = (element as LTS.TextElement).Text };
                case LTS.ElementKind.Image:
                    {
                        var image = element as LTS.ImageElement;
                        // The same three image fields as in version 2, written into the oldest
                        // ImageElement type.
                        return new ImageElement
                        {
                            Height = image.Height,
                            Width = image.Width,
                            Source = image.Source
                        };
                    }
                // Anything other than tab, text or image throws here. Hyperlinks are screened out
                // by the caller, so they never arrive.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }
        #endregion
    }
}
