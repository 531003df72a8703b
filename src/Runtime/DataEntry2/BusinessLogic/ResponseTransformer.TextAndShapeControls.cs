/*
 * Maps layout controls onto data-contract control objects, one CopyTo overload per pair of source
 * type and target interface. Many control kinds have two variants. The "Explicit" variant writes
 * each converted value straight onto the target. The variant that takes a PropertyStyle list hands
 * style values such as alignment, margin, border and stroke to helpers along with that list, while
 * references, URI, orientation and fonts are still written onto the target. Every CopyTo overload
 * first delegates to a more general CopyTo by casting the target to a broader interface, then
 * copies its own properties; fonts go through CopyFont, which prefers a combined font name over a
 * font definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Contract = PritaNor.Blaise.Runtime.DataContract;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        #region Special Answers

        /// <summary>
        /// Explicit copy for a special-answer button: the shared special-answer properties come
        /// first, then text margin, alignment, border color and font, each converted through
        /// DataConversion.TypesConvert.
        /// </summary>
        private static void CopyTo(Layout.Controls.SpecialAnswerButton source, Contract.DataEntry2.Controls.ISpecialAnswerButtonExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.ISpecialAnswerControlExplicit)target);

            //Text Margin
            target.TextMargin = DataConversion.TypesConvert.Convert(source.TextMargin.TypedValue);

            //Text Align
            if (!source.HorizontalTextAlignment.UseCurrent)
            {
                // Horizontal alignment is written only when the layout value is not marked
                // UseCurrent, so a UseCurrent value leaves the target's own alignment in place.
                target.SetHorizontalTextAlignment(DataConversion.TypesConvert.Convert(source.HorizontalTextAlignment.TypedValue));
            }

            // Vertical alignment is optional on the contract side; a target that lacks
            // IHasVerticalTextAlignment simply receives no vertical alignment.
            if (target is Contract.DataEntry2.Controls.IHasVerticalTextAlignment)
            {
                (target as Contract.DataEntry2.Controls.IHasVerticalTextAlignment).VerticalTextAlignment = DataConversion.TypesConvert.Convert(source.VerticalTextAlignment.TypedValue);
            }

            //Grid Color
            target.BorderColor = DataConversion.TypesConvert.Convert(source.BorderColor.TypedValue);

            // The as-cast yields null for a target without IHasFont, and CopyFont then does
            // nothing.
            CopyFont(source, target as Contract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Style-list variant: margin, alignment and border are passed to helpers together with
        /// propertyStyles instead of being set on the target, while the font is still written on
        /// the target itself.
        /// </summary>
        private static void CopyTo(Layout.Controls.SpecialAnswerButton source, Contract.DataEntry2.Controls.ISpecialAnswerButton target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.ISpecialAnswerControl)target, propertyStyles);

            //Text margin
            CopyTextMargin(source.TextMargin, propertyStyles);

            //Text align
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            // Unlike the explicit variant, there is no UseCurrent or interface check here; both
            // alignment values go to the helpers unconditionally, and CopyBorder receives the
            // border width together with the color.
            CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);

            //Grid color
            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);

            CopyFont(source, target as Contract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Check boxes and radio buttons carry nothing beyond the shared special-answer properties,
        /// so these overloads only forward to that copy.
        /// </summary>
        private static void CopyTo(Layout.Controls.SpecialAnswerCheckBox source, Contract.DataEntry2.Controls.ISpecialAnswerCheckBoxExplicit target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.ISpecialAnswerControlExplicit)target);
            //Base
        }

        private static void CopyTo(Layout.Controls.SpecialAnswerRadioButton source, Contract.DataEntry2.Controls.ISpecialAnswerRadioButtonExplicit target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.ISpecialAnswerControlExplicit)target);
            //Base
        }

        #endregion

        #region Response Controls

        /// <summary>
        /// Response radio buttons copy the base control and then the field reference; the converted
        /// reference is cast with as, so a conversion result of another type leaves Reference null.
        /// </summary>
        private static void CopyTo(Layout.Controls.ResponseRadioButton source, Contract.DataEntry2.Controls.IResponseControlExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            //Reference
            target.Reference = Convert(source.Reference) as Contract.DataEntry.FieldReference;
        }

        private static void CopyTo(Layout.Controls.ResponseRadioButton source, Contract.DataEntry2.Controls.IResponseControl target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            //Reference
            target.Reference = Convert(source.Reference) as Contract.DataEntry.FieldReference;
        }

        #endregion

        /// <summary>
        /// Font copy shared by the controls here. When the contract object also implements
        /// IHasFontName and the layout supplies a non-empty combined font name, only FontName is
        /// set; otherwise Font is filled from the layout's FontDefinition. Example: a non-empty
        /// combined name on an IHasFontName target sets FontName and leaves Font untouched; an
        /// empty name, or a target without IHasFontName, sets Font instead. A null contract object
        /// makes the call a no-op.
        /// </summary>
        private static void CopyFont(Layout.Controls.IHasFont hasFont, Contract.DataEntry2.Controls.IHasFont hasContractFont)
        {
            if (hasContractFont != null)
            {
                // Stays null when the target has no IHasFontName, which routes control to the
                // FontDefinition branch below.
                string combinedFontName = null;

                if (hasContractFont is Contract.DataEntry2.Controls.IHasFontName)
                {
                    var hasFontName = (Contract.DataEntry2.Controls.IHasFontName)hasContractFont;
                    combinedFontName = hasFont.FontName.CombinedFontName;

                    if (!string.IsNullOrEmpty(combinedFontName))
                    {
                        hasFontName.FontName = combinedFontName;
                    }
                }

                // Covers both "no name support" and "name support but empty name", so a non-null
                // target always gets one of the two font forms.
                if (string.IsNullOrEmpty(combinedFontName))
                {
                    hasContractFont.Font = DataConversion.TypesConvert.Convert(hasFont.FontName.FontDefinition);
                }
            }
        }

        /// <summary>
        /// Same decision as CopyFont, applied to the watermark font: WatermarkFontName is set when
        /// IHasWaterMarkFontName is implemented and the combined name is non-empty, otherwise
        /// WatermarkFont is set from the font definition; a null hasWatermark does nothing.
        /// </summary>
        private static void CopyWatermarkFont(Layout.Controls.WatermarkInputControl control,
                                              Contract.DataEntry2.Controls.IHasWatermark hasWatermark)
        {
            if (hasWatermark != null)
            {
                string combinedFontName = null;

                if (hasWatermark is Contract.DataEntry2.Controls.IHasWaterMarkFontName)
                {
                    var hasFontName = (Contract.DataEntry2.Controls.IHasWaterMarkFontName)hasWatermark;
                    combinedFontName = control.WatermarkFontName.CombinedFontName;

                    if (!string.IsNullOrEmpty(combinedFontName))
                    {
                        hasFontName.WatermarkFontName = combinedFontName;
                    }
                }

                if (string.IsNullOrEmpty(combinedFontName))
                {
                    hasWatermark.WatermarkFont = DataConversion.TypesConvert.Convert(control.WatermarkFontName.FontDefinition);
                }
            }
        }

        #region ErrorTextControl

        /// <summary>
        /// Explicit copy for an error text: base control, alignment, field reference, font, the two
        /// message texts and the error-kind filter. The reference form depends on the interfaces
        /// the target implements: IHasBaseFieldReference is checked first and uses Convert,
        /// otherwise IHasDataValueReference uses Convert201603, and a target with neither gets no
        /// reference.
        /// </summary>
        private static void CopyTo(Layout.Controls.ErrorText source, Contract.DataEntry2.Controls.IErrorTextControlExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            //Text align
            if (!source.HorizontalTextAlignment.UseCurrent)
            {
                target.SetHorizontalTextAlignment(DataConversion.TypesConvert.Convert(
                    source.HorizontalTextAlignment.TypedValue));
            }

            if (target is Contract.DataEntry2.Controls.IHasVerticalTextAlignment)
            {
                (target as Contract.DataEntry2.Controls.IHasVerticalTextAlignment).VerticalTextAlignment =
                    DataConversion.TypesConvert.Convert(source.VerticalTextAlignment.TypedValue);
            }

            //Reference
            if (target is Contract.DataEntry.IHasBaseFieldReference)
            {
                (target as Contract.DataEntry.IHasBaseFieldReference).Reference =
                    Convert(source.Reference) as Contract.DataEntry.BaseFieldReference;
            }
            else if (target is Contract.DataEntry.IHasDataValueReference)
            {
                (target as Contract.DataEntry.IHasDataValueReference).Reference =
                    Convert201603(source.Reference) as Contract.DataEntry.DataValueReference;
            }

            // Passed without a cast, so the error-text contract is itself usable as an IHasFont.
            CopyFont(source, target);

            // Both message texts are copied by plain assignment, with no conversion step.
            target.AnswerInfoText = source.AnswerInfoText;
            target.RouteErrorText = source.RouteErrorText;

            //Error kind filter
            if (source.ErrorKindFilter.TypedValue.Count > 0)
            {
                // Reached only for a non-empty filter; an empty layout filter leaves whatever
                // ErrorKindFilter the target already has.
                target.ErrorKindFilter = Convert(source.ErrorKindFilter.TypedValue);
            }
        }

        /// <summary>
        /// Style-list variant of the error-text copy. Only horizontal alignment goes to the style
        /// helpers, while reference, font, texts and filter are written on the target just as in
        /// the explicit variant.
        /// </summary>
        private static void CopyTo(Layout.Controls.ErrorText source, Contract.DataEntry2.Controls.IErrorTextControl target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            //Text align
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);

            //Reference
            if (target is Contract.DataEntry.IHasBaseFieldReference)
            {
                (target as Contract.DataEntry.IHasBaseFieldReference).Reference =
                    Convert(source.Reference) as Contract.DataEntry.BaseFieldReference;
            }
            else if (target is Contract.DataEntry.IHasDataValueReference)
            {
                (target as Contract.DataEntry.IHasDataValueReference).Reference =
                    Convert201603(source.Reference) as Contract.DataEntry.DataValueReference;
            }

            CopyFont(source, target);

            target.AnswerInfoText = source.AnswerInfoText;
            target.RouteErrorText = source.RouteErrorText;

            //Error kind filter
            if (source.ErrorKindFilter.TypedValue.Count > 0)
            {
                target.ErrorKindFilter = Convert(source.ErrorKindFilter.TypedValue);
            }
        }
        #endregion

        #region Text control

        /// <summary>
        /// Explicit text-control copy: base properties, horizontal alignment unless it is
        /// UseCurrent, vertical alignment when the target supports it, then font.
        /// </summary>
        private static void CopyTo(Layout.Controls.TextControl source, Contract.DataEntry2.Controls.ITextControlExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            //Text align
            if (!source.HorizontalTextAlignment.UseCurrent)
            {
                target.SetHorizontalTextAlignment(DataConversion.TypesConvert.Convert(
                    source.HorizontalTextAlignment.TypedValue));
            }

            if (target is Contract.DataEntry2.Controls.IHasVerticalTextAlignment)
            {
                (target as Contract.DataEntry2.Controls.IHasVerticalTextAlignment).VerticalTextAlignment =
                    DataConversion.TypesConvert.Convert(source.VerticalTextAlignment.TypedValue);
            }

            CopyFont(source, target as Contract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Style-list text-control copy: both alignments are handed to the style helpers, and the
        /// font is set on the target.
        /// </summary>
        private static void CopyTo(Layout.Controls.TextControl source, Contract.DataEntry2.Controls.ITextControl target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            //Text align
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);

            CopyFont(source, target as Contract.DataEntry2.Controls.IHasFont);
        }
        #endregion

        #region Image control

        /// <summary>
        /// Image controls add nothing beyond the base control properties.
        /// </summary>
        private static void CopyTo(Layout.Controls.ImageControl source, Contract.DataEntry2.Controls.IImageControlExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);
        }

        #endregion

        #region Hyperlink

        /// <summary>
        /// Hyperlink copy: the URI's typed value is assigned directly, and the link target is
        /// written only when the contract object implements IHasTarget.
        /// </summary>
        private static void CopyTo(Layout.Controls.Hyperlink source, Contract.DataEntry2.Controls.IHyperLinkExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            target.URI = source.URI.TypedValue;

            var targetHasTarget = target as Contract.Common.TextMarkup.IHasTarget;
            if (targetHasTarget != null)
            {
                // The value comes from GetTarget on the layout control rather than from a typed
                // property.
                targetHasTarget.Target = source.GetTarget();
            }

            CopyFont(source, target);
        }

        /// <summary>
        /// Same as the explicit hyperlink copy, except that the base properties go through the
        /// style-list overload.
        /// </summary>
        private static void CopyTo(Layout.Controls.Hyperlink source, Contract.DataEntry2.Controls.IHyperLink target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            target.URI = source.URI.TypedValue;

            var targetHasTarget = target as Contract.Common.TextMarkup.IHasTarget;
            if (targetHasTarget != null)
            {
                targetHasTarget.Target = source.GetTarget();
            }

            CopyFont(source, target);
        }

        #endregion

        #region LanguageSelector

        /// <summary>
        /// Language selectors copy base properties and font only.
        /// </summary>
        private static void CopyTo(Layout.Controls.LanguageSelector source, Contract.DataEntry2.Controls.ILanguageSelectorExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);
            CopyFont(source, target);
        }

        private static void CopyTo(Layout.Controls.LanguageSelector source, Contract.DataEntry2.Controls.ILanguageSelector target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);
            CopyFont(source, target);
        }

        #endregion

        #region ParallelTabs

        /// <summary>
        /// Here alignment goes through SetHorizontalTextAlignment, which does not look at
        /// UseCurrent and writes the typed value whenever the target supports
        /// IHasHorizontalTextAlignment.
        /// </summary>
        private static void CopyTo(Layout.Controls.ParallelTabs source, Contract.DataEntry2.Controls.IParallelTabsExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            CopyFont(source, target);

            SetHorizontalTextAlignment(source.HorizontalTextAlignment.TypedValue, target);
        }

        /// <summary>
        /// Style-list variant: the font is set on the target, and horizontal alignment goes through
        /// the style helper.
        /// </summary>
        private static void CopyTo(Layout.Controls.ParallelTabs source, Contract.DataEntry2.Controls.IParallelTabs target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            CopyFont(source, target);
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
        }

        #endregion

        #region IndexControl

        /// <summary>
        /// Same steps as the parallel-tabs copy: base properties, font, then alignment via
        /// SetHorizontalTextAlignment.
        /// </summary>
        private static void CopyTo(Layout.Controls.IndexControl source, Contract.DataEntry2.Controls.IIndexControlExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            CopyFont(source, target);

            SetHorizontalTextAlignment(source.HorizontalTextAlignment.TypedValue, target);
        }

        private static void CopyTo(Layout.Controls.IndexControl source, Contract.DataEntry2.Controls.IIndexControl target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            CopyFont(source, target);
            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
        }

        #endregion

        #region BaseInvolvedFieldsControl

        /// <summary>
        /// Only a style-list variant exists for involved-fields controls; alignment goes to the
        /// helper before the font is set.
        /// </summary>
        private static void CopyTo(Layout.Controls.BaseInvolvedFieldsControl source,
                                      Contract.DataEntry2.Controls.IBaseInvolvedFieldsControl target, 
            List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            CopyFont(source, target);
        }

        /// <summary>
        /// Accepts any explicit control; a target lacking IHasHorizontalTextAlignment is left
        /// unchanged.
        /// </summary>
        private static void SetHorizontalTextAlignment(Layout.Types.HorizontalAlignment alignment,
                                                       Contract.DataEntry2.Controls.IBaseControlExplicit target)
        {
            var targetHasAlign = target as Contract.DataEntry2.Controls.IHasHorizontalTextAlignment;

            if (targetHasAlign != null)
            {
                targetHasAlign.HorizontalTextAlignment = DataConversion.TypesConvert.Convert(alignment);
            }
        }

        #endregion

        #region Shapes

        /// <summary>
        /// Copies stroke width, color and style after the base properties; stroke width is taken as
        /// its typed value with no conversion, while the other two go through TypesConvert.
        /// </summary>
        private static void CopyTo(Layout.Controls.Shape source, Contract.DataEntry2.Controls.IShapeExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            target.StrokeWidth = source.StrokeWidth.TypedValue;
            target.StrokeColor = DataConversion.TypesConvert.Convert(source.StrokeColor.TypedValue);
            target.StrokeStyle = DataConversion.TypesConvert.Convert(source.StrokeStyle.TypedValue);
        }

        /// <summary>
        /// Style-list shape copy: all three stroke values are handed to helpers with
        /// propertyStyles.
        /// </summary>
        private static void CopyTo(Layout.Controls.Shape source, Contract.DataEntry2.Controls.IShape target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            CopyStrokeWidth(source.StrokeWidth, propertyStyles);
            CopyStrokeColor(source.StrokeColor, propertyStyles);
            CopyStrokeStyle(source.StrokeStyle, propertyStyles);
        }

        /// <summary>
        /// Ellipses and rectangles add nothing to the shape copy; the cast selects the shape
        /// overload.
        /// </summary>
        private static void CopyTo(Layout.Controls.Ellipse source, Contract.DataEntry2.Controls.IEllipseExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IShapeExplicit)target);
        }

        /// <summary>
        /// Lines add their orientation after the shape properties.
        /// </summary>
        private static void CopyTo(Layout.Controls.Line source, Contract.DataEntry2.Controls.ILineExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IShapeExplicit)target);

            target.Orientation = DataConversion.TypesConvert.Convert(source.Orientation.TypedValue);
        }

        /// <summary>
        /// Even in the style-list variant, orientation is set directly on the target rather than
        /// through propertyStyles.
        /// </summary>
        private static void CopyTo(Layout.Controls.Line source, Contract.DataEntry2.Controls.ILine target, List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IShape)target, propertyStyles);

            target.Orientation = DataConversion.TypesConvert.Convert(source.Orientation.TypedValue);
        }

        private static void CopyTo(Layout.Controls.Rectangle source, Contract.DataEntry2.Controls.IRectangleExplicit target)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IShapeExplicit)target);
        }

        #endregion

        #region Button

        /// <summary>
        /// Copy the properties of the source bindable de to the target form data element, version 201603
        /// </summary>
        /// <param name="source">The data element to copy the properties from</param>
        /// <param name="target">The form data element to copy the properties onto</param>
        private static void CopyTo(Layout.Controls.BindableButton source,
                                   Contract.DataEntry2.Controls.BindableButton201603 target)
        {
            // Shared IBindableButton5 properties are copied first; the version-specific text
            // conversion and the font follow.
            CopyTo(source, (Contract.DataEntry2.Controls.IBindableButton5) target);
            target.Text = Convert201603(source.Text.TypedValue);
            CopyFont(source, target);
        }

        /// <summary>
        /// Copy the properties of the source bindable de to the target form data element, version 201511
        /// </summary>
        /// <param name="source">The data element to copy the properties from</param>
        /// <param name="target">The form data element to copy the properties onto</param>
        private static void CopyTo(Layout.Controls.BindableButton source,
                                   Contract.DataEntry2.Controls.BindableButton201511 target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.IBindableButton5) target);
            // Only the text converter differs between the versioned button overloads; here it is
            // Convert201511.
            target.Text = Convert201511(source.Text.TypedValue);
            CopyFont(source, target);
        }

        private static void CopyTo(Layout.Controls.BindableButton source, Contract.DataEntry2.Controls.BindableButton8 target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.IBindableButton5) target);
            target.Text = Convert8(source.Text.TypedValue);
            CopyFont(source, target);
        }

        private static void CopyTo(Layout.Controls.BindableButton source, Contract.DataEntry2.Controls.BindableButton7 target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.IBindableButton5)target);
            target.Text = Convert7(source.Text.TypedValue);
            CopyFont(source, target);
        }

        /// <summary>
        /// Declared with this, so it can also be called as an extension on a BindableButton. It
        /// writes base properties, then both alignments, text margin, corner radius, border color
        /// and border width, each converted through TypesConvert.
        /// </summary>
        private static void CopyTo(this Layout.Controls.BindableButton source, Contract.DataEntry2.Controls.IBindableButton5 target)
        {
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControlExplicit)target);

            target.HorizontalTextAlignment =
                DataConversion.TypesConvert.Convert(source.HorizontalTextAlignment.TypedValue);
            if (target != null)
            {
                target.VerticalTextAlignment = DataConversion.TypesConvert.Convert(source.VerticalTextAlignment.TypedValue);
            }
            target.TextMargin = DataConversion.TypesConvert.Convert(source.TextMargin.TypedValue);
            target.CornerRadius = DataConversion.TypesConvert.Convert(source.CornerRadius.TypedValue);
            target.BorderColor = DataConversion.TypesConvert.Convert(source.BorderColor.TypedValue);
            target.BorderWidth = DataConversion.TypesConvert.Convert(source.BorderWidth.TypedValue);
        }

        /// <summary>
        /// Style-list button copy: alignment, margin, border and corner radius all go to helpers;
        /// the font is the only value set on the target here.
        /// </summary>
        private static void CopyTo(Layout.Controls.BindableButton source,
                                   Contract.DataEntry2.Controls.IBindableButton target,
                                   List<Contract.Resource.PropertyStyle> propertyStyles)
        {
            //Base
            CopyTo(source, (Contract.DataEntry2.Controls.IBaseControl)target, propertyStyles);

            CopyHorizontalTextAlignment(source.HorizontalTextAlignment, propertyStyles);
            CopyVerticalTextAlignment(source.VerticalTextAlignment, propertyStyles);
            CopyTextMargin(source.TextMargin, propertyStyles);
            CopyBorder(source.BorderWidth, source.BorderColor, propertyStyles);
            CopyCornerRadius(source.CornerRadius, propertyStyles);
            CopyFont(source, target as Contract.DataEntry2.Controls.IHasFont);
        }

        /// <summary>
        /// Copy the properties of the source bindable de to the target form data element
        /// </summary>
        /// <param name="source">The data element to copy the properties from</param>
        /// <param name="target">The form data element to copy the properties onto</param>
        private static void CopyTo(Layout.Controls.BindableButton source,
                                   Contract.DataEntry2.Controls.BindableButton6 target)
        {
            // Unlike the other versioned overloads, version 6 does not call CopyFont; the font
            // definition and horizontal alignment are passed into Convert6 along with the text.
            CopyTo(source, (Contract.DataEntry2.Controls.IBindableButton5)target);
            target.Text = Convert6(source.Text.TypedValue,
                source.FontName.FontDefinition, source.HorizontalTextAlignment.TypedValue);
        }

        #endregion
    }
}
