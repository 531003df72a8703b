/*
 * Draws a number slider into the PDF as a static picture: a gray track, optional tick marks and
 * number labels, and a thumb at the answered value. MinValue and MaxValue come from the field's
 * Real or Integer value type, and SelectedValue comes from the answer. SliderButton turns these
 * into the thumb's rectangle. DrawPath centres a horizontal track on that thumb, so track and
 * thumb share one vertical position. The tick and label loops spread the range evenly across the
 * box width.
 */
using System;
using System.Globalization;
using System.Text;
using iTextSharp.text;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.ControlsPdf.Adapters;
using PritaNor.Blaise.Layout.ControlsPdf.Events;
using PritaNor.Blaise.Layout.ControlsPdf.Extensions;
using PritaNor.Blaise.Layout.ControlsPdf.Interfaces;
using PritaNor.Blaise.Layout.ControlsPdf.Output;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using SizeF = System.Drawing.SizeF;
using Rectangle = iTextSharp.text.Rectangle;

namespace PritaNor.Blaise.Layout.ControlsPdf
{
    public class PdfNumberSliderControl : PdfDataValueControl<INumberSlider>
    {
        #region Fields

        /// <summary>
        /// Length of each tick line in PDF points. Ticks start LabelSize away from the edge, so a
        /// label row and a tick row together take 26 points.
        /// </summary>
        private const float TickSize = 10;
        /// <summary>
        /// SliderButton puts the thumb's left edge ThumbWidth/2 (1 point) before the value position
        /// and its right edge ThumbWidth (2 points) after it.
        /// </summary>
        private const float ThumbWidth = 2;
        /// <summary>
        /// Height kept free at the box edge for a row of labels; ticks are drawn just inside it.
        /// </summary>
        private const float LabelSize = 16;
        #endregion
        #region Constructor
        public PdfNumberSliderControl(INumberSlider control, IDataValueObject dataField, PdfCreator pdfCreator) : base(control, dataField, pdfCreator)
        {
        }
        #endregion

        #region Override

        /// <summary>
        /// Adds room to the base size for the thumb plus one tick-and-label band, or two bands with
        /// TopLeft placement. The room goes on the axis across the slider: height when horizontal,
        /// width when vertical. Example: base height 20, ThumbSize 10 and TopLeft give 20 + 10 + 52
        /// = 82.
        /// </summary>
        public override SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            SizeF intrinsicSize = base.GetIntrinsicSize(availableWidth, availableHeight);

            // 26 is LabelSize plus TickSize. TopLeft doubles it because ticks and labels are then
            // drawn at both the top and the bottom edge.
            float tickLabelHeight = 26;
            if (Control.TickPlacement == TickPlacement.TopLeft)
                tickLabelHeight = tickLabelHeight * 2;
             
            if (Control.Orientation == Orientation.Horizontal)
                intrinsicSize.Height += (float)Control.ThumbSize + tickLabelHeight;
            else
                intrinsicSize.Width += (float)Control.ThumbSize + tickLabelHeight;

            return intrinsicSize;
        }
        /// <summary>
        /// Builds only the track path, which RenderBackground fills and RenderBorder strokes. A
        /// horizontal track spans the full width, is TrackSize high and is centred on the thumb's
        /// vertical centre. A vertical track spans the full height at the left edge and is
        /// TrackSize wide. Any other orientation leaves an empty path.
        /// </summary>
        public override void DrawPath()
        {
            Content.NewPath();

            if (Control.Orientation == Orientation.Horizontal)
            {
                Content.Rectangle(BoundingBox.Left, SliderButton.VerticalCenter() - ((float)Control.TrackSize * 0.5f), BoundingBox.Width, (float)Control.TrackSize);
            }
            else if (Control.Orientation == Orientation.Vertical)
            {
                Content.Rectangle(BoundingBox.Left, BoundingBox.Bottom, (float)Control.TrackSize, BoundingBox.Height);
            }

            Content.ClosePath();
        }
        #endregion

        /// <summary>
        /// Lower end of the range, taken from the field's RealType or IntegerType and converted to
        /// float; any other data type gives 0.
        /// </summary>
        public virtual float MinValue
        {
            get
            {
                if (DataType == DataType.Real)
                    return (float)RealType.MinValue.Value;
                else if (DataType == DataType.Integer)
                    return (float)IntegerType.MinValue.Value;
                return 0;
            }
        }
        /// <summary>
        /// Without a data value object the type reads as String, so MinValue and MaxValue then
        /// return 0.
        /// </summary>
        public DataType DataType
        {
            get
            {
                if (DataValueObject != null)
                    return DataValueObject.DataValue.DataType;
                return DataType.String;
            }
        }
        /// <summary>
        /// Null when there is no data value object or when its value type is not a RealType.
        /// </summary>
        public RealType RealType
        {
            get
            {
                if (DataValueObject != null)
                    return DataValueObject.ValueType as RealType;
                return null;
            }
        }
        public IntegerType IntegerType
        {
            get
            {
                if (DataValueObject != null)
                    return DataValueObject.ValueType as IntegerType;
                return null;
            }
        }
        /// <summary>
        /// Upper end of the range, following the same rules as MinValue.
        /// </summary>
        public virtual float MaxValue
        {
            get
            {
                if (DataType == DataType.Real)
                    return (float)RealType.MaxValue.Value;
                else if (DataType == DataType.Integer)
                    return (float)IntegerType.MaxValue.Value;
                return 0;
            }
        }

        /// <summary>
        /// The answered number, read as the number text box reads it; without an answer the thumb
        /// sits at MinValue.
        /// </summary>
        public virtual float SelectedValue
        {
            get
            {
                var dataValue = DataValueObject != null ? DataValueObject.DataValue as IDataValue<decimal> : null;
                if (dataValue != null && dataValue.AnswerStatus == AnswerStatus.Response)
                    return (float)dataValue.Value;
                return MinValue;
            }
        }

        #region Methods
        /// <summary>
        /// Strokes the track outline in 1-point dark gray, then adds the ticks. DrawPath is called
        /// again here because painting a PDF path ends it.
        /// </summary>
        public override void RenderBorder()
        {
            DrawPath();

            Content.SetColorStroke(ColorAdapter.WpfDarkGray);
            Content.SetLineWidth(1.0f);
            Content.Stroke();

            RenderTickPath();
        }

        /// <summary>
        /// Draws light-gray ticks evenly along the width: TicksPerInterval steps per LabelInterval,
        /// plus one tick at the end. Example: range 0 to 100, LabelInterval 10 and TicksPerInterval
        /// 2 give 20 steps and 21 ticks, 10 points apart in a 200-point box. Nothing is drawn with
        /// no placement, a non-positive interval or an empty range.
        /// </summary>
        public virtual void RenderTickPath()
        {
            if (Control.TickPlacement == TickPlacement.None || Control.LabelInterval <= 0)
                return;

            // This counts steps, not ticks, and may be fractional; the loops draw a tick at every
            // whole step up to it.
            var numberOfLabels = ((MaxValue - MinValue) / Control.LabelInterval) * Control.TicksPerInterval;

            if (numberOfLabels > 0)
            {
                var distanceBetweenLabel = BoundingBox.Width / (float)numberOfLabels;
                Content.NewPath();

                // Top row: each tick runs from LabelSize to LabelSize + TickSize below the top
                // edge, leaving the top 16 points for labels.
                if (Control.TickPlacement == TickPlacement.TopLeft || Control.TickPlacement == TickPlacement.TopLeft)
                {
                    for (var i = 0f; i <= numberOfLabels; i++)
                    {
                        Content.MoveTo(BoundingBox.Left + (i * distanceBetweenLabel), BoundingBox.Top - LabelSize);
                        Content.LineTo(BoundingBox.Left + (i * distanceBetweenLabel), BoundingBox.Top - TickSize - LabelSize);
                    }
                }
                // Bottom row, mirrored above the bottom edge. TopLeft reaches both this block and
                // the one above.
                if (Control.TickPlacement == TickPlacement.TopLeft || Control.TickPlacement == TickPlacement.BottomRight)
                {
                    for (var i = 0f; i <= numberOfLabels; i++)
                    {
                        Content.MoveTo(BoundingBox.Left + (i * distanceBetweenLabel), BoundingBox.Bottom + LabelSize);
                        Content.LineTo(BoundingBox.Left + (i * distanceBetweenLabel), BoundingBox.Bottom + TickSize + LabelSize);
                    }
                }
                 
                Content.ClosePath();
                Content.SetLineWidth(1.0f);
                Content.SetColorStroke(ColorAdapter.WpfLightGray);
                Content.Stroke();
            }
        }
        
        /// <summary>
        /// Runs the base background first, then fills the track in light gray on top of it.
        /// </summary>
        public override void RenderBackground()
        {
            base.RenderBackground();

            DrawPath();

            Content.SetColorFill(ColorAdapter.WpfLightGray);
            Content.Fill();
        }

        /// <summary>
        /// Writes one label per LabelInterval, at the same x positions as every TicksPerInterval-th
        /// tick. Values are rounded to one decimal and formatted with the invariant culture.
        /// Example: range 0 to 10 with interval 2.5 gives four steps and the labels 0, 2.5, 5, 7.5
        /// and 10.
        /// </summary>
        public override void RenderText()
        {
            if (Control.TickPlacement == TickPlacement.None || Control.LabelInterval <= 0)
                return;

            var numberOfLabels = ((MaxValue - MinValue) / Control.LabelInterval);

            // Labels are drawn at size 11 in dark gray; these values are set on the font object
            // read from Control.Font.
            var font = Control.Font;
            font.Size = 11;
            font.Color.R = (byte) ColorAdapter.WpfDarkGray.R;
            font.Color.G = (byte) ColorAdapter.WpfDarkGray.G;
            font.Color.B = (byte) ColorAdapter.WpfDarkGray.B;
            var distanceBetweenLabel  = BoundingBox.Width / (float)numberOfLabels;

            if (Control.TickPlacement == TickPlacement.TopLeft || Control.TickPlacement == TickPlacement.TopLeft)
            {
                for (var i = 0f; i <= numberOfLabels; i++)
                {
                    var labelText = Math.Round(MinValue + (i * Control.LabelInterval), 1).ToString(CultureInfo.InvariantCulture);
                    var textDimension = TextAdapter.CalculateTextDimensions(Content, labelText, font);

                    // Centres the label horizontally on its tick position and places it in the top
                    // LabelSize band, with its height taken from the measured text.
                    var labelRectangle = new Rectangle(BoundingBox.Left + (distanceBetweenLabel * i) - (textDimension.Width*0.5f),BoundingBox.Top - textDimension.Height,
                        BoundingBox.Left + (distanceBetweenLabel * i) + textDimension.Width - (textDimension.Width * 0.5f),BoundingBox.Top);

                    TextAdapter.RenderTextAligned(Content, new Phrase(labelText, FontAdapter.Convert(font)), 
                        labelRectangle, HorizontalAlignment.Center, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                }
            }
            if (Control.TickPlacement == TickPlacement.TopLeft || Control.TickPlacement == TickPlacement.BottomRight)
            {
                for (var i = 0f; i <= numberOfLabels; i++)
                {
                    var labelText = Math.Round(MinValue + (i * Control.LabelInterval), 1).ToString(CultureInfo.InvariantCulture);
                    var textDimension = TextAdapter.CalculateTextDimensions(Content, labelText, font);

                    // Same centring, with the label sitting on the bottom edge.
                    var labelRectangle = new Rectangle(BoundingBox.Left + (distanceBetweenLabel * i) - (textDimension.Width * 0.5f), BoundingBox.Bottom,
                        BoundingBox.Left + (distanceBetweenLabel * i) + textDimension.Width - (textDimension.Width * 0.5f), BoundingBox.Bottom + textDimension.Height);

                    TextAdapter.RenderTextAligned(Content, new Phrase(labelText, FontAdapter.Convert(font)), labelRectangle, HorizontalAlignment.Center, VerticalAlignment.Center, PdfCreator.Settings.LeftToRight);
                }
            }
        }

        /// <summary>
        /// Get the rectangle of the slider button
        /// </summary>
        public virtual Rectangle SliderButton
        {
            get
            {
                // Maps the value linearly onto the width. Example: range 0 to 100, selected 25 and
                // width 200 give pos 50, so the thumb spans Left + 49 to Left + 52.
                var pos = (SelectedValue - MinValue)*(BoundingBox.Width/(MaxValue - MinValue));
                Rectangle rectangle;
                if (Control.Orientation == Orientation.Horizontal)
                {
                    var verticalCenter = BoundingBox.VerticalCenter();

                    // With TopLeft the thumb's top edge sits LabelSize + TickSize below the box
                    // top, just under the top tick row. Otherwise the thumb's bottom edge is the
                    // box's vertical centre.
                    if (Control.TickPlacement == TickPlacement.TopLeft || Control.TickPlacement == TickPlacement.TopLeft)
                    {
                        verticalCenter = BoundingBox.Top - LabelSize - TickSize - (float)Control.ThumbSize;
                    }

                    rectangle = new Rectangle(BoundingBox.Left + pos - ThumbWidth / 2.0f,
                        verticalCenter, 
                        BoundingBox.Left + pos + ThumbWidth,
                        verticalCenter + (float)Control.ThumbSize);
                }
                else
                    rectangle = new Rectangle(BoundingBox.Left + pos - ThumbWidth / 2.0f, BoundingBox.Bottom, BoundingBox.Left + pos + ThumbWidth, BoundingBox.Bottom + (float)Control.ThumbSize);
                return rectangle;
            }
        }

        /// <summary>
        /// Draws the thumb as a light-gray filled and stroked rectangle. It always returns true, so
        /// an unanswered field still shows a thumb at MinValue.
        /// </summary>
        public override bool RenderUserValue()
        {
            var rectangle = SliderButton;

            Content.NewPath();
            Content.Rectangle(rectangle.Left, rectangle.Bottom, rectangle.Width, rectangle.Height);
            Content.ClosePath();

            Content.SetColorFill(ColorAdapter.WpfLightGray);
            Content.FillStroke();

            return true;
        }
        #endregion
    }
}
