/*
 * Computes the size a data-entry control needs in the room it is offered, dispatching on the
 * control kind to one of three sizing methods. Text, link, error and button kinds are measured
 * from their text, run by run, with fonts resolved by GetBaseFontInfo and adjusted per run by
 * GetOverrideFontInfo and CopyFontInfo. Text box, date and time kinds are measured from their
 * value text, and slider and media kinds from their width and height units alone. All three
 * methods read the control, its text measurer and optional size constraints from the same
 * ICalculatesSize. Each path that reaches the end of its method adds the constraint extras and
 * then raises the result to the constraint minimums.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System;
using System.Drawing;
using System.Linq;


namespace PritaNor.Blaise.Layout.Measurement
{
    public static class ControlMeasurement
    {
        /// <summary>
        /// Entry point for measuring. availableWidth and availableHeight are the room offered
        /// including the control's margins, which the sizing methods subtract themselves. Collapsed
        /// controls, and any kind not listed below, get an empty size and so take no space.
        /// </summary>
        public static SizeF CalculateSize(ICalculatesSize calculatesSize, float availableWidth,  float availableHeight)
        {
            var result = new SizeF();

            var measuredControl = calculatesSize.MeasuredControl;

            if (measuredControl.Visibility == Visibility.Collapsed)
                return result;

            switch (measuredControl.ControlKind)
            {
                case ControlKind.Text:
                case ControlKind.HyperLink:
                case ControlKind.ErrorText:
                case ControlKind.GroupErrorText:
                case ControlKind.PageErrorText:
                    result = CalculateRichTextControlSize(calculatesSize, availableWidth, availableHeight);
                    break;

                case ControlKind.ClassificationControl:
                case ControlKind.DropDownList:
                case ControlKind.LookupControl:
                case ControlKind.NumberTextBox:
                case ControlKind.StringTextBox:
                case ControlKind.LanguageSelector:
                case ControlKind.SetTextBox:
                case ControlKind.EnumerationTextBox:
                case ControlKind.LookupTextBox:
                    result = CalculateTextBoxSize(calculatesSize, availableWidth, availableHeight);
                    break;

                // Date and time controls are sized exactly as the text boxes above.
                case ControlKind.DateControl:
                    result = CalculateTextBoxSize(calculatesSize, availableWidth, availableHeight);
                    break;

                case ControlKind.TimeControl:
                    result = CalculateTextBoxSize(calculatesSize, availableWidth, availableHeight);
                    break;

                // Buttons are sized from their caption text, the same way as the text controls
                // above.
                case ControlKind.Button:
                case ControlKind.CategoryButton:
                case ControlKind.SpecialAnswerButton:
                case ControlKind.SuppressButton:
                case ControlKind.LanguageButton:
                case ControlKind.ParallelButton:
                case ControlKind.IndexItemButton:
                case ControlKind.GroupSuppressButton:
                case ControlKind.PageSuppressButton:
                    result = CalculateRichTextControlSize(calculatesSize, availableWidth, availableHeight);
                    break;

                // Sliders and media players have no text to measure, so their size comes only from
                // the width and height units and the size constraints.
                case ControlKind.NumberSlider:
                case ControlKind.AudioControl:
                case ControlKind.VideoControl:
                    result = CalculateControlSize(calculatesSize, availableWidth, availableHeight);
                    break;
            }
            return result;

        }


        /// <summary>
        /// Finds the font a control's text starts from. The first found font is cached on the
        /// control, so the per-run calls made while measuring rich text return at the first check.
        /// </summary>
        public static PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo GetBaseFontInfo(IMeasuredControl measuredControl)
        {
            if (measuredControl.Font != null)
                return measuredControl.Font;

            // Walks up the Parent chain to the nearest control that has a BaseControl, starting
            // with the control itself. The search stops there even when that base control has no
            // font.
            var iterator = measuredControl;
            while (iterator != null && iterator.BaseControl == null)
            {
                iterator = iterator.Parent;
            }

            if (iterator != null && iterator.BaseControl != null)
            {
                var hasFont = iterator.BaseControl as IHasFont;
                if (hasFont != null)
                {
                    // If the base control's font is null, then null is cached and returned, and
                    // the paragraph fallback below is not tried.
                    measuredControl.Font = hasFont.Font;
                    return hasFont.Font;
                }
            }

            // Fallback: the font of the first run in the first paragraph of the control's own
            // text. It is not cached, and a font of another IFontInfo type yields null through the
            // as cast.
            if (measuredControl.Text != null && measuredControl.Text.GetTextElements().Count() > 0 && measuredControl.Text.GetTextElements().First() is IParagraph)
                return (((IParagraph)measuredControl.Text.GetTextElements().First()).GetRuns().FirstOrDefault()?.GetFont() as PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo);

            return null;
        }


        /// <summary>
        /// Resolves the font of one text run: each property the run sets replaces the base font's
        /// value, and unset ones are inherited. The base font is not written to, because the set
        /// properties go onto a FontInfo copy made by CopyFontInfo, and later properties reuse that
        /// copy. For example, base Arial 10 bold and a run setting only Size 14 give a new font,
        /// Arial 14 bold. With no run font, or no set properties, baseFont itself is returned.
        /// </summary>
        public static PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo GetOverrideFontInfo(PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo baseFont, IRun run)
        {
            var font = run.GetFont();

            if (font == null)
                return baseFont;

            PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo modifiedFont = null;

            if (font.GetBold().HasValue)
            {
                CopyFontInfo(baseFont, modifiedFont, true);

                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                modifiedFont.Bold = font.GetBold().Value;
            }
            if (font.GetSize().HasValue)
            {
                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                modifiedFont.Size = font.GetSize().Value;
            }
            if (!string.IsNullOrEmpty(font.GetFamily()))
            {
                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                modifiedFont.Family = font.GetFamily();
            }
            if (font.GetItalic().HasValue)
            {
                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                modifiedFont.Italic = font.GetItalic().Value;
            }
            if (font.GetUnderline().HasValue)
            {
                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                modifiedFont.Underline = font.GetUnderline().Value;
            }
            if (font.GetColor() != null)
            {
                modifiedFont = CopyFontInfo(baseFont, modifiedFont, true);
                var fontColor = font.GetColor();
                // The color is copied component by component into a new Color, so the result does
                // not share the run's color object.
                modifiedFont.Color = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.Color()
                {
                    A = fontColor.A,
                    B = fontColor.B,
                    G = fontColor.G,
                    R = fontColor.R
                };
            }
            if (modifiedFont != null)
                return modifiedFont;
            return baseFont;
        }


        /// <summary>
        /// Makes a FontInfo from orgFont, or hands back copy unchanged when one is given. This lets
        /// GetOverrideFontInfo call it before every property it sets and still build a single copy.
        /// A copy of another IFontInfo type comes back as null through the as cast. Family, color
        /// and a set size are taken over. Bold, italic and underline are taken only when
        /// includeNonOverridable is true. A null orgFont gives an empty FontInfo.
        /// </summary>
        public static PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo CopyFontInfo(PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo orgFont, PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IFontInfo copy, bool includeNonOverridable = true)
        {
            if (copy != null)
                return copy as PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo;

            var result = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo();

            if (orgFont != null)
            {
                result.Family = orgFont.GetFamily();

                if (orgFont.GetSize().HasValue)
                    result.Size = orgFont.GetSize().Value;

                var color = orgFont.GetColor();
                if (color != null)
                {
                    // A new Color is built, so the copy shares no color object with orgFont.
                    result.Color = new PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.Color()
                    {
                        A = color.A,
                        B = color.B,
                        G = color.G,
                        R = color.R
                    };
                }

                if (includeNonOverridable)
                {
                    if (orgFont.GetBold().HasValue)
                        result.Bold = orgFont.GetBold().Value;
                    if (orgFont.GetItalic().HasValue)
                        result.Italic = orgFont.GetItalic().Value;
                    if (orgFont.GetUnderline().HasValue)
                        result.Underline = orgFont.GetUnderline().Value;
                }
            }
            return result;

        }


        /// <summary>
        /// Measures text, link, error and button controls. When the measurer computes control
        /// dimensions, the whole plain text is measured in one call if a base font is found or the
        /// text is simple. Otherwise rich text is walked paragraph by paragraph: each paragraph is
        /// as high as its tallest item, and the control is as wide as its widest paragraph. The
        /// Height unit may then wrap an over-wide result into several lines before the constraints
        /// are applied.
        /// </summary>
        private static SizeF CalculateRichTextControlSize(ICalculatesSize calculatesSize, float availableWidth, float availableHeight)
        {
            float measuredHeight = 0;
            float measuredWidth = 0;

            var measuredControl = calculatesSize.MeasuredControl;

            // This is the room for the text: the available width minus the left and right margins,
            // then minus the text margins when they are set, never below 0. For example, 300 with
            // margins 10 and 20 gives 270. The available height is not reduced.
            var calculatedWidth = Math.Max(availableWidth - measuredControl.Margin.Left - measuredControl.Margin.Right, 0);

            if (measuredControl.TextMargin != null)
                calculatedWidth = Math.Max(calculatedWidth - measuredControl.TextMargin.Left - measuredControl.TextMargin.Right, 0);

            SizeF runSize = new SizeF();
            // Height of the last text measured. The Auto and Stretch height rules below use it as
            // the line height, and a paragraph without runs uses it for its spacing.
            float arrangedItemHeight = 0;

            IRichText text = null;
            // Text of the bound base control takes precedence over the measured control's own
            // Text.
            if (measuredControl.BaseControl != null)
                text = Util.GetText(measuredControl.BaseControl);
            else
                text = measuredControl.Text;

            if (text != null)
            {
                var simpleText = Util.GetPlainText(text);
                // Text with no plain characters measures 0 by 0 and returns at once, so neither
                // the height rules nor the constraint minimums apply to it.
                if (string.IsNullOrEmpty(simpleText))
                    return new SizeF(measuredWidth, measuredHeight);
                var baseFont = GetBaseFontInfo(measuredControl);

                // The whole plain text, without per-run formatting, is measured in one call,
                // wrapped to calculatedWidth, in the base font. The result is returned as it is,
                // so the height rules and the size constraints below are skipped.
                if (calculatesSize.CalculatesTextSize.CalculatesControlDimensions && baseFont != null)
                {
                    runSize = calculatesSize.CalculatesTextSize.CalculateDimensions(simpleText, calculatedWidth, availableHeight, true, baseFont);
                    measuredWidth += (float)runSize.Width;
                    measuredHeight += (float)runSize.Height;
                    return new SizeF(measuredWidth, measuredHeight);
                }
                if (Util.IsSimpleText(text))
                {
                    // This branch is reached only with a null base font, since every other case
                    // with computed dimensions has already returned above.
                    if (calculatesSize.CalculatesTextSize.CalculatesControlDimensions)
                    {
                        runSize = calculatesSize.CalculatesTextSize.CalculateDimensions(simpleText, calculatedWidth, availableHeight, true, baseFont);
                        measuredWidth += (float)runSize.Width;
                        measuredHeight += (float)runSize.Height;
                        return new SizeF(measuredWidth, measuredHeight);
                    }
                    // Without computed dimensions, the text is measured with no width limit
                    // passed. Its height also becomes the line height for the rules below.
                    runSize = calculatesSize.CalculatesTextSize.GetTextSize(simpleText, baseFont);
                    arrangedItemHeight = runSize.Height;
                    measuredHeight += (float)runSize.Height;
                    measuredWidth += (float)runSize.Width;
                }
                else
                {

                    // Rich text: elements that are not paragraphs are ignored. Each paragraph adds
                    // the height of its tallest item, and measuredWidth becomes the widest
                    // paragraph's summed item widths.
                    var paragraphs = text.GetTextElements().ToList();
                    float maxItemHeight = 0;
                    foreach (var element in paragraphs)
                    {
                        var paragraph = element as IParagraph;
                        if (paragraph != null)
                        {
                            float runningWidth = 0;
                            var runs = paragraph.GetRuns().ToList();
                            if (runs.Count > 0)
                            {
                                // Reset for each paragraph so that one paragraph's tallest item
                                // does not raise the next paragraph's height.
                                maxItemHeight = 0;
                                runningWidth = 0;
                                foreach (var run in runs)
                                {
                                    // Items of all runs in a paragraph are laid side by side, so
                                    // their widths add up into one running width.
                                    foreach (var item in run.GetElements().ToList())
                                    {
                                        var elementType = Util.GetElementKind(item);

                                        switch (elementType)
                                        {
                                            case ElementKind201606.ImageElement:
                                                if (!string.IsNullOrEmpty(((IImageElement) item).Width))
                                                {
                                                    // Convert.ToSingle parses the width text with the
                                                    // current culture and throws FormatException when it
                                                    // is not a number.
                                                    runningWidth += Convert.ToSingle(((IImageElement) item).Width);
                                                }
                                                else
                                                {
                                                    // A media item without a width takes the whole text
                                                    // width. The running width is set, not added to, so
                                                    // items before it in the paragraph no longer count,
                                                    // and items after it add on top.
                                                    runningWidth = calculatedWidth;
                                                }
                                                if (!string.IsNullOrEmpty(((IImageElement) item).Height))
                                                {
                                                    maxItemHeight = Math.Max(maxItemHeight,
                                                        Convert.ToSingle(((IImageElement) item).Height));
                                                }
                                                else
                                                {
                                                    // Without a height, the item counts as tall as the
                                                    // whole available height.
                                                    maxItemHeight = Math.Max(maxItemHeight, availableHeight);
                                                }
                                                break;
                                            // Audio and video items are sized by the same rules as
                                            // images.
                                            case ElementKind201606.AudioElement:
                                                if (!string.IsNullOrEmpty(((IAudioElement) item).Width))
                                                {
                                                    runningWidth += Convert.ToSingle(((IAudioElement) item).Width);
                                                }
                                                else
                                                {
                                                    runningWidth = calculatedWidth;
                                                }
                                                if (!string.IsNullOrEmpty(((IAudioElement) item).Height))
                                                {
                                                    maxItemHeight = Math.Max(maxItemHeight,
                                                        Convert.ToSingle(((IAudioElement) item).Height));
                                                }
                                                else
                                                {
                                                    maxItemHeight = Math.Max(maxItemHeight, availableHeight);
                                                }
                                                break;
                                            case ElementKind201606.VideoElement:
                                                if (!string.IsNullOrEmpty(((IVideoElement) item).Width))
                                                {
                                                    runningWidth += Convert.ToSingle(((IVideoElement) item).Width);
                                                }
                                                else
                                                {
                                                    runningWidth = calculatedWidth;
                                                }
                                                if (!string.IsNullOrEmpty(((IVideoElement) item).Height))
                                                {
                                                    maxItemHeight = Math.Max(maxItemHeight,
                                                        Convert.ToSingle(((IVideoElement) item).Height));
                                                }
                                                else
                                                {
                                                    maxItemHeight = Math.Max(maxItemHeight, availableHeight);
                                                }
                                                break;
                                            case ElementKind201606.TextElement:
                                                // Each text element is measured in its run's font:
                                                // the control's base font with the run's overrides
                                                // applied.
                                                var runFont = (PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo) GetOverrideFontInfo(GetBaseFontInfo(measuredControl), run);
                                                if (calculatesSize.CalculatesTextSize.CalculatesControlDimensions)
                                                {
                                                    // When the measurer reports images, the element is
                                                    // measured with the last flag false and added to the
                                                    // paragraph like any other item.
                                                    if (calculatesSize.CalculatesTextSize.ContainsImages)
                                                        runSize =
                                                            calculatesSize.CalculatesTextSize.CalculateDimensions(
                                                                ((ITextElement)item).Text, availableWidth, availableHeight, false, runFont);
                                                    else
                                                    {
                                                        // Without images, the first text element measured
                                                        // ends the whole method. Its size, measured against
                                                        // the full availableWidth rather than the
                                                        // margin-reduced width, is returned as the control's
                                                        // size. Later elements, the height rules and the
                                                        // constraints are skipped.
                                                        runSize =
                                                            calculatesSize.CalculatesTextSize.CalculateDimensions(
                                                                ((ITextElement)item).Text, availableWidth, availableHeight, true, runFont);
                                                        return runSize;
                                                    }
                                                }
                                                else
                                                {
                                                    // Without computed dimensions, the element is
                                                    // measured in its run font with no width limit
                                                    // passed.
                                                    runSize = calculatesSize.CalculatesTextSize.GetTextSize(((ITextElement)item).Text, runFont);
                                                }

                                                // The element's height becomes the line height used
                                                // by later paragraphs without runs and by the height
                                                // rules.
                                                arrangedItemHeight = runSize.Height;
                                                maxItemHeight = Math.Max(maxItemHeight, arrangedItemHeight);
                                                runningWidth += (float)runSize.Width;
                                                break;
                                            // Breaks add neither width nor height, so the items of
                                            // a paragraph are summed as one line regardless of
                                            // breaks.
                                            case ElementKind201606.BreakElement:
                                                break;
                                        }
                                    }
                                }
                                measuredHeight += maxItemHeight;
                            }
                            else
                            {
                                // A paragraph with no runs adds the last measured line height plus
                                // 5, at least 17. With no text measured yet that is 17; after a 16
                                // high line it is 21.
                                measuredHeight += Math.Max(17, arrangedItemHeight + 5);
                            }
                            // A paragraph without runs passes runningWidth 0 here, so it never
                            // widens the control.
                            measuredWidth = Math.Max(measuredWidth, runningWidth);
                        }
                    }

                }
            }
            float calculatedDimension = 0;
            // Only Auto and Stretch heights change the result here. Any other height unit keeps
            // the measured size.
            switch (measuredControl.Height.UnitType)
            {
                case UnitType.Auto:
                    // Auto height: text wider than the room is clipped to the room. For Star
                    // width, the line count is the rounded width ratio times the line height, at
                    // least 12. For example, 500 wide in 270 gives round(1.85) = 2 lines, 2 × 16 =
                    // 32 for a 16 high line. The ratio is taken before measuredWidth is clipped.
                    if (measuredWidth > calculatedWidth && calculatedWidth > 0)
                    {
                        var widthRatio = measuredWidth / calculatedWidth;
                        measuredWidth = calculatedWidth;
                        if (measuredControl.Width.UnitType == UnitType.Stretch)
                        {
                            calculatedDimension = Convert.ToSingle(Math.Round(widthRatio, MidpointRounding.AwayFromZero)) * (Math.Max(arrangedItemHeight, 12));
                            if (calculatedDimension > measuredHeight)
                            {
                                measuredWidth = calculatedWidth;
                                measuredHeight = calculatedDimension;
                            }
                        }

                    }

                    break;
                case UnitType.Stretch:
                    // Stretch height: an over-wide result is wrapped to calculatedWidth. The line
                    // count is the rounded width ratio plus one, times a line height of at least
                    // 12, and this Math.Round rounds halves to even. For example, 500 wide in 270
                    // gives round(1.85) + 1 = 3 lines, so 3 × 16 = 48 for a 16 high line. Nothing
                    // changes unless that result exceeds the measured height.
                    if (measuredWidth > calculatedWidth && calculatedWidth > 0)
                    {
                        calculatedDimension = Convert.ToSingle(Math.Round((measuredWidth / calculatedWidth)) + 1) * Math.Max(arrangedItemHeight, 12);
                        if (calculatedDimension > measuredHeight)
                        {
                            measuredHeight = calculatedDimension;
                            measuredWidth = calculatedWidth;
                        }
                    }
                    break;
            }

            // Constraint extras are added first and the minimums applied after, so a minimum
            // already counts the extras. For example, height 20 with 4 extra and a minimal height
            // of 30 gives 30, while height 28 gives 32.
            var hasSizeConstraints = calculatesSize.HasSizeConstraints;
            if (hasSizeConstraints != null)
            {
                measuredHeight += hasSizeConstraints.AddToCalculatedHeight;
                measuredWidth += hasSizeConstraints.AddToCalculatedWidth;

                measuredHeight = Math.Max(hasSizeConstraints.MinimalNativeHeight, measuredHeight);
                measuredWidth = Math.Max(hasSizeConstraints.MinimalNativeWidth, measuredWidth);
            }
            return new SizeF(measuredWidth, measuredHeight);
        }

        /// <summary>
        /// Sizes text boxes, lists and date and time controls as one line of text in the control's
        /// font: the value as text, padded to DefaultTextLength characters when shorter. Star fills
        /// the room minus margins and Pixel uses the set value, as in CalculateControlSize; Auto
        /// takes the text size, at most the room offered.
        /// </summary>
        private static SizeF CalculateTextBoxSize(ICalculatesSize calculatesSize, float availableWidth, float availableHeight)
        {
            var measuredControl = calculatesSize.MeasuredControl;
            var hasSizeConstraints = calculatesSize.HasSizeConstraints;

            float calculatedWidth = Math.Max(availableWidth - measuredControl.Margin.Left - measuredControl.Margin.Right, 0);
            // Both margins are subtracted, floored at 0. These values are used only for Stretch
            // and for clipping an Auto width.
            float calculatedHeight = Math.Max(availableHeight - measuredControl.Margin.Top - measuredControl.Margin.Bottom, 0);

            string text = string.Empty;
            // Without a value source or a value, the text starts empty, so only the padding below
            // gives it a width.
            var dataValueObject = calculatesSize.HasGetDataValueObject != null ? calculatesSize.HasGetDataValueObject.GetDataValueObject() : null;
            if (dataValueObject != null)
                text = dataValueObject.ValueAsText;
            // Short values are padded with X up to DefaultTextLength, so an empty or short box
            // still gets room for a typical entry. For example, 42 with DefaultTextLength 5 is
            // measured as 42XXX. Longer values are measured as they are.
            if (hasSizeConstraints != null && text.Length < hasSizeConstraints.DefaultTextLength)
                text = text.PadRight(hasSizeConstraints.DefaultTextLength, 'X');

            // A font set on the control's font holder wins over the inherited base font, which may
            // be null.
            var font = (calculatesSize.HasFontInfo != null && calculatesSize.HasFontInfo.Font != null) ? calculatesSize.HasFontInfo.Font : GetBaseFontInfo(measuredControl);
            SizeF textSize = calculatesSize.CalculatesTextSize.GetTextSize(text, font);

            // When the margins leave no room, the Auto width is not clipped at all.
            float measuredWidth = (calculatedWidth > 0) ? Math.Min(textSize.Width, calculatedWidth) : textSize.Width;
            // The Auto height is the one-line text height and is not clipped to the room.
            float measuredHeight = textSize.Height;
            switch (measuredControl.Width.UnitType)
            {
                case UnitType.Stretch:
                    measuredWidth = calculatedWidth;
                    break;
                case UnitType.Pixel:
                    // A Pixel value is used as given, ignoring margins and the room offered.
                    measuredWidth = measuredControl.Width.Value;
                    break;
            }
            switch (measuredControl.Height.UnitType)
            {
                case UnitType.Stretch:
                    measuredHeight = calculatedHeight;
                    break;
                case UnitType.Pixel:
                    measuredHeight = measuredControl.Height.Value;
                    break;
            }
            // Extras are added before the minimums apply, as in CalculateRichTextControlSize.
            if (hasSizeConstraints != null)
            {
                measuredHeight += hasSizeConstraints.AddToCalculatedHeight;
                measuredWidth += hasSizeConstraints.AddToCalculatedWidth;

                measuredHeight = Math.Max(hasSizeConstraints.MinimalNativeHeight, measuredHeight);
                measuredWidth = Math.Max(hasSizeConstraints.MinimalNativeWidth, measuredWidth);
            }
            return new SizeF(measuredWidth, measuredHeight);
        }

        /// <summary>
        /// Sizes sliders and media controls from their units alone. Stretch takes the room minus
        /// margins, floored at 0. Pixel takes the set value. Auto leaves 0, so an Auto dimension
        /// gets its size only from the constraint extras and minimums. For example, an Auto width
        /// with a MinimalNativeWidth of 200 and no extra comes out 200 wide.
        /// </summary>
        private static SizeF CalculateControlSize(ICalculatesSize calculatesSize, float availableWidth, float availableHeight)
        {
            float measuredHeight = 0;
            float measuredWidth = 0;

            var measuredControl = calculatesSize.MeasuredControl;

            float calculatedWidth = Math.Max(availableWidth - measuredControl.Margin.Left - measuredControl.Margin.Right, 0);
            float calculatedHeight = Math.Max(availableHeight - measuredControl.Margin.Top - measuredControl.Margin.Bottom, 0);

            switch (measuredControl.Width.UnitType)
            {
                case UnitType.Stretch:
                    measuredWidth = calculatedWidth;
                    break;
                case UnitType.Pixel:
                    measuredWidth = measuredControl.Width.Value;
                    break;
                case UnitType.Auto:
                    break;
            }

            switch (measuredControl.Height.UnitType)
            {
                case UnitType.Stretch:
                    measuredHeight = calculatedHeight;
                    break;
                case UnitType.Pixel:
                    measuredHeight = measuredControl.Height.Value;
                    break;
                case UnitType.Auto:
                    break;
            }
            // Without constraints, an Auto dimension stays 0.
            var hasSizeConstraints = calculatesSize.HasSizeConstraints;
            if (hasSizeConstraints != null)
            {
                measuredHeight += hasSizeConstraints.AddToCalculatedHeight;
                measuredWidth += hasSizeConstraints.AddToCalculatedWidth;

                measuredHeight = Math.Max(hasSizeConstraints.MinimalNativeHeight, measuredHeight);
                measuredWidth = Math.Max(hasSizeConstraints.MinimalNativeWidth, measuredWidth);
            }
            return new SizeF(measuredWidth, measuredHeight);

        }
    }
}
