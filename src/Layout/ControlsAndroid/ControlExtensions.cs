/*
 * Extension methods that carry a layout control's description onto Android views. The two Bind
 * overloads do the same work for a TextView and a BlaiseLabel. Each applies the control's
 * background if one is defined, picks a horizontal alignment, mirrors it into gravity for
 * right-to-left layouts, and then loads the control's rich text with its font. SetVisibility maps
 * a flag to Visible or Gone, and SetControlSize applies only pixel sizes.
 */
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Hiding uses Gone rather than Invisible, so the view also gives up its space in the
        /// layout.
        /// </summary>
        public static void SetVisibility(this View view, bool visible)
        {
            if (visible)
            {
                view.Visibility = ViewStates.Visible;
            }
            else
            {
                view.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Alignment comes first from the IHasHorizontalTextAlignment property, then from a value
        /// returned by an ITextControl, and stays Left when neither supplies one. Background and
        /// gravity are set even when the control has no text.
        /// </summary>
        public static void Bind(this TextView textView, IBaseControl baseControl, bool isLeftToRight)
        {
            IBrush brush;
            if (baseControl.BackgroundDefined(out brush))
            {
                AndroidConverter.SetBackground(textView, brush);
            }

            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;

            if (baseControl is IHasHorizontalTextAlignment)
            {
                horizontalAlignment = (baseControl as IHasHorizontalTextAlignment).HorizontalTextAlignment;
            }
            else if (baseControl is ITextControl)
            {
                if ((baseControl as ITextControl).GetHorizontalTextAlignment().HasValue)
                {
                    horizontalAlignment = (baseControl as ITextControl).GetHorizontalTextAlignment().Value;
                }
            }
            else if (baseControl is IErrorTextControl)
            {
                var errorControl = baseControl as IHasHorizontalTextAlignment;
                if (errorControl != null)
                {
                    if (errorControl.GetHorizontalTextAlignment().HasValue)
                    {
                        horizontalAlignment = errorControl.GetHorizontalTextAlignment().Value;
                    }
                }
            }

            // Left and Right are logical: with isLeftToRight false, Right becomes Left gravity and
            // Left becomes Right, while Center is unchanged. For example, a Right-aligned control
            // in a right-to-left layout gets GravityFlags.Left.
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    textView.Gravity = GravityFlags.CenterHorizontal;
                    break;
                case HorizontalAlignment.Right:
                    textView.Gravity = (isLeftToRight) ? GravityFlags.Right : GravityFlags.Left;
                    break;
                // Any other alignment value falls through to the Left case.
                default:
                case HorizontalAlignment.Left:
                    textView.Gravity = (isLeftToRight) ? GravityFlags.Left : GravityFlags.Right;
                    break;
            }

            var textString = ControlFactory.GetText(baseControl);

            // With no text the method stops here, leaving typeface and rich text untouched.
            if (textString == null)
            {
                return;
            }

            var fontControl = baseControl as IHasFont;
            FontInfo parentFont = null;
            FontInfo childFont = null;
            if (fontControl != null)
            {
                parentFont = fontControl.Font;
                // The typeface is set from the FontInfo returned by CopyFontInfo, while the rich
                // text gets the control's own font object.
                childFont = ControlMeasurement.CopyFontInfo(parentFont, childFont);
                AndroidConverter.SetTypeface(textView, textString, childFont);
                AndroidConverter.AddRichText(textView, textString, parentFont);
            }
            else
            {
                // Controls without a font get no FontInfo: the typeface overload without one is
                // used, and rich text receives null.
                AndroidConverter.SetTypeface(textView, textString);
                AndroidConverter.AddRichText(textView, textString, null);
            }
        }

        /// <summary>
        /// Follows the same alignment and font rules as the TextView overload. Here the text is
        /// read before the alignment, and a null text skips only the font step instead of
        /// returning.
        /// </summary>
        public static void Bind(this BlaiseLabel label, IBaseControl baseControl, bool isLeftToRight)
        {
            IBrush brush;
            if (baseControl.BackgroundDefined(out brush))
            {
                AndroidConverter.SetBackground(label, brush);
            }

            IRichText rawText = ControlFactory.GetText(baseControl);

            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;

            if (baseControl is IHasHorizontalTextAlignment)
            {
                horizontalAlignment = (baseControl as IHasHorizontalTextAlignment).HorizontalTextAlignment;
            }
            else if (baseControl is ITextControl)
            {
                if ((baseControl as ITextControl).GetHorizontalTextAlignment().HasValue)
                {
                    horizontalAlignment = (baseControl as ITextControl).GetHorizontalTextAlignment().Value;
                }
            }
            else if (baseControl is IErrorTextControl)
            {
                var errorControl = baseControl as IHasHorizontalTextAlignment;
                if (errorControl != null)
                {
                    if (errorControl.GetHorizontalTextAlignment().HasValue)
                    {
                        horizontalAlignment = errorControl.GetHorizontalTextAlignment().Value;
                    }
                }
            }

            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    label.Gravity = GravityFlags.CenterHorizontal;
                    break;
                case HorizontalAlignment.Right:
                    label.Gravity = (isLeftToRight) ? GravityFlags.Right : GravityFlags.Left;
                    break;
                default:
                case HorizontalAlignment.Left:
                    label.Gravity = (isLeftToRight) ? GravityFlags.Left : GravityFlags.Right;
                    break;
            }

            if (rawText != null)
            {
                var fontControl = baseControl as IHasFont;
                FontInfo parentFont = null;
                FontInfo childFont = null;
                if (fontControl != null)
                {
                    parentFont = fontControl.Font;
                    childFont = ControlMeasurement.CopyFontInfo(parentFont, childFont);
                    AndroidConverter.AddRichText(label, rawText, parentFont);
                    AndroidConverter.SetTypeface(label, rawText, childFont);
                }
                else
                {
                    AndroidConverter.AddRichText(label, rawText, null);
                    AndroidConverter.SetTypeface(label, rawText);
                }
            }
        }

        /// <summary>
        /// Only pixel units are applied, after conversion by CalcAndroidWidth and
        /// CalcAndroidHeight; any other unit type leaves that dimension as the view already has it.
        /// </summary>
        public static void SetControlSize(this TextView textView, Unit width, Unit height)
        {
            if (width.UnitType == UnitType.Pixel)
            {
                textView.SetWidth(AndroidConverter.CalcAndroidWidth(width.Value));
            }


            if (height.UnitType == UnitType.Pixel)
            {
                textView.SetHeight(AndroidConverter.CalcAndroidHeight(height.Value));
            }
        }
    }
}
