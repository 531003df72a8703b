using System.Globalization;
using Android.Text;
using Java.Lang;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.ControlsAndroid.Filters
{
    /// <summary>
    /// Refuses typing that makes the text no number, a number beyond the range's bound on its own
    /// side of zero, or a real with more decimals than its type allows. Below a positive minimum (or
    /// above a negative maximum) typing goes on, as more digits may still reach the range.
    /// A null culture reads the invariant number format.
    /// </summary>
    public class MinMaxDecimalInputFilter : Object, IInputFilter
    {
        private readonly decimal _min;
        private readonly decimal _max;
        private readonly CultureInfo _culture;
        private readonly INumberType _numberType;

        public MinMaxDecimalInputFilter(decimal min, decimal max, CultureInfo culture, INumberType numberType)
        {
            _min = min;
            _max = max;
            _culture = culture ?? CultureInfo.InvariantCulture;
            _numberType = numberType;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            string current = dest.ToString();
            string result = current.Substring(0, dstart) + source.ToString().Substring(start, end - start) + current.Substring(dend);
            NumberFormatInfo format = _culture.NumberFormat;

            // An empty text, a lone sign or a number ending in the separator is still being typed.
            if (result.Length == 0 || (result == format.NegativeSign && _min < 0))
                return null;
            string number = result.EndsWith(format.NumberDecimalSeparator) ? result.Substring(0, result.Length - format.NumberDecimalSeparator.Length) : result;

            decimal value;
            if (!decimal.TryParse(number, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, format, out value))
                return new String(string.Empty);
            if ((value >= 0 && value > _max) || (value < 0 && value < _min))
                return new String(string.Empty);

            IRealType realType = _numberType as IRealType;
            int separator = result.IndexOf(format.NumberDecimalSeparator);
            if (realType != null && realType.Decimals.HasValue && separator >= 0 &&
                result.Length - separator - format.NumberDecimalSeparator.Length > realType.Decimals.Value)
                return new String(string.Empty);

            return null;
        }
    }
}
