/*
 * Converts layout-side controls and rich text into the data-contract shapes used by several
 * contract generations, as extension methods on the static partial ResponseTransformer. Each
 * button and error-text CopyTo first copies the base control properties through another CopyTo
 * overload, then the type-specific ones. Overloads that take an explicit target assign the values
 * directly, while those that take a propertyStyles list hand the text alignments to helpers along
 * with that list. The rich-text ConvertN family turns a RichText into one contract version,
 * sending each element to a Paragraph or Table converter. Older versions call Maximize on the
 * source first and carry MaxTabCount.
 */
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using DataContract.Common.Language;
    using Layout.Controls;
    using Layout.Rules;
    using Layout.TextMarkup;
    using Layout.Types;
    using Meta.ValueTypes;
    using Runtime.DataConversion;
    using Runtime.DataContract.Common.Instrument;
    using Runtime.DataContract.DataEntry;
    using Runtime.DataContract.DataEntry2.Controls;
    using Runtime.DataContract.Resource;
    using Runtime.DataContract.Rules;
    using RichText = Layout.TextMarkup.RichText;
    using GroupErrorText = PritaNor.Blaise.Layout.Controls.GroupErrorText;
    using PageErrorText = PritaNor.Blaise.Layout.Controls.PageErrorText;
    using RouteItemsErrorText = PritaNor.Blaise.Layout.Controls.RouteItemsErrorText;
    using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;
    using BaseControl = PritaNor.Blaise.Layout.Controls.BaseControl;

    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Fills a version-5 button by copying the shared button properties first, then building
        /// its rich text with the button's font and horizontal alignment.
        /// </summary>
        private static void CopyTo(this BindableButton source, BindableButton5 target)
        {
            // The cast to IBindableButton5 makes overload resolution pick a different CopyTo for
            // the shared properties. Text is assigned after that call, so the value set on the
            // next line is the one left on the target.
            source.CopyTo((IBindableButton5)target);

            // RichText5 elements carry font and alignment, so both are passed into the conversion
            // rather than set on the text afterwards.
            target.Text = source.Text.TypedValue.Convert5(source.FontName.FontDefinition, source.HorizontalTextAlignment.TypedValue);
        }

        /// <summary>
        /// The version-4 button has no interface-level copy for its own properties, so it copies
        /// the base control and then assigns each text and border property one by one.
        /// </summary>
        private static void CopyTo(this BindableButton source, BindableButton4 target)
        {
            ((BaseControl)source).CopyTo((IBaseControlExplicit)target);

            // Text uses Convert4's default Left alignment for its paragraphs; the button's own
            // alignment goes to HorizontalTextAlignment on the next line instead.
            target.Text = source.Text.TypedValue.Convert4();
            target.HorizontalTextAlignment = source.HorizontalTextAlignment.TypedValue.Convert();
            ((IHasVerticalTextAlignment)target).VerticalTextAlignment = source.VerticalTextAlignment.TypedValue.Convert();
            // TextMargin, CornerRadius, BorderColor and BorderWidth each go through their own
            // Convert overload chosen by the property's value type.
            target.TextMargin = source.TextMargin.TypedValue.Convert();
            target.CornerRadius = source.CornerRadius.TypedValue.Convert();
            target.BorderColor = source.BorderColor.TypedValue.Convert();
            target.BorderWidth = source.BorderWidth.TypedValue.Convert();
        }

        /// <summary>
        /// Copies an error-text control onto an explicit target by assigning values directly.
        /// PageErrorText and GroupErrorText reuse this method for their shared part.
        /// </summary>
        private static void CopyTo(this RouteItemsErrorText source, IRouteItemsErrorTextExplicit target)
        {
            ((BaseControl)source).CopyTo((IBaseControlExplicit)target);

            // When UseCurrent is set, SetHorizontalTextAlignment is not called, so the target
            // keeps whatever horizontal alignment it already has.
            if (!source.HorizontalTextAlignment.UseCurrent)
            {
                target.SetHorizontalTextAlignment(source.HorizontalTextAlignment.TypedValue.Convert());
            }

            ((IHasVerticalTextAlignment)target).VerticalTextAlignment = source.VerticalTextAlignment.TypedValue.Convert();
            // CopyFont and the assignments below are the same as in the propertyStyles overload;
            // only the alignment handling differs between the two.
            CopyFont(source, target);
            target.IncludeGroupErrors = source.GetIncludeGroupErrors();
            target.RouteErrorText = source.RouteErrorText;
            // An empty filter leaves the target's ErrorKindFilter untouched instead of overwriting
            // it with an empty converted list.
            if (source.ErrorKindFilter.TypedValue.Count > 0)
            {
                target.ErrorKindFilter = source.ErrorKindFilter.TypedValue.Convert();
            }
        }

        /// <summary>
        /// The style-collecting variant: base control properties go through the CopyTo that takes
        /// propertyStyles, and the target receives no alignment assignment.
        /// </summary>
        private static void CopyTo(this RouteItemsErrorText source, IRouteItemsErrorText target, List<PropertyStyle> propertyStyles)
        {
            ((BaseControl)source).CopyTo((IBaseControl)target, propertyStyles);
            // Both alignments are passed with the style list to these helpers rather than being
            // assigned on the target, so any effect they have comes through propertyStyles.
            source.HorizontalTextAlignment.CopyHorizontalTextAlignment(propertyStyles);
            source.VerticalTextAlignment.CopyVerticalTextAlignment(propertyStyles);
            CopyFont(source, target);
            target.IncludeGroupErrors = source.GetIncludeGroupErrors();
            target.RouteErrorText = source.RouteErrorText;
            // As in the explicit overload, a filter with zero entries is skipped, so the target's
            // current filter is left as it is.
            if (source.ErrorKindFilter.TypedValue.Count > 0)
            {
                target.ErrorKindFilter = source.ErrorKindFilter.TypedValue.Convert();
            }
        }

        /// <summary>
        /// A page error text has no properties of its own here; casting to
        /// IRouteItemsErrorTextExplicit routes it to the shared error-text copy.
        /// </summary>
        private static void CopyTo(this PageErrorText source, IPageErrorTextExplicit target)
        {
            source.CopyTo((IRouteItemsErrorTextExplicit)target);
        }

        /// <summary>
        /// Copies the shared error-text part first, then the group reference that only group error
        /// texts carry.
        /// </summary>
        private static void CopyTo(this GroupErrorText source, IExplicitGroupErrorText target)
        {
            source.CopyTo((IRouteItemsErrorTextExplicit)target);
            // The `as` cast leaves Reference null whenever Convert3 returns anything other than a
            // GroupReference, including null.
            target.Reference = source.Reference.Convert3() as GroupReference;
        }

        /// <summary>
        /// Same two steps as the explicit overload, but through the style-collecting error-text
        /// copy; the cast to RouteItemsErrorText selects that overload.
        /// </summary>
        private static void CopyTo(this GroupErrorText source, IGroupErrorText target, List<PropertyStyle> propertyStyles)
        {
            ((RouteItemsErrorText)source).CopyTo((IRouteItemsErrorText)target, propertyStyles);
            target.Reference = source.Reference.Convert3() as GroupReference;
        }

        /// <summary>
        /// Newest rich-text contract. Null in gives null out, a non-empty SimpleText takes a short
        /// path, and otherwise every parsed element is converted in order.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText201606 Convert201606(this RichText text)
        {
            if (text == null)
            {
                return null;
            }

            var converted = new Runtime.DataContract.Common.TextMarkup.RichText201606();

            // On this path only SimpleText is set: TextElements and IsSimpleText keep their
            // defaults on the returned object, and the elements are not read.
            if (!string.IsNullOrEmpty(text.SimpleText))
            {
                converted.SimpleText = text.SimpleText;
                return converted;
            }

            // Text with no parsed elements still gets an empty TextElements list, not null. For
            // example, with SimpleText empty and HasParsedElements false, the result has zero
            // elements.
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement201606>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert201606());
                }

                // IsSimpleText is copied only when parsed elements exist; otherwise it keeps the
                // contract type's default.
                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert201606, producing the 201603 contract types and sending each
        /// element to its 201603 converter.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText201603 Convert201603(this RichText text)
        {
            if (text == null)
            {
                return null;
            }

            var converted = new Runtime.DataContract.Common.TextMarkup.RichText201603();

            if (!string.IsNullOrEmpty(text.SimpleText))
            {
                converted.SimpleText = text.SimpleText;
                return converted;
            }

            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement201603>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert201603());
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert201606, producing the 201511 contract types.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText201511 Convert201511(this RichText text)
        {
            if (text == null)
            {
                return null;
            }

            var converted = new Runtime.DataContract.Common.TextMarkup.RichText201511();

            if (!string.IsNullOrEmpty(text.SimpleText))
            {
                converted.SimpleText = text.SimpleText;
                return converted;
            }

            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement201511>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert201511());
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert201606, producing version-8 contract types.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText8 Convert8(this RichText text)
        {
            if (text == null)
            {
                return null;
            }

            var converted = new Runtime.DataContract.Common.TextMarkup.RichText8();

            if (!string.IsNullOrEmpty(text.SimpleText))
            {
                converted.SimpleText = text.SimpleText;
                return converted;
            }

            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement8>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert8());
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert201606, but the version-7 text holds RichTextElement3 items built
        /// by the element-level Convert7.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText7 Convert7(this RichText text)
        {
            if (text == null)
            {
                return null;
            }

            var converted = new Runtime.DataContract.Common.TextMarkup.RichText7();

            if (!string.IsNullOrEmpty(text.SimpleText))
            {
                converted.SimpleText = text.SimpleText;
                return converted;
            }

            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement3>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert7());
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Unlike the newer versions there is no SimpleText short path, so the result always has an
        /// element list, empty when nothing is parsed. Font and alignment are passed down to each
        /// element.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText6 Convert6(this RichText text, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            if (text == null)
            {
                return null;
            }

            // Maximize runs on the caller's own RichText instance, before HasParsedElements and
            // RichTextElements are read, so those reads see its effect.
            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText6();
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement2>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert6(fontDefinition, alignment));
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert6, producing version-5 text with plain RichTextElement items.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText5 Convert5(this RichText text, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            if (text == null)
            {
                return null;
            }

            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText5();
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.RichTextElement>();

            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    innerConverted.Add(element.Convert5(fontDefinition, alignment));
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.TextElements = innerConverted;
            return converted;
        }

        /// <summary>
        /// Paragraph-only contract: every element is cast to Paragraph, so the cast throws
        /// InvalidCastException for any other element type. MaxTabCount is read after Maximize has
        /// run.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText4 Convert4(this RichText text, HorizontalAlignment alignment = HorizontalAlignment.Left)
        {
            if (text == null)
            {
                return null;
            }

            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText4 { MaxTabCount = text.MaxTabCount };
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.Paragraph4>();
            if (text.HasParsedElements)
            {
                foreach (var element in text.RichTextElements)
                {
                    var paragraph = (Paragraph)element;
                    // The same alignment, Left unless the caller passes one, is applied to every
                    // paragraph.
                    innerConverted.Add(paragraph.Convert4(alignment));
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.Paragraphs = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert4, producing Paragraph3 items.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText3 Convert3(this RichText text, HorizontalAlignment alignment = HorizontalAlignment.Left)
        {
            if (text == null)
            {
                return null;
            }

            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText3 { MaxTabCount = text.MaxTabCount };
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.Paragraph3>();
            if (text.HasParsedElements)
            {
                foreach (var richTextElement in text.RichTextElements)
                {
                    var paragraph = (Paragraph)richTextElement;
                    innerConverted.Add(paragraph.Convert3(alignment));
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.Paragraphs = innerConverted;
            return converted;
        }

        /// <summary>
        /// Same steps as Convert4, producing Paragraph2 items.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText2 Convert2(this RichText text, HorizontalAlignment alignment = HorizontalAlignment.Left)
        {
            if (text == null)
            {
                return null;
            }

            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText2 { MaxTabCount = text.MaxTabCount };
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.Paragraph2>();
            if (text.HasParsedElements)
            {
                foreach (var richTextElement in text.RichTextElements)
                {
                    var paragraph = (Paragraph)richTextElement;
                    innerConverted.Add(paragraph.Convert2(alignment));
                }

                converted.IsSimpleText = text.IsSimpleText;
            }

            converted.Paragraphs = innerConverted;
            return converted;
        }

        /// <summary>
        /// Oldest contract: like Convert2, but IsSimpleText is never copied, so only MaxTabCount
        /// and Paragraphs are filled.
        /// </summary>
        internal static Runtime.DataContract.Common.TextMarkup.RichText Convert(this RichText text, HorizontalAlignment alignment = HorizontalAlignment.Left)
        {
            if (text == null)
            {
                return null;
            }

            text.Maximize();
            var converted = new Runtime.DataContract.Common.TextMarkup.RichText { MaxTabCount = text.MaxTabCount };
            var innerConverted = new List<Runtime.DataContract.Common.TextMarkup.Paragraph>();
            if (text.HasParsedElements)
            {
                foreach (var richTextElement in text.RichTextElements)
                {
                    var paragraph = (Paragraph)richTextElement;
                    innerConverted.Add(paragraph.Convert(alignment));
                }
            }

            converted.Paragraphs = innerConverted;
            return converted;
        }

        /// <summary>
        /// Sends an element to the paragraph converter when it is a Paragraph; anything else is
        /// passed on as a Table.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement201606 Convert201606(this RichTextElement element)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert201606();
            }

            // For an element that is not a Table, the `as` cast yields null, and the Table
            // converter then receives a null table.
            return (element as Table).Convert201606();
        }

        /// <summary>
        /// Same paragraph-or-table dispatch for the 201603 contract.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement201603 Convert201603(this RichTextElement element)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert201603();
            }

            return (element as Table).Convert201603();
        }

        /// <summary>
        /// Same paragraph-or-table dispatch for the 201511 contract.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement201511 Convert201511(this RichTextElement element)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert201511();
            }

            return (element as Table).Convert201511();
        }

        /// <summary>
        /// Same paragraph-or-table dispatch for version 8.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement8 Convert8(this RichTextElement element)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert8();
            }

            return (element as Table).Convert8();
        }

        /// <summary>
        /// Same dispatch, producing RichTextElement3 through the element Convert7 overloads.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement3 Convert7(this RichTextElement element)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert7();
            }

            return (element as Table).Convert7();
        }

        /// <summary>
        /// Same dispatch, passing font and alignment on to whichever converter is chosen.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement2 Convert6(this RichTextElement element, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert6(fontDefinition, alignment);
            }

            return (element as Table).Convert6(fontDefinition, alignment);
        }

        /// <summary>
        /// Same dispatch for version 5, also passing font and alignment on.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.RichTextElement Convert5(this RichTextElement element, StyleableFontDefinition fontDefinition, HorizontalAlignment alignment)
        {
            var paragraph = element as Paragraph;
            if (paragraph != null)
            {
                return paragraph.Convert5(fontDefinition, alignment);
            }

            return (element as Table).Convert5(fontDefinition, alignment);
        }

        /// <summary>
        /// Builds a 201606 table from the table-level style values, then its rows in order, then
        /// the columns that GetColumns returns.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.Table201606 Convert201606(this Table table)
        {
            // Background uses Convert2 while the other styled values use Convert; GridWidth is
            // copied as it is, with no conversion.
            var converted = new Runtime.DataContract.Common.TextMarkup.Table201606 
            {
                Background = table.Background.Convert2(), 
                BorderColor = table.BorderColor.Convert(), 
                BorderWidth = table.BorderWidth.Convert(), 
                Grid = table.Grid.Convert(), 
                GridColor = table.GridColor.Convert(), 
                GridWidth = table.GridWidth, 
                Margin = table.Margin.Convert() 
            };

            // Rows are converted one by one and keep their source order.
            var rows = new List<Runtime.DataContract.Common.TextMarkup.TableRow201606>();
            foreach (var tableRow in table.Rows)
            {
                rows.Add(tableRow.Convert201606());
            }

            converted.Rows = rows;

            var cols = new List<Runtime.DataContract.Common.TextMarkup.TableColumn201606>();
            // Columns come from GetColumns() rather than a stored list, and are converted after
            // all the rows.
            foreach (var column in table.GetColumns())
            {
                cols.Add(column.Convert201606());
            }

            converted.Columns = cols;
            return converted;
        }

        /// <summary>
        /// Same construction as the 201606 table, with the properties, rows and columns all mapped
        /// to 201603 contract types.
        /// </summary>
        private static Runtime.DataContract.Common.TextMarkup.Table201603 Convert201603(this Table table)
        {
            var converted = new Runtime.DataContract.Common.TextMarkup.Table201603 { Background = table.Background.Convert2(), BorderColor = table.BorderColor.Convert(), BorderWidth = table.BorderWidth.Convert(), Grid = table.Grid.Convert(), GridColor = table.GridColor.Convert(), GridWidth = table.GridWidth, Margin = table.Margin.Convert() };

            var rows = new List<Runtime.DataContract.Common.TextMarkup.TableRow201603>();
            foreach (var tableRow in table.Rows)
            {
                rows.Add(tableRow.Convert201603());
            }

            converted.Rows = rows;

            var cols = new List<Runtime.DataContract.Common.TextMarkup.TableColumn201603>();
            foreach (var column in table.GetColumns())
            {
                cols.Add(column.Convert201603());
            }

            converted.Columns = cols;
            return converted;
        }
    }
}
