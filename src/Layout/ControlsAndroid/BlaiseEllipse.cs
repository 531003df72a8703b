/*
 * Draws a filled ellipse with an outline and reports its size to the layout measurement code.
 * OnDraw fills an oval slightly inset from the view bounds with InsideColor. It then strokes an
 * oval over the full bounds with a paint from BlaiseLine.GetPaint, so the outline is drawn over
 * the edge of the fill. GetIntrinsicSize takes pixel sizes from the measured control and uses the
 * background drawable for Auto sizes.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Implements an ellipse control.
    /// </summary>
    public class BlaiseEllipse : View, IHasMeasuredControl, ICalculatesSize
    {
        private GradientDrawable _background = null;
        /// <summary>
        /// Created in the constructor from the layout element; sizing, CreateView and RefreshView
        /// all read it.
        /// </summary>
        private MeasuredControl _measuredControl = null;

        /// <summary>
        /// Base control description
        /// </summary>
        /// <param name="context">Main Android activity for this program</param>
        /// <param name="baseControl">Data entry layout element that defined this button.</param>
        public BlaiseEllipse(Context context, IBaseControl baseControl)
            : base(context)
        {
            _measuredControl = new MeasuredControl(this, baseControl);
        }


        public Android.Graphics.Color InsideColor
        {
            get;
            set; 
        }

        /// <summary>
        /// Serves both as the outline paint width and as the source of the fill oval's insets in
        /// OnDraw.
        /// </summary>
        public int StrokeWidth
        {
            get;
            set;
        }

        public Android.Graphics.Color StrokeColor
        {
            get;
            set;
        }

        public LineStyle StrokeStyle
        {
            get;
            set;
        }

        /// <summary>
        /// The fill inset is Math.Min(1, StrokeWidth / 2) at the left and top and Math.Min(2,
        /// StrokeWidth) at the right and bottom. With StrokeWidth 4 on a 100 by 60 view the fill
        /// oval is (1, 1, 98, 58). With StrokeWidth 1, integer division gives a left inset of 0 and
        /// a right edge of 99. With StrokeWidth 0 the fill covers the full bounds.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            // Get the colors
            Android.Graphics.Color insideColor = InsideColor;
            {
                //calculate the circle drawing region
                var insideCircle = new RectF(Math.Min(1, StrokeWidth / 2), Math.Min(1, StrokeWidth / 2), Width - Math.Min(2, StrokeWidth), Height-Math.Min(2, StrokeWidth));
                var paint = new Paint { Color = InsideColor };
                canvas.DrawOval(insideCircle,paint);
            }
            
            //Draw the outline
            {
                var outlineCircle = new RectF(0, 0, Width, Height);
                // Drawn after the fill so that the stroke lies over the fill's edge.
                canvas.DrawOval(outlineCircle, BlaiseLine.GetPaint(StrokeWidth, StrokeColor, StrokeStyle));
            }

        }

        #region Interface IHasMeasuredControl

        public IMeasuredControl MeasuredControl
        {
            get { return _measuredControl; }
            // A value that is not a MeasuredControl is stored as null.
            set { _measuredControl = null; _measuredControl = value as MeasuredControl; }
        }

        public void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        #endregion

        #region Interface ICalculatesSize

        /// <summary>
        /// Example: with Width Pixel 40 and Height Auto, the result is 40 by the background's
        /// intrinsic height, or 40 by 0 with no background. A background drawable without an
        /// intrinsic size reports -1, which passes through. Percentage sides and unlisted unit
        /// types stay 0.
        /// </summary>
        public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;
            switch(_measuredControl.Width.UnitType)
            {
                case UnitType.Auto:
                    if (Background != null)
                            width = Background.IntrinsicWidth;
                    break;
                case UnitType.Pixel:
                        width = _measuredControl.Width.Value;
                    break;
                case UnitType.Percentage:
                    break;

            }

            switch (_measuredControl.Height.UnitType)
            {
                case UnitType.Auto:
                    if (Background != null)
                            height = Background.IntrinsicHeight;
                    break;
                case UnitType.Pixel:
                        height = _measuredControl.Height.Value;
                    break;
                case UnitType.Percentage:
                    break;
            }

            return new System.Drawing.SizeF(width, height);
        }

        /// <summary>
        /// Each of these properties returns this only when the runtime type implements that
        /// measurement interface, and null otherwise.
        /// </summary>
        public PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize CalculatesTextSize
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasDataField HasDataField
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasDataField; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject HasGetDataValueObject
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasFontInfo HasFontInfo
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasFontInfo; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints HasSizeConstraints
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints; }
        }

        public PritaNor.Blaise.Layout.Measurement.IContainsRichText ContainsRichText
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IContainsRichText; }
        }

        #endregion
    }
}
