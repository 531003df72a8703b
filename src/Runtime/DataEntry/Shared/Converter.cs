/*
 * Turns a control's rich text into a layout the renderer can show. IsSimpleText decides whether
 * the text is plain. If it is, GetRichTextControl returns the control itself. Otherwise it builds
 * a Grid8 that takes the control's placement through CreateGrid and has one auto row per top-level
 * text element. Text and break runs go into a TextControl8, and buttons become Button8 controls in
 * extra auto columns. The remaining helpers copy colors, fonts, runs and button settings from
 * data-contract interfaces into the concrete types.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
    using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
    using IHasGetBackground = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetBackground;
    using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;

    /// <summary>
    /// Conversions for converting the Runtime's data contract objects to the full Layout Types
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Returns false as soon as it meets a table or a run element of a line, shape, image,
        /// button, hyperlink or audio kind. Text and any other kinds pass, and a text with no
        /// elements counts as simple.
        /// </summary>
        public static bool IsSimpleText(IRichText richText)
        {
            bool isSimpleText = true;
            foreach (IRichTextElement element in richText.GetTextElements())
            {
                if (element is ITable)
                {
                    return false;
                }
                if (element is IParagraph)
                {
                    IParagraph paragraph = element as IParagraph;
                    foreach (IRun run in paragraph.GetRuns())
                    {
                        foreach (IRunElement runElement in run.GetElements())
                        {
                            switch (ControlFactory.GetElementKind(runElement))
                            {
                                case ElementKind201606.Text:
                                    //do nothing, just keep processing it
                                    break;
                                case ElementKind201606.Line:
                                case ElementKind201606.Rectangle:
                                case ElementKind201606.Ellipse:
                                case ElementKind201606.Image:
                                case ElementKind201606.Button:
                                case ElementKind201606.Hyperlink:
                                case ElementKind201606.AudioControl:
                                    return false;
                            }
                        }
                    }//run
                }

            }

            return isSimpleText;
        }

        /// <summary>
        /// Returns the control unchanged when its text is simple, and null when the control or its
        /// text is null. Otherwise it returns a new grid that stands in the control's place.
        /// Buttons found in the text are passed back through this method, so a button whose own
        /// text is complex becomes a nested grid.
        /// </summary>
        public static IBaseControl GetRichTextControl(IBaseControl baseControl)
        {
            IGrid grid = null;

            if (baseControl != null)
            {
                IRichText richText = (baseControl as IHasGetText).GetText();

                if (richText != null)
                {
                    if (ControlFactory.IsSimpleText(richText) && richText.GetTextElements().Count() == 1)
                    {
                        return baseControl;
                    }
                    if (Converter.IsSimpleText(richText))
                    {
                        return baseControl;
                    }

                    // When the control has a font, it becomes the font of each generated text
                    // control; otherwise CreateRichText falls back to an empty font definition.
                    IHasFont baseControlHasFont = baseControl as IHasFont;
                    IFontInfo fontInfo = null;
                    if (baseControlHasFont != null && baseControlHasFont.Font != null)
                    {
                        fontInfo = baseControlHasFont.Font;
                    }

                    List<IRichTextElement> elements = richText.GetTextElements().ToList();
                    int count = elements.Count;
                    // The grid takes the control's span, position, alignment, size and background,
                    // so it occupies the same cell the control did.
                    grid = CreateGrid(baseControl);

                    //iterate ITextElement
                    List<GridUnit> columns = new List<GridUnit>();
                    List<GridUnit> rows = new List<GridUnit>();
                    List<BaseControl8> children = new List<BaseControl8>();
                    // One auto-sized row per top-level element: the element at index c is placed
                    // in row c.
                    for (int i = 0; i < count; i++)
                    {
                        GridUnit row = new GridUnit() { UnitType = GridUnitType.Auto };
                        rows.Add(row);
                    }
                    // Column 0 holds text, and each button adds another auto column.
                    columns.Add(new GridUnit() { UnitType = GridUnitType.Auto });

                    // Column for the next control; it is reset to 0 at the start of each paragraph
                    // and advanced by each button.
                    int textControlIndex = 0;

                    // The text control and its run list are created on the first text or break run
                    // and kept for the rest of the method, so later text runs are appended to this
                    // same list.
                    ITextControl textControl = null;
                    List<RunElement8> textRuns = null;

                    for (int c = 0; c < count; c++)
                    {
                        IRichTextElement element = elements[c];

                        if (element is ITable)
                        {
                            IGrid gridElement = Convert(element as ITable);
                            if (gridElement != null)
                            {
                                gridElement.ColumnIndex = textControlIndex;
                                gridElement.RowIndex = c;
                            }
                        }
                        else
                        {
                            IParagraph paragraph = element as IParagraph;
                            if (paragraph != null)
                            {
                                textControlIndex = 0;

                                List<IRun> runs = paragraph.GetRuns().ToList();
                                int runCount = runs.Count;
                                IRun run;
                                for (int r = 0; r < runCount; r++)
                                {
                                    run = runs[r];

                                    List<IRunElement> runElements = run.GetElements().ToList();
                                    int runElemementCount = runElements.Count;
                                    for (int e = 0; e < runElemementCount; e++)
                                    {

                                        IRunElement runElement = runElements[e];

                                        switch (ControlFactory.GetElementKind(runElement))
                                        {
                                            // Example: a paragraph holding text "A", a button,
                                            // then text "B" gives a text control at column 0, row
                                            // 0 with runs A and B. The button sits at column 1,
                                            // row 0, and the grid has two columns.
                                            case ElementKind201606.Text:
                                            case ElementKind201606.BreakElement:

                                                if (textControl == null)
                                                {
                                                    textControl = Converter.CreateTextControl(textControlIndex, c);
                                                    textRuns = new List<RunElement8>();
                                                    SetText(textControl as TextControl8, fontInfo, textRuns);
                                                    children.Add(textControl as BaseControl8);
                                                }
                                                Converter.AddRunElement(textRuns, runElement as RunElement8);
                                                break;

                                            case ElementKind201606.Button:
                                                // Before the button is placed, the text control's
                                                // rich text is rebuilt from the runs gathered so
                                                // far.
                                                if (textControl != null)
                                                {
                                                    SetText(textControl as TextControl8, fontInfo, textRuns);
                                                }

                                                IButton button = Convert(runElement as IButtonElement);
                                                // GetRichTextControl returns null when the button
                                                // has no text, so the plain button is used then.
                                                IBaseControl control = GetRichTextControl(button) ?? button;

                                                columns.Add(new GridUnit() { UnitType = GridUnitType.Auto });
                                                textControlIndex++;
                                                control.ColumnIndex = textControlIndex;
                                                control.RowIndex = c;
                                                control.ColSpan = 1;
                                                control.RowSpan = 1;
                                                children.Add(control as BaseControl8);

                                                break;
                                            default:
                                                break;

                                        }
                                    }
                                }
                            }

                        }
                    }
                    // The arrays are built only after every element is seen, because buttons keep
                    // adding columns during the walk.
                    grid.Columns = columns.ToArray();
                    grid.Rows = rows.ToArray();
                    (grid as Grid8).Children = children.ToArray();
                }
            }
            
            return grid;
        }

        public static void SetText(TextControl8 textControl, IFontInfo fontInfo, List<RunElement8> runElements)
        {
            // Replaces the control's whole text with a single-paragraph, single-run rich text
            // built from the given run elements.
            textControl.Text = CreateRichText(fontInfo, runElements) as RichText8;
        }

        public static ITextControl CreateTextControl(int colIndex, int rowIndex)
        {
            // Every text control spans one cell and sizes itself to its content.
            TextControl8 textControl = new TextControl8();
            textControl.ColSpan = 1;
            textControl.RowSpan = 1;
            textControl.ColumnIndex = colIndex;
            textControl.RowIndex = rowIndex;
            textControl.Width = new Unit() { UnitType = UnitType.Auto };
            textControl.Height = new Unit() { UnitType = UnitType.Auto };

            return textControl;
        }

        public static CurrentableColor Convert(IColor color)
        {
            // Copies the four ARGB channels into a new Color wrapped as a CurrentableColor.
            return new CurrentableColor()
            {
                Value = new Color()
                {
                    A = color.A,
                    B = color.B,
                    G = color.G,
                    R = color.R,
                }
            };
        }

        public static CurrentableFontDefinition Convert(IFontInfo font)
        {
            // Only the font's color is carried over; no other font setting is set here.
            return new CurrentableFontDefinition()
            {
                Color = Convert(font.GetColor())
            };
        }

        public static void AddRun(List<IRun> runs, FontInfo font, IRun run)
        {
            // The run's own font wins, and the given font is used only when the run has none. Only
            // Font is set on the new run; its elements are not copied.
            runs.Add(new Run8()
            {
                Font = Convert(run.GetFont() == null ? font : run.GetFont())
            });
        }

        public static void AddRunElement(List<RunElement8> runElements, RunElement8 runElement)
        {
            runElements.Add(runElement);
        }

        public static IRichText CreateRichText(IFontInfo font, List<RunElement8> runElements)
        {
            // Builds one left-aligned paragraph holding one run whose Elements is the given list.
            // A null font gives an empty CurrentableFontDefinition.
            RichText8 richText = new RichText8()
            {
                TextElements = new List<RichTextElement8>()
            };

            Paragraph8 paragraph = new Paragraph8()
            {
                Alignment = HorizontalAlignment.Left,
                Runs = new List<Run8>()
            };

            Run8 run = new Run8()
            {
                Font = font != null ? Convert(font) : new CurrentableFontDefinition(),
                Elements = runElements
            };

            paragraph.Runs.Add(run);
            richText.TextElements.Add(paragraph);

            return richText;
        }

        public static IGrid Convert(ITable table)
        {
            return null;
        }



        public static IGrid CreateGrid(IBaseControl baseControl)
        {
            // Placement always comes from the control. The optional properties below are copied
            // only when the control reports them as defined, and the grid keeps its defaults
            // otherwise.
            Grid8 grid = new Grid8()
            {
                ColSpan = baseControl.ColSpan,
                RowSpan = baseControl.RowSpan,
                ColumnIndex = baseControl.ColumnIndex,
                RowIndex = baseControl.RowIndex,
            };

            VerticalAlignment verticalAlignment = default(VerticalAlignment);
            if (baseControl.VerticalAlignmentDefined(out verticalAlignment))
            {
                grid.VerticalAlignment = verticalAlignment;
            }

            HorizontalAlignment horizontalAlignment = default(HorizontalAlignment);
            if (baseControl.HorizontalAlignmentDefined(out horizontalAlignment))
            {
                grid.HorizontalAlignment = horizontalAlignment;
            }

            Unit width;
            if (baseControl.WidthDefined(out width))
            {
                grid.Width = width;
            }

            Unit height;
            if (baseControl.HeightDefined(out height))
            {
                grid.Height = height;
            }

            IBrush hubBrush;
            // Only a Brush2 background is kept, because the as-cast gives null for any other brush
            // type.
            if ((baseControl as IHasBackgroundDefined).BackgroundDefined(out hubBrush))
            {
                grid.Background = hubBrush as Brush2;
            }

            return grid;
        }
        
        public static IButton Convert(IButtonElement buttonElement)
        {
            // The one border width is applied to all four sides of the Thickness. Text and
            // background are kept only when they are RichText8 and Brush2; otherwise the as-casts
            // give null.
            return new Button8()
            {
                BorderColor = buttonElement.BorderColor,
                BorderWidth = new Thickness() { Left = buttonElement.BorderWidth, Top = buttonElement.BorderWidth, Right = buttonElement.BorderWidth, Bottom = buttonElement.BorderWidth },
                VerticalTextAlignment = buttonElement.VerticalTextAlignment,
                HorizontalTextAlignment = buttonElement.HorizontalTextAlignment,
                Width = buttonElement.Width,
                Height = buttonElement.Height,
                TextMargin = buttonElement.TextMargin,
                Text = (buttonElement as IHasGetText).GetText() as RichText8,
                Background = (buttonElement as IHasGetBackground).GetBackground() as Brush2
            };
        }
    }
}
