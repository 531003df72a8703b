/*
 * Draws a filled rectangle with an optional outline, rounded when a corner radius is set, and
 * reports its size to the layout engine. The colours, stroke width, stroke style and radius are
 * plain properties read at draw time, so they should be set before Android calls OnDraw. The
 * outline paint is built by BlaiseLine.GetPaint from the stroke width, colour and style. Sizing
 * goes through the MeasuredControl built from the base control, and GetIntrinsicSize turns its
 * width and height units into a size.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using System;
using System.Drawing;
using Color = Android.Graphics.Color;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseRect : View, IHasMeasuredControl, ICalculatesSize
    {
        #region Fields
        private GradientDrawable _background;
        private MeasuredControl _measuredControl;

        #endregion

        #region Properties

        public Color InsideColor { get; set; }
        public int StrokeWidth { get; set; }
        public Color StrokeColor { get; set; }
        public LineStyle StrokeStyle { get; set; }
        public StrokeRadius Radius { get; set; }

        #endregion

        #region Constructors

        public BlaiseRect(Context context, IBaseControl baseControl) :
            base(context)
        {
            _measuredControl = new MeasuredControl(this, baseControl);
        }
        #endregion

        #region Overrides

        protected override void OnDraw(Canvas canvas)
        {
            // The view's pixel size is divided by the display density, so both rectangles are laid
            // out in density-independent units rather than raw pixels.
            var height = (int)(this.Height / Helper.DisplayMetrics.Density);
            var width = (int)(this.Width / Helper.DisplayMetrics.Density);

            // The fill is drawn first, so the outline, when there is one, paints over its edges.
            var background = new Paint { Color = InsideColor };

            var rect = new RectF(Math.Min(0, StrokeWidth / 2), Math.Min(0, StrokeWidth / 2), width - Math.Min(0, StrokeWidth), height - Math.Min(0, StrokeWidth));
            canvas.DrawRect(rect, background);
            // A zero or negative StrokeWidth skips the outline and leaves only the fill.
            if (StrokeWidth > 0)
            {
                var strokeRect = new RectF(0, 0, width, height);
                if (Radius != null)
                {
                    // A radius object with both values at 0 or below falls back to square corners,
                    // just as a null Radius does.
                    if (Radius.Rx > 0 || Radius.Ry > 0)
                    {
                        // When only one radius is positive it is used for both axes: Rx 0 and Ry 6
                        // draws corners of 6 by 6.
                        canvas.DrawRoundRect(strokeRect, Radius.Rx > 0 ? Radius.Rx : Radius.Ry, Radius.Ry > 0 ? Radius.Ry : Radius.Rx,
                            BlaiseLine.GetPaint(StrokeWidth, StrokeColor, StrokeStyle));
                    }
                    else
                    {
                        canvas.DrawRect(strokeRect, BlaiseLine.GetPaint(StrokeWidth, StrokeColor, StrokeStyle));
                    }
                }
                else
                {
                    canvas.DrawRect(strokeRect, BlaiseLine.GetPaint(StrokeWidth, StrokeColor, StrokeStyle));
                }
            }
        }
        #endregion

        #region IHasMeasuredControl

        public IMeasuredControl MeasuredControl
        {
            get
            {
                return _measuredControl;
            }
            set
            {
                _measuredControl = null;
                _measuredControl = value as MeasuredControl;
            }
        }
        #endregion

        #region IRenderToView

        public void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }
        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        #endregion

        #region ICalculatesSize

        /// <summary>
        /// Auto takes the background drawable's intrinsic size, or 0 when there is no background,
        /// and Pixel uses the fixed value. Stretch leaves 0 here, unlike the radio button, which
        /// returns the available space. For example, a Pixel width of 50 and an Auto height with no
        /// background gives (50, 0).
        /// </summary>
        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;
            switch (_measuredControl.Width.UnitType)
            {
                case UnitType.Auto:
                    if (Background != null)
                    {
                        width = Background.IntrinsicWidth;
                    }
                    break;
                case UnitType.Pixel:
                    width = _measuredControl.Width.Value;
                    break;
                case UnitType.Stretch:
                    break;
            }
            switch (_measuredControl.Height.UnitType)
            {
                case UnitType.Auto:
                    if (Background != null)
                    {
                        height = Background.IntrinsicHeight;
                    }
                    break;
                case UnitType.Pixel:
                    height = _measuredControl.Height.Value;
                    break;
                case UnitType.Stretch:
                    break;
            }
            return new SizeF(width, height);
        }


        #endregion

        #region IHasMeasuredControlComponents

        /// <summary>
        /// Each component getter returns this cast to the interface, which is null unless a
        /// subclass implements it, so callers must test for null.
        /// </summary>
        public ICalculatesTextSize CalculatesTextSize { get { return this as ICalculatesTextSize; } }
        public IHasDataField HasDataField { get { return this as IHasDataField; } }
        public IHasFontInfo HasFontInfo { get { return this as IHasFontInfo; } }
        public IHasSizeConstraints HasSizeConstraints { get { return this as IHasSizeConstraints; } }
        public IContainsRichText ContainsRichText { get { return this as IContainsRichText; } }

        #endregion

        #region IHasGetDataValueObject

        public IHasGetDataValueObject HasGetDataValueObject
        {
            get
            {
                return this as IHasGetDataValueObject;
            }
        }

        #endregion
    }
}
