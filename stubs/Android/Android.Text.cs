// Stands in for Android (Xamarin.Android's Android.Text, .Method, .Style and .Format): input types, text change
// event arguments, spannable text that keeps its spans, input filters, key listeners, and a static layout that
// breaks text into lines by the paint's measure.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextFlagAutoComplete = 65536,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288,
        TextVariationPassword = 128,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        DatetimeVariationDate = 16,
        DatetimeVariationTime = 32,
    }

    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }

        public IEditable Editable { get; private set; }
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    public interface IEditable : ISpannable
    {
    }

    /// <summary>Text with its spans, in the order they were set.</summary>
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        private readonly System.Text.StringBuilder _text;
        private readonly List<Tuple<Java.Lang.Object, int, int>> _spans = new List<Tuple<Java.Lang.Object, int, int>>();

        public SpannableStringBuilder() { _text = new System.Text.StringBuilder(); }
        public SpannableStringBuilder(string text) { _text = new System.Text.StringBuilder(text); }

        public IList<Tuple<Java.Lang.Object, int, int>> Spans { get { return _spans; } }

        public SpannableStringBuilder Append(string text) { _text.Append(text); return this; }
        /// <summary>
        /// Only the characters are appended; spans carried by the appended text are dropped,
        /// whereas Android's SpannableStringBuilder copies them along.
        /// </summary>
        public SpannableStringBuilder Append(Java.Lang.ICharSequence text) { _text.Append(text.ToString()); return this; }
        /// <summary>
        /// The flags are ignored and every call adds an entry, so setting the same object twice
        /// lists it twice; Android moves an already attached span to the new range instead.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { _spans.Add(Tuple.Create(what, start, end)); }
        public char CharAt(int index) { return _text[index]; }
        public int Length() { return _text.Length; }
        /// <summary>
        /// Returns a plain string without spans; Android's subSequence returns a
        /// SpannableStringBuilder that keeps the spans inside the range.
        /// </summary>
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { return new Java.Lang.String(_text.ToString(start, end - start)); }
        public override string ToString() { return _text.ToString(); }
        public IEnumerator<char> GetEnumerator() { return _text.ToString().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IInputFilter : IJavaObject
    {
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public abstract class InputFilter : Java.Lang.Object, IInputFilter
    {
        public abstract Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>Keeps the text at most Max characters long: typing beyond it is cut off.</summary>
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }

        public int Max { get; private set; }

        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String(string.Empty);
            if (keep >= end - start) return null;
            // Example: Max 10, dest of 8 characters, nothing replaced, source of 5 characters
            // gives keep 2 and the first two source characters. Android's LengthFilter also steps
            // back one character when the cut would split a surrogate pair; this stub can split
            // it.
            return source.SubSequenceFormatted(start, start + keep);
        }
    }

    public class TextPaint : Paint
    {
        public TextPaint() { }
        /// <summary>
        /// Copies only text size and typeface; Android's TextPaint(Paint) copies every setting of
        /// the paint, such as color and flags.
        /// </summary>
        public TextPaint(Paint p) { TextSize = p.TextSize; SetTypeface(p.Typeface); }
    }

    public static class TextUtils
    {

        public enum TruncateAt
        {
            None = -1,
            Start = 0,
            Middle = 1,
            End = 2,
            Marquee = 3,
        }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public abstract int LineCount { get; }
        public abstract float GetLineWidth(int line);
        public int Height { get; protected set; }

        public enum Alignment
        {
            AlignNormal = 0,
            AlignOpposite = 1,
            AlignCenter = 2,
        }
    }

    /// <summary>Breaks the text at spaces so that no line is wider than the given width.</summary>
    public class StaticLayout : Layout
    {
        private readonly List<float> _lineWidths = new List<float>();

        public StaticLayout(Java.Lang.ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
            : this(source.ToString(), paint, width, align, spacingmult, spacingadd, includepad)
        {
        }

        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            foreach (var paragraph in source.Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && paint.MeasureText(candidate) > width)
                    {
                        _lineWidths.Add(paint.MeasureText(line));
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                _lineWidths.Add(paint.MeasureText(line));
            }
            // Height is the line count times TextSize times 1.2 times spacingmult, plus spacingadd
            // once: 3 lines at size 10 with 1 and 0 give 36. Android takes line height from the
            // font metrics and adds spacingadd to every line; align and includepad are ignored
            // here.
            Height = (int)Math.Ceiling(_lineWidths.Count * paint.TextSize * 1.2f * spacingmult + spacingadd);
        }

        public override int LineCount { get { return _lineWidths.Count; } }
        public override float GetLineWidth(int line) { return _lineWidths[line]; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject
    {
    }

    public interface IKeyListener : IJavaObject
    {
        Android.Text.InputTypes InputType { get; }
    }

    public interface ITransformationMethod : IJavaObject
    {
        Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view);
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    /// <summary>Accepts only the given characters (or digits, a sign and a decimal point).</summary>
    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted, InputTypes inputType) { Accepted = accepted; InputType = inputType; }

        public string Accepted { get; private set; }
        public InputTypes InputType { get; private set; }

        public static DigitsKeyListener GetInstance(bool sign, bool @decimal)
        {
            return new DigitsKeyListener("0123456789" + (sign ? "-+" : string.Empty) + (@decimal ? "." : string.Empty),
                InputTypes.ClassNumber | (sign ? InputTypes.NumberFlagSigned : 0) | (@decimal ? InputTypes.NumberFlagDecimal : 0));
        }

        public static DigitsKeyListener GetInstance(string accepted) { return new DigitsKeyListener(accepted, InputTypes.ClassNumber); }
    }

    /// <summary>Accepts any text.</summary>
    public class TextKeyListener : Java.Lang.Object, IKeyListener
    {
        public static TextKeyListener Instance { get; } = new TextKeyListener();

        public InputTypes InputType { get { return InputTypes.ClassText; } }
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public virtual Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view)
        {
            return new Java.Lang.String(new string('\u2022', source.Length()));
        }
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }

        public TypefaceStyle Style { get; private set; }
    }

    public class UnderlineSpan : CharacterStyle
    {
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }

        public Color ForegroundColor { get; private set; }
    }

    public class AbsoluteSizeSpan : CharacterStyle
    {
        public AbsoluteSizeSpan(int size, bool dip) { Size = size; Dip = dip; }

        public int Size { get; private set; }
        public bool Dip { get; private set; }
    }

    public class URLSpan : CharacterStyle
    {
        public URLSpan(string url) { URL = url; }

        public string URL { get; private set; }
    }

    public enum SpanAlign
    {
        Bottom = 0,
        Baseline = 1,
    }

    public class ImageSpan : CharacterStyle
    {
        public ImageSpan(Android.Graphics.Drawables.Drawable d, SpanAlign verticalAlignment) { Drawable = d; VerticalAlignment = verticalAlignment; }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public SpanAlign VerticalAlignment { get; private set; }
    }

    public class TypefaceSpan : CharacterStyle
    {
        public TypefaceSpan(string family) { Family = family; }

        public string Family { get; private set; }
    }

    public abstract class ReplacementSpan : CharacterStyle
    {
        public abstract int GetSize(Paint paint, Java.Lang.ICharSequence text, int start, int end, Paint.FontMetricsInt fm);
        public abstract void Draw(Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint);
    }
}

namespace Android.Text.Format
{
    /// <summary>The app names this namespace; none of its members is used.</summary>
    public static class DateFormat
    {
    }
}
