/*
 * Draws a date input control into a PDF in one of four appearances: a single value box, a value
 * box with a date-picker image, or three separate boxes for day, month and year, either plain or
 * shaded with a chevron in each. GetAppearance picks the appearance, and every sizing and drawing
 * method switches on it. The three-box appearances rely on GetBoundingBoxes, whose fixed widths
 * add up to the width GetIntrinsicSize reports. Watermark text split by '|' into day, month and
 * year is put into the configured culture's date order through GetDateStyle, GetDatePartIndex and
 * GetWatermarkParts, then drawn either per box or joined into one string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using iTextSharp.text;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Exposes the control's fonts through IHasFontInfo; all path, fill and stroke work goes to the
    /// inherited Content.
    /// </summary>
    public class PdfDateControl : PdfDataValueControl<IDateControl>, IHasFontInfo
    {
        #region Enums

        /// <summary>
        /// GetDateStyle chooses a member from the first letter of the culture's short date pattern,
        /// and GetDatePartIndex turns the member into the on-screen position of each part.
        /// </summary>
        public enum DateDisplayStyle
        {
            /// <summary>
            /// DD-MM-YYYY
            /// </summary>
            DayMonthYear,

            /// <summary>
            /// YYYY-MM-DD
            /// </summary>
            YearMonthDay,

            /// <summary>
            /// MM-DD-YYYY
            /// </summary>
            MonthDayYear
        }

        #endregion

        #region Fields

        /// <summary>
        /// Width added for the date-picker image in the intrinsic size; RenderBackground places the
        /// image inside this strip at the right edge.
        /// </summary>
        private const float DatePickerIconWidth = 20;

        /// <summary>
        /// Width of the first part
        /// </summary>
        private const float FirstPartWidth = 45;

        /// <summary>
        /// Width of the second part
        /// </summary>
        private const float SecondPartWidth = 45;

        /// <summary>
        /// Width of the third part
        /// </summary>
        private const float ThirdPartWidth = 65;

        /// <summary>
        /// Gap left between neighbouring boxes in the three-box layout; the Watermark appearance
        /// draws a short line across each gap.
        /// </summary>
        private const float SpacingBetweenParts = 10;

        #endregion

        #region Constructor

        public PdfDateControl(IDateControl control, IDataValueObject dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator)
        {
        }

        #endregion

        #region Methods

        public Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font
        {
            get { return Control.Font; }
        }

        /// <summary>
        /// Null when the control does not implement IHasWatermark.
        /// </summary>
        public Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont
        {
            get
            {
                var dateControl = Control as IHasWatermark;
                return dateControl != null ? dateControl.WatermarkFont : null;
            }
        }

        /// <summary>
        /// Starts from the base size and changes only the width. DatePickerIcon adds 20 for the
        /// image, both watermark appearances replace the width with the fixed three-box total, and
        /// DefaultValueText keeps the base size.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var baseSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            switch (GetAppearance())
            {
                case DateControlAppearance.DatePickerIcon:
                    {
                        baseSize.Width += DatePickerIconWidth;
                        break;
                    }
                case DateControlAppearance.Watermark:
                case DateControlAppearance.DatePickerIconWatermark:
                    {
                        // 45 + 45 + 65 + 2 × 10 = 175, exactly the span GetBoundingBoxes fills
                        // when the box is this wide, whatever the base width was.
                        baseSize.Width = FirstPartWidth + SecondPartWidth + ThirdPartWidth + 2 * SpacingBetweenParts;
                        break;
                    }
            }

            return baseSize;
        }

        /// <summary>
        /// Builds, but does not paint, the outline used by RenderBackground and RenderBorder: the
        /// base shape for the single-box appearances, or three rounded rectangles with the
        /// settings' input corner radius for the watermark appearances.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();

            switch (GetAppearance())
            {
                case DateControlAppearance.DatePickerIcon:
                case DateControlAppearance.DefaultValueText:
                    {
                        base.DrawPath();
                        break;
                    }
                case DateControlAppearance.Watermark:
                case DateControlAppearance.DatePickerIconWatermark:
                    {
                        var boundingBoxes = GetBoundingBoxes();
                        foreach (var boundingBox in boundingBoxes)
                        {
                            Content.RoundRectangle(boundingBox.Left, boundingBox.Bottom, boundingBox.Width,
                                boundingBox.Height, PdfCreator.Settings.DefaultInputCornerRadius);
                        }
                        break;
                    }
            }

            Content.ClosePath();
        }

        /// <summary>
        /// Only DatePickerIconWatermark gets a custom fill, the three rounded boxes in light gray;
        /// DatePickerIcon paints the base background first and then lays the image over it.
        /// </summary>
        public override void RenderBackground()
        {
            var appearance = GetAppearance();

            switch (appearance)
            {
                case DateControlAppearance.DatePickerIcon:
                    {
                        base.RenderBackground();
                        // With the 20-unit icon strip this spans from 16 to 2 units left of the
                        // right edge and sits 2 units in from top and bottom, so the image keeps a
                        // small margin inside the border.
                        var imageRectangle = new iTextSharp.text.Rectangle(BoundingBox.Right - DatePickerIconWidth + 4,
                            BoundingBox.Bottom + 2, BoundingBox.Right - 2, BoundingBox.Top - 2);
                        var image = MediaAdapter.GetResourceImage("datepicker.png");
                        // ScaleToFit keeps the image's aspect ratio, so the image may not fill the
                        // whole rectangle.
                        image.ScaleToFit(imageRectangle.Width, imageRectangle.Height);
                        image.SetAbsolutePosition(imageRectangle.Left, imageRectangle.Bottom);
                        Content.AddImage(image);
                        break;
                    }
                case DateControlAppearance.DatePickerIconWatermark:
                    {
                        DrawPath();
                        Content.SetColorFill(ColorAdapter.WpfLightGray);
                        Content.Fill();
                        break;
                    }
                case DateControlAppearance.Watermark:
                case DateControlAppearance.DefaultValueText:
                    {
                        base.RenderBackground();
                        break;
                    }
            }
        }

        /// <summary>
        /// The first box is anchored to the left edge and the other two to the right edge, each
        /// with the control's full height. Example with Left 0 and Right 175: the boxes span 0–45,
        /// 55–100 and 110–175. A wider control leaves more space between the first and second
        /// boxes.
        /// </summary>
        public virtual List<iTextSharp.text.Rectangle> GetBoundingBoxes()
        {
            var boundingBoxes = new List<iTextSharp.text.Rectangle>();
            boundingBoxes.Add(new iTextSharp.text.Rectangle(BoundingBox.Left, BoundingBox.Bottom,
                BoundingBox.Left + FirstPartWidth,
                BoundingBox.Top));

            // Despite its name, this value is the left edge of the second box: Right minus the
            // first and third widths minus one gap.
            var secondPartRightBoundary = BoundingBox.Right - FirstPartWidth - ThirdPartWidth - SpacingBetweenParts;
            boundingBoxes.Add(new iTextSharp.text.Rectangle(
                secondPartRightBoundary,
                BoundingBox.Bottom, secondPartRightBoundary + SecondPartWidth,
                BoundingBox.Top));

            // Likewise the left edge of the third box, one gap after the second box ends, which
            // puts its right edge on Right.
            var thirdPartRightBoundary = secondPartRightBoundary + SpacingBetweenParts + SecondPartWidth;
            boundingBoxes.Add(new iTextSharp.text.Rectangle(
                thirdPartRightBoundary,
                BoundingBox.Bottom, thirdPartRightBoundary + ThirdPartWidth, BoundingBox.Top));

            return boundingBoxes;
        }

        /// <summary>
        /// Strokes the outline from DrawPath in 1-unit dark gray, then adds marks for the current
        /// appearance on a new path.
        /// </summary>
        public override void RenderBorder()
        {
            DrawPath();
            var appearance = GetAppearance();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();

            if (appearance == DateControlAppearance.DatePickerIconWatermark)
            {
                Content.NewPath();
                // Each box gets a 2-unit downward chevron, 6 units wide and 3 deep, placed 6 to 12
                // units from that box's right edge.
                foreach (var rect in GetBoundingBoxes())
                {
                    Content.SetLineWidth(2);
                    Content.MoveTo(rect.Right - 12, rect.VerticalCenter() + 2);
                    Content.LineTo(rect.Right - 9, rect.VerticalCenter() - 1);
                    Content.LineTo(rect.Right - 6, rect.VerticalCenter() + 2);
                }

                Content.Stroke();
            }

            // Render middle partition:
            if (appearance == DateControlAppearance.Watermark)
            {
                Content.NewPath();
                var boundingBoxes = GetBoundingBoxes();
                // The lines join box 0 to box 1 and box 1 to box 2 at mid-height, so they are
                // drawn only for exactly three boxes, a count an override of GetBoundingBoxes
                // could change.
                if (boundingBoxes.Count == 3)
                {
                    Content.MoveTo(boundingBoxes[0].Right, boundingBoxes[0].VerticalCenter());
                    Content.LineTo(boundingBoxes[1].Left, boundingBoxes[1].VerticalCenter());
                    Content.MoveTo(boundingBoxes[1].Right, boundingBoxes[1].VerticalCenter());
                    Content.LineTo(boundingBoxes[2].Left, boundingBoxes[2].VerticalCenter());
                }


                Content.Stroke();
            }
        }

        /// <summary>
        /// True only when a data value exists and its answer status is Response; every other status
        /// counts as unanswered.
        /// </summary>
        public virtual bool IsAnswered()
        {
            return DataValueObject != null &&
                   DataValueObject.DataValue.AnswerStatus == Data.DataValues.AnswerStatus.Response;
        }

        /// <summary>
        /// Formats with the culture's short date pattern, or with "d-M-yyyy" when no culture is
        /// set, which gives day and month without leading zeros and a four-digit year.
        /// </summary>
        private string GetDateText(DateTime date)
        {
            string dateTimeFormat = "d-M-yyyy";
            if (PdfCreator.Settings.Culture != null)
                dateTimeFormat = PdfCreator.Settings.Culture.DateTimeFormat.ShortDatePattern;

            return date.ToString(dateTimeFormat);
        }
        
        /// <summary>
        /// Get index of day, month or year part according the date style
        /// </summary>
        /// <param name="style">Date display style</param>
        /// <param name="dayPart">Day part of date</param>
        /// <returns>Index value of input date part</returns>
        public static int GetDatePartIndex(DateDisplayStyle style, string dayPart)
        {
            switch (style)
            {
                case DateDisplayStyle.DayMonthYear:
                {
                    return "dmy".IndexOf(dayPart.ToLowerInvariant(), StringComparison.Ordinal);
                }
                case DateDisplayStyle.YearMonthDay:
                {
                    return "ymd".IndexOf(dayPart.ToLowerInvariant(), StringComparison.Ordinal);
                }
                case DateDisplayStyle.MonthDayYear:
                {
                    return "mdy".IndexOf(dayPart.ToLowerInvariant(), StringComparison.Ordinal);
                }
            }

            // Reached only for a style value outside the three named members.
            return 0;
        }

        /// <summary>
        /// Get date style
        /// </summary>
        /// <param name="culture">Culture info</param>
        /// <returns>Display style</returns>
        public static DateDisplayStyle GetDateStyle(CultureInfo culture)
        {
            if (culture == null)
                return DateDisplayStyle.DayMonthYear;

            var datePattern = culture.DateTimeFormat.ShortDatePattern;
            var dayPatternIndex = datePattern.IndexOf("d", StringComparison.OrdinalIgnoreCase);

            var dateStyle = DateDisplayStyle.DayMonthYear;
            if (dayPatternIndex == 0)
            {
                dateStyle = DateDisplayStyle.DayMonthYear;
            }
            else if (datePattern.IndexOf("y", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateStyle = DateDisplayStyle.YearMonthDay;
            }
            else if (datePattern.IndexOf("m", StringComparison.OrdinalIgnoreCase) == 0)
            {
                dateStyle = DateDisplayStyle.MonthDayYear;
            }

            return dateStyle;
        }

        /// <summary>
        /// Splits on '|' by position, not by culture: text before the first bar is the day, text
        /// between the first and second bars is the month, and text after the second bar is the
        /// year. So "DD|MM|YYYY" yields "DD", "MM" and "YYYY". Text without a bar goes entirely
        /// into the day, and null yields three empty strings.
        /// </summary>
        private static void ParseWatermarkText(string watermark, out string day, out string month, out string year)
        {
            var isDay = false;
            var isMonth = false;
            var isYear = false;
            day = "";
            month = "";
            year = "";

            if (watermark != null)
            {
                for (int i = 0; i < watermark.Length; i++)
                {
                    var c = watermark[i];
                    if (c == '|')
                    {
                        if (!isDay)
                        {
                            isDay = true;
                        }
                        else if (!isMonth)
                        {
                            isMonth = true;
                        }
                        else
                        {
                            isYear = true;
                        }
                        continue;
                    }

                    if (!isDay)
                    {
                        day += c;
                    }
                    else if (!isMonth)
                    {
                        month += c;
                    }
                    else
                    {
                        year += c;
                    }
                }
            }

            // A third bar sets isYear, which clears all three parts, so "a|b|c|d" yields three
            // empty strings.
            if (isYear)
            {
                day = "";
                month = "";
                year = "";
            }
        }

        /// <summary>
        /// Does nothing unless the control has a non-empty watermark. Three-box appearances whose
        /// watermark contains a '|' draw each part in its own box; otherwise one string is drawn
        /// across the whole input area.
        /// </summary>
        public override void RenderWatermark()
        {
            var control = Control as IHasWatermark;
            if (control != null && !string.IsNullOrEmpty(control.Watermark))
            {
                var font = FontAdapter.Convert(WatermarkFont);
                var appearance = GetAppearance();
                var dateStyle = GetDateStyle(PdfCreator.Settings.Culture);
                var watermarkParts = GetWatermarkParts(control, dateStyle);

                if ((appearance == DateControlAppearance.Watermark ||
                    appearance == DateControlAppearance.DatePickerIconWatermark) && control.Watermark.Contains("|"))
                {
                    var boundingBoxes = GetBoundingBoxes();
                    // Stops before indexing into the boxes when an override does not return
                    // exactly three.
                    if (boundingBoxes.Count != 3 || watermarkParts.Count <= 0)
                    {
                        return;
                    }
                    
                    foreach (var watermarkPart in watermarkParts)
                    {
                        // The key is the culture position from GetWatermarkParts, so with
                        // YearMonthDay and "DD|MM|YYYY" the year text lands in box 0 and the day
                        // text in box 2.
                        var watermarkPartIndex = watermarkPart.Key;
                        TextAdapter.RenderTextAligned(Content, new Phrase(watermarkPart.Value, font),
                            TextAdapter.GetInputTextRectangle(boundingBoxes[watermarkPartIndex]),
                            HorizontalAlignment.Left, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                    }
                }
                else
                {
                    // A watermark without '|' is drawn unchanged. With a bar, the parts are
                    // rejoined in culture order, so MonthDayYear turns "DD|MM|YYYY" into "MM",
                    // "DD", "YYYY" joined by the separator.
                    var watermark = control.Watermark;
                    // Joins the parts with the separator of the culture, or with the '-' of the
                    // "d-M-yyyy" fallback when no culture is configured.
                    if (control.Watermark.Contains("|") && watermarkParts.Count > 0)
                        watermark = string.Join(PdfCreator.Settings.Culture == null ? "-" : PdfCreator.Settings.Culture.DateTimeFormat.DateSeparator,
                            watermarkParts.Values);

                    var text = new Phrase(watermark, FontAdapter.Convert(control.WatermarkFont));
                    var inputRectangle = TextAdapter.GetInputTextRectangle(BoundingBox);
                    TextAdapter.RenderTextAligned(Content, text, inputRectangle, HorizontalAlignment.Left,
                        VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                }
            }
        }
        
        /// <summary>
        /// Get watermark parts info
        /// </summary>
        /// <param name="watermark">Watermark</param>
        /// <param name="style">Date display style</param>
        /// <returns>Watermark parts</returns>
        public SortedList<int, string> GetWatermarkParts(IHasWatermark watermark, DateDisplayStyle style)
        {
            string day, month, year;
            ParseWatermarkText(watermark.Watermark, out day, out month, out year);
            var parts = new SortedList<int, string>();
            parts.Add(GetDatePartIndex(style, "d"), day);
            parts.Add(GetDatePartIndex(style, "m"), month);
            parts.Add(GetDatePartIndex(style, "y"), year);
            return parts;
        }

        /// <summary>
        /// Controls that do not implement IHasDateControlAppearance are treated as
        /// DefaultValueText.
        /// </summary>
        public virtual DateControlAppearance GetAppearance()
        {
            var dataControl = Control as IHasDateControlAppearance;
            return dataControl != null ? dataControl.Appearance : DateControlAppearance.DefaultValueText;
        }

        #endregion
    }
}
