using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Typeface span that carries a loaded typeface (an embedded font) instead of a family name only;
    /// a size or colour given with it is applied too, null leaves the paint's own.
    /// </summary>
    public class CustomTypefaceSpan : TypefaceSpan
    {
        private readonly Typeface _typeface;
        private readonly float? _size;
        private readonly Color? _color;

        public CustomTypefaceSpan(string family, Typeface typeface, float? size, Color? color)
            : base(family)
        {
            _typeface = typeface;
            _size = size;
            _color = color;
        }

        public void UpdateDrawState(TextPaint paint)
        {
            UpdateMeasureState(paint);
            if (_color.HasValue)
            {
                paint.Color = _color.Value;
            }
        }

        public void UpdateMeasureState(TextPaint paint)
        {
            paint.SetTypeface(_typeface);
            if (_size.HasValue)
            {
                paint.TextSize = _size.Value;
            }
        }
    }
}
