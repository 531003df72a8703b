/*
 * Draws a run of text as a button: a rounded rectangle with an optional border, filled with the
 * button's solid background colour, with the text painted on top. The constructor resolves colours
 * and pixel sizes once from the button element. GetSize tells the text layout how wide the run is,
 * and Draw paints into the space that width reserves. Both use the fixed width when one was set
 * and the measured text width otherwise.
 */
using System;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Color = Android.Graphics.Color;
using SColor = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using IHasGetBackground = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetBackground;
using UnitType = PritaNor.Blaise.Runtime.DataContract.Layout.Types.UnitType;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{

    public class BrushSpan : ReplacementSpan
    {
        private IButtonElement _buttonElement;
        /// <summary>
        /// Stays transparent when the background is not a solid colour brush.
        /// </summary>
        private Color _backgroundColor = Color.Transparent;
        private Color _textColor = Color.Black;
        /// <summary>
        /// Zero means no fixed size; only pixel units set these, and other unit types leave them at
        /// zero.
        /// </summary>
        private int _width;
        private int _height;
        private Color _borderColor;

        public BrushSpan(IButtonElement buttonElement, FontInfo fontInfo) {
            _buttonElement = buttonElement;
            IBrush backgroundBrush = this._buttonElement.GetBackground();
            if (backgroundBrush is ISolidColorBrush) {
                _backgroundColor =
                    AndroidConverter.ConvertColor(((ISolidColorBrush) backgroundBrush).SolidColor);
            }

            if (_buttonElement.Width.UnitType == UnitType.Pixel) {
                // Pixel values are scaled by the screen density and rounded, so 40 at density 2.0
                // gives 80.
                _width = Convert.ToInt32(_buttonElement.Width.Value * Helper.DisplayMetrics.Density);
            }
            if (_buttonElement.Height.UnitType == UnitType.Pixel) {
                _height = Convert.ToInt32(_buttonElement.Height.Value * Helper.DisplayMetrics.Density);
            }
            if (fontInfo != null) {
                _textColor = AndroidConverter.ConvertColor(fontInfo.GetColor());
            }
            // The border colour is resolved only when a border will be drawn, which matches the
            // check in Draw.
            if (buttonElement.BorderWidth > 0) {
                _borderColor = AndroidConverter.ConvertColor(buttonElement.BorderColor);
            }
        }

        public override void Draw(Canvas canvas, ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
        {
            float width = _width != 0 ? _width : measureText(paint, text, start, end);
            // The text baseline is the line's own baseline unless a fixed height is set. In that
            // case it sits that many pixels below the top of the line.
            float hite = _height != 0 ? top + _height : y;
            RectF rect = null;
            // The rectangle always spans the full line height from top to bottom; a fixed height
            // moves only the text.
            rect = new RectF(x, top, x + width, bottom);
            if (_buttonElement.BorderWidth > 0) {
                paint.SetStyle(Paint.Style.Stroke);
                paint.Color = _borderColor;
                paint.StrokeWidth = (float)_buttonElement.BorderWidth;
                // Only the top-left corner radius is used, for both radius axes and all four
                // corners.
                canvas.DrawRoundRect(rect, (float)_buttonElement.CornerRadius.TopLeft, (float)_buttonElement.CornerRadius.TopLeft, paint);
            }
            // The fill is painted after the border on the same rectangle. The shared paint is left
            // in fill style with the text colour.
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = _backgroundColor;
            canvas.DrawRoundRect(rect, (float)_buttonElement.CornerRadius.TopLeft, (float)_buttonElement.CornerRadius.TopLeft, paint);
            paint.Color = _textColor;
            canvas.DrawText(text, start, end, x, hite, paint);
        }

        public override int GetSize(Paint paint, ICharSequence text, int start, int end, Paint.FontMetricsInt fm) {
            if (_width == 0) {
                // The font metrics are left untouched, so the span changes only the run's width,
                // not the line height. Convert.ToInt32 rounds half to even, so 12.5 becomes 12.
                return Convert.ToInt32(measureText(paint, text, start, end));
            }
            else {
                return _width;
            }
        }

        private float measureText(Paint paint, ICharSequence text, int start, int end)
        {
            return paint.MeasureText(text, start, end);
        }
    }
}
