/*
 * Draws a PDF time control in one of four appearances, chosen by GetAppearance. TextInput and
 * Timepicker use the base single box, and Timepicker adds a clock icon at the right. ThreeParts
 * and Measure split the box into side-by-side part boxes from GetBoundingBoxes: hours first, then
 * minutes, seconds and AM/PM as the culture's time pattern calls for. DrawPath, RenderBackground,
 * RenderBorder, RenderUserValue and RenderWatermark all lay out their parts in that box order, so
 * the Display flags must give the same answer throughout one render. Watermarks split on '|' map
 * piece by piece onto those boxes.
 */
using System;
using iTextSharp.text;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.Shared;
using iTextSharp.text.pdf;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Data.DataValues;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

using ColorExtended = iTextSharp.text.BaseColor;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using DateTimeValue = PritaNor.Blaise.Data.DataValues.TimeValue;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    /// <summary>
    /// Class communicating with DataContract to draw correct control based on data value/layout
    /// </summary>
    public class PdfTimeControl : PdfDataValueControl<ITimeControl>, IHasFontInfo
    {
        public PdfTimeControl(ITimeControl control, IDataValueObject dataField, PdfCreator pdfCreator)
            : base(control, dataField, pdfCreator) { }

        /// <summary>
        /// Width in points reserved at the right edge for the timepicker icon; GetIntrinsicSize
        /// adds it, and RenderBackground places the icon inside it.
        /// </summary>
        private const float TimepickerIconWidth = 20;
        /// <summary>
        /// Width of each part box (hours, minutes, seconds, AM/PM) in the split appearances.
        /// </summary>
        private const float PartWidth = 50;
        /// <summary>
        /// Gap between adjacent part boxes, so each following box starts 60 points after the
        /// previous one.
        /// </summary>
        private const float SpacingBetweenParts = 10;

        public FontInfo Font
        {
            get { return Control.Font; }
        }

        /// <summary>
        /// Null when the control does not implement IHasWatermark; callers convert it through
        /// FontAdapter.
        /// </summary>
        public FontInfo WatermarkFont
        {
            get
            {
                var watermarkHasFont = Control as IHasWatermark;
                if(null != watermarkHasFont)
                {
                    return watermarkHasFont.WatermarkFont;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// TextInput keeps the base size. ThreeParts and Measure widen it by 60, which equals one
        /// PartWidth plus one SpacingBetweenParts, and raise the height to at least 18 points.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            var intrinsicSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            switch (GetAppearance())
            {
                case TimeControlAppearance.Timepicker:
                    intrinsicSize.Width += TimepickerIconWidth;
                    break;
                case TimeControlAppearance.ThreeParts:
                case TimeControlAppearance.Measure:
                    intrinsicSize.Width += 60;
                    intrinsicSize.Height = Math.Max(intrinsicSize.Height, 18);
                    break;
            }

            return intrinsicSize;
        }

        /// <summary>
        /// Only builds the outline path. The caller fills or strokes it, as RenderBackground and
        /// RenderBorder do.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();

            var appearance = this.GetAppearance();
            switch (appearance)
            {
                case TimeControlAppearance.TextInput:
                case TimeControlAppearance.Timepicker:
                    base.DrawPath();
                    break;

                case TimeControlAppearance.ThreeParts:
                case TimeControlAppearance.Measure:
                    // One rounded rectangle per part box, all in the same path, so a single fill
                    // or stroke covers every part.
                    foreach (var box in GetBoundingBoxes())
                    {
                        Content.RoundRectangle(box.Left, box.Bottom, box.Width, box.Height, PdfCreator.Settings.DefaultInputCornerRadius);
                    }
                    break;
            }

            Content.ClosePath();
        }

        /// <summary>
        /// Measure gets a light gray fill over the part boxes instead of the base background.
        /// Timepicker draws the base background and then the icon.
        /// </summary>
        public override void RenderBackground()
        {
            var appearance = this.GetAppearance();
            switch (appearance)
            {
                case TimeControlAppearance.Timepicker:
                    base.RenderBackground();
                    // Icon area inside the reserved right strip: with Right = 200, Bottom = 0, Top
                    // = 20 it spans x 184 to 198 and y 2 to 18.
                    var timePickerBox =
                        new iTextSharp.text.Rectangle(BoundingBox.Right - TimepickerIconWidth + 4, BoundingBox.Bottom + 2,
                                      BoundingBox.Right - 2, BoundingBox.Top - 2);

                    // ScaleToFit keeps the image proportions within the 14 by 16 area of that
                    // example, and the image is anchored at the area's lower-left corner.
                    var icon = MediaAdapter.GetResourceImage("timepicker.png");
                    icon.ScaleToFit(timePickerBox.Width, timePickerBox.Height);
                    icon.SetAbsolutePosition(timePickerBox.Left, timePickerBox.Bottom);

                    Content.AddImage(icon);

                    break;

                case TimeControlAppearance.Measure:
                    DrawPath();
                    Content.SetColorFill(ColorAdapter.WpfLightGray);
                    Content.Fill();
                    
                    break;

                case TimeControlAppearance.TextInput:
                case TimeControlAppearance.ThreeParts:
                    base.RenderBackground();
                    break;
            }
        }

        /// <summary>
        /// Hours box first at the left edge, then one box per displayed part. With Left = 100 and
        /// every part shown, hours span 100 to 150, minutes 160 to 210, seconds 220 to 270 and
        /// AM/PM 280 to 330. Box count and order match WatermarkParts and the part order of
        /// RenderUserValue.
        /// </summary>
        public virtual List<iTextSharp.text.Rectangle> GetBoundingBoxes()
        {
            var rects = new List<iTextSharp.text.Rectangle>();
            rects.Add(new iTextSharp.text.Rectangle(BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Left + PartWidth, BoundingBox.Top));

            // The minutes box uses this start without advancing it. Seconds and AM/PM advance it
            // before adding their box.
            var left = BoundingBox.Left + PartWidth + SpacingBetweenParts;

            if (DisplayMinutes)
            {
                rects.Add(new iTextSharp.text.Rectangle(left, BoundingBox.Bottom, left + PartWidth, BoundingBox.Top));
            }

            if (DisplaySeconds)
            {
                left += SpacingBetweenParts + PartWidth;
                rects.Add(new iTextSharp.text.Rectangle(left, BoundingBox.Bottom, left + PartWidth, BoundingBox.Top));
            }

            if (DisplayAmPm)
            {
                left += SpacingBetweenParts + PartWidth;
                rects.Add(new iTextSharp.text.Rectangle(left, BoundingBox.Bottom, left + PartWidth, BoundingBox.Top));
            }

            return rects;
        }

        /// <summary>
        /// Every appearance first gets a 1-point dark gray outline from DrawPath. The split
        /// appearances then add their own marks on top.
        /// </summary>
        public override void RenderBorder()
        {
            DrawPath();

            var appearance = this.GetAppearance();
            Content.SetLineWidth(1);
            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.Stroke();


            // Measure draws a 2-point V mark near the right of each box, from 12 to 6 points
            // before the edge, with its tip 1 point below the vertical centre.
            if (appearance == TimeControlAppearance.Measure)
            {
                Content.NewPath();
                foreach (var itemRect in GetBoundingBoxes())
                {
                    Content.SetLineWidth(2);
                    Content.MoveTo(itemRect.Right - 12, itemRect.VerticalCenter() + 2);
                    Content.LineTo(itemRect.Right - 9, itemRect.VerticalCenter() - 1);
                    Content.LineTo(itemRect.Right - 6, itemRect.VerticalCenter() + 2);
                }

                Content.Stroke();
            }

            if (appearance == TimeControlAppearance.ThreeParts)
            {
                // Add dots
                Content.NewPath();
                var bounds = GetBoundingBoxes();
                // Count - 1 connectors, each joining a box's right edge to the next box's left
                // edge at mid height; a single box gets none.
                for (int i = 0; i < bounds.Count - 1; i++)
                {
                    Content.MoveTo(bounds[i].Right, bounds[i].VerticalCenter());
                    Content.LineTo(bounds[i + 1].Left, bounds[i + 1].VerticalCenter());
                }

                Content.Stroke();
            }
        }

        /// <summary>
        /// Render the answer of this control when not null
        /// </summary>
        public override bool RenderUserValue()
        {
            // Returns true only when something was drawn, which needs a data value with Response
            // status. In the split appearances that value must also be a TimeValue.
            var hasValue = false;
            var appearance = GetAppearance();
            switch (appearance)
            {
                case TimeControlAppearance.TextInput:
                case TimeControlAppearance.Timepicker:
                    // The whole time is formatted with TimePattern through SelectedTime and
                    // FormatTimeText, then drawn left and centred in one box.
                    if (null != this.DataValueObject && this.DataValueObject.DataValue.AnswerStatus == AnswerStatus.Response)
                    {
                        var phrase = new Phrase(FormatTimeText(SelectedTime), FontAdapter.Convert(Control.Font));
                        var contentRect = TextAdapter.GetInputTextRectangle(BoundingBox);

                        TextAdapter.RenderTextAligned(Content, phrase, contentRect, HorizontalAlignment.Left,
                                                         VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);

                        hasValue = true;
                    }
                    break;

                case TimeControlAppearance.ThreeParts:
                case TimeControlAppearance.Measure:
                    if (null != this.DataValueObject && this.DataValueObject.DataValue.AnswerStatus == AnswerStatus.Response &&
                        this.DataValueObject.DataValue is DateTimeValue)
                    {
                        var dataTime = (this.DataValueObject.DataValue as DateTimeValue).Value;
                        var boundingBoxes = GetBoundingBoxes();

                        int currentIdx = 0;

                        string hour = "";
                        // A one-letter custom format such as "h" would be read by .NET as a
                        // standard format specifier, so "%" forces the custom meaning: "%h" on
                        // 14:05 gives "2".
                        if (DisplayAmPm)
                        {
                            hour = dataTime.ToString("%" + DateTimeUtils.GetHourPattern(TimePattern));
                        }
                        else
                        {
                            var hourPattern = DateTimeUtils.GetHourPattern(TimePattern);
                            // Longer patterns such as "HH" are used as they are, so 09:30 gives
                            // "09"; only one-letter patterns get the "%" prefix.
                            hour = dataTime.ToString(hourPattern.Length == 1 ? "%" + hourPattern : hourPattern);
                        }

                        TextAdapter.RenderTextAligned(Content, new Phrase(hour, FontAdapter.Convert(Control.Font)),
                                                       TextAdapter.GetInputTextRectangle(boundingBoxes[currentIdx]),
                                                       HorizontalAlignment.Left, VerticalAlignment.Center,
                                                       PdfCreator.Settings.LeftToRight);

                        if (DisplayMinutes)
                        {
                            currentIdx++;
                            // currentIdx advances only for displayed parts, so each value lands in
                            // the box GetBoundingBoxes made for it; "D2" pads 5 to "05".
                            TextAdapter.RenderTextAligned(Content, new Phrase(dataTime.Minute.ToString("D2"), FontAdapter.Convert(Control.Font)),
                                                          TextAdapter.GetInputTextRectangle(boundingBoxes[currentIdx]),
                                                          HorizontalAlignment.Left, VerticalAlignment.Center,
                                                          PdfCreator.Settings.LeftToRight);
                        }
                        if (DisplaySeconds)
                        {
                            currentIdx++;
                            TextAdapter.RenderTextAligned(Content, new Phrase(dataTime.Second.ToString("D2"), FontAdapter.Convert(Control.Font)),
                                                          TextAdapter.GetInputTextRectangle(boundingBoxes[currentIdx]),
                                                          HorizontalAlignment.Left, VerticalAlignment.Center,
                                                          PdfCreator.Settings.LeftToRight);
                        }
                        if (DisplayAmPm)
                        {
                            currentIdx++;
                            string amPm = PdfCreator.Settings.Culture.DateTimeFormat.PMDesignator;
                            // Hours 0 to 11 use the culture's AM designator and hours 12 to 23 its
                            // PM designator.
                            if(dataTime.Hour < 12){ amPm = PdfCreator.Settings.Culture.DateTimeFormat.AMDesignator; }

                            TextAdapter.RenderTextAligned(Content, new Phrase(amPm, FontAdapter.Convert(Control.Font)),
                                                          TextAdapter.GetInputTextRectangle(boundingBoxes[currentIdx]),
                                                          HorizontalAlignment.Left, VerticalAlignment.Center,
                                                          PdfCreator.Settings.LeftToRight);
                        }
                        
                        hasValue = true;
                    }
                    break;
            }

            return hasValue;
        }

        /// <summary>
        /// Keeps only hour, minute and second on the default date (1 January of year 1), dropping
        /// the date and any fraction of a second. Without a data value or an ITimeValue it returns
        /// midnight of that date.
        /// </summary>
        public DateTime SelectedTime
        {
            get
            {
                if (null != DataValueObject)
                {
                    var timeField = this.DataValueObject.DataValue as ITimeValue;
                    if (null != timeField)
                    {
                        DateTime date = timeField.Value;

                        DateTime selectedTime = new DateTime();
                        selectedTime = selectedTime.AddHours(date.Hour);
                        selectedTime = selectedTime.AddMinutes(date.Minute);
                        selectedTime = selectedTime.AddSeconds(date.Second);

                        return selectedTime;
                    }
                }

                return new DateTime();
            }
        }

        /// <summary>
        /// The output follows the culture's short time pattern, or "h:mm" when no culture is set.
        /// </summary>
        public String FormatTimeText(DateTime input)
        {
            String text = input.ToString(TimePattern);

            return text;
        }

        /// <summary>
        /// Splits on '|' into hours, minutes, seconds and AM/PM in that order: "hh|mm|ss|tt" gives
        /// "hh", "mm", "ss", "tt". Text with no '|' goes wholly into hours. A null watermark leaves
        /// all four pieces empty.
        /// </summary>
        private void ParseWatermarkText(string watermark, out string hours, out string minutes, out string seconds, out string ampm)
        {
            bool reachedHour = false;
            bool reachedMinutes = false;
            bool reachedSeconds = false;
            bool reachedAmPm = false;

            bool hasOnlyOnePiece = false;

            hours = "";
            minutes = "";
            seconds = "";
            ampm = "";

            if (watermark != null)
            {
                for (int i = 0; i < watermark.Length; i++)
                {
                    if (watermark[i] == '|')
                    {
                        // A fourth '|' marks the text as malformed. Characters after it still go
                        // to ampm but are cleared below.
                        if (!reachedHour)
                            reachedHour = true;
                        else if (!reachedMinutes)
                            reachedMinutes = true;
                        else if (!reachedSeconds)
                            reachedSeconds = true;
                        else
                            hasOnlyOnePiece = true;

                    }
                    else
                    {
                        if (!reachedHour)
                            hours += watermark[i];
                        else if (!reachedMinutes)
                            minutes += watermark[i];
                        else if (!reachedSeconds)
                            seconds += watermark[i];
                        else
                            ampm += watermark[i];
                    }
                }
            }
            
            // With more than four pieces all outputs are reset to empty, so "a|b|c|d|e" yields
            // four empty strings.
            if (hasOnlyOnePiece)
            {
                hours = "";
                minutes = "";
                seconds = "";
                ampm = "";
            }
        }

        public override void RenderWatermark()
        {
            // First draw watermark (when applicable)
            
            var withWatermark = Control as IHasWatermark;
            // The split path applies only to ThreeParts or Measure and to watermark text
            // containing '|'. Every other case draws one string in the whole input rectangle.
            if (withWatermark != null && !string.IsNullOrEmpty(withWatermark.Watermark))
            {
                var watermarkFont = FontAdapter.Convert(this.WatermarkFont);
                var appearance = GetAppearance();
                var watermarkParts = WatermarkParts(withWatermark);
                if ((appearance == TimeControlAppearance.ThreeParts || appearance == TimeControlAppearance.Measure) &&
                    withWatermark.Watermark.Contains("|"))
                {
                    var boundingBoxes = GetBoundingBoxes();
                    // If the piece count and box count differ, nothing is drawn rather than
                    // placing pieces in the wrong boxes.
                    if (boundingBoxes.Count != watermarkParts.Count)
                    {
                        return;
                    }

                    // Piece i goes into box i, left aligned and vertically centred, using the
                    // converted WatermarkFont.
                    for (int i = 0; i < watermarkParts.Count; i++)
                    {
                        var phrase = new Phrase(watermarkParts[i], watermarkFont);
                        TextAdapter.RenderTextAligned(Content, phrase, TextAdapter.GetInputTextRectangle(boundingBoxes[i]),
                                                      HorizontalAlignment.Left, VerticalAlignment.Center,
                                                      PdfCreator.Settings.LeftToRight);
                    }

                    return;
                }
                // Text without '|' is drawn unchanged.
                var watermark = withWatermark.Watermark;

                // For a single box, the pieces are joined with the culture time separator, e.g.
                // "hh", "mm" becomes "hh:mm", or with the ':' of the "h:mm" fallback when no
                // culture is configured.
                if (withWatermark.Watermark.Contains("|") && watermarkParts.Count > 0)
                {
                    watermark = String.Join(PdfCreator.Settings.Culture == null ? ":" : PdfCreator.Settings.Culture.DateTimeFormat.TimeSeparator, watermarkParts);
                }

                var watermarkPhrase = new Phrase(watermark, FontAdapter.Convert(withWatermark.WatermarkFont));
                var watermarkBoundingBox = TextAdapter.GetInputTextRectangle(BoundingBox);
                TextAdapter.RenderTextAligned(Content, watermarkPhrase, watermarkBoundingBox, HorizontalAlignment.Left, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
            }
        }

        /// <summary>
        /// Hours always come first, then minutes, seconds and AM/PM only when TimePattern shows
        /// them. For a pattern with minutes only, "hh|mm|ss" gives "hh" and "mm" and drops "ss". A
        /// piece the watermark lacks still takes its place as an empty string.
        /// </summary>
        public List<string> WatermarkParts(IHasWatermark watermark)
        {
            var list = new List<string>();

            string hours;
            string minutes;
            string seconds;
            string ampm;
            ParseWatermarkText(watermark.Watermark, out hours, out minutes, out seconds, out ampm);
            list.Add(hours);

            if (DisplayMinutes)
            {
                list.Add(minutes);
            }

            if (DisplaySeconds)
            {
                list.Add(seconds);
            }

            if (DisplayAmPm)
            {
                list.Add(ampm);
            }

            return list;
        }

        /// <summary>
        /// Every Display flag and all value formatting come from this pattern, so it decides both
        /// which boxes exist and what each one shows.
        /// </summary>
        public virtual string TimePattern
        {
            get
            {
                return PdfCreator.Settings.Culture == null
                           ? "h:mm"
                           : PdfCreator.Settings.Culture.DateTimeFormat.ShortTimePattern;
            }
        }

        public virtual bool DisplayMinutes
        {
            get
            {
                return DateTimeUtils.HasMinutes(TimePattern);
            }
        }

        public virtual bool DisplaySeconds
        {
            get
            {
                return DateTimeUtils.HasSeconds(TimePattern);
            }
        }

        public virtual bool DisplayAmPm
        {
            get
            {
                return DateTimeUtils.HasAMPM(TimePattern);
            }
        }

        /// <summary>
        /// Controls that do not implement IHasTimeControlAppearance are drawn as TextInput.
        /// </summary>
        public virtual TimeControlAppearance GetAppearance()
        {
            var hasAppearance = Control as IHasTimeControlAppearance;
            var timeAppearance = TimeControlAppearance.TextInput;
            if (hasAppearance != null)
            {
                timeAppearance = hasAppearance.Appearance;
            }

            return timeAppearance;
        }
    }
}
