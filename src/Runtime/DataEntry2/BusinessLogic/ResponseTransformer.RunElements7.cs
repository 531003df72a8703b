/*
 * Converts one layout RunElement into a data-contract run element of a given contract family, with
 * one method per family: Convert7, Convert6 and Convert5. Each method switches on the element's
 * Kind, casts the element to the matching layout type, and copies or converts its properties into
 * a new contract object. Line breaks produce null rather than an object, and any kind not listed
 * throws. The three methods differ only in which contract types they build, which properties they
 * carry (IDs, hyperlink Target), which helpers convert backgrounds and click actions, and how a
 * button's inner text is converted.
 */
using System;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using dataContract = PritaNor.Blaise.Runtime.DataContract;


namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {

        /// <summary>
        /// Builds the 7-suffixed contract element, using the Element3 types for shapes and buttons;
        /// it takes no font definition, so a button's text is converted by calling this same method
        /// recursively.
        /// </summary>
        private static dataContract.Common.TextMarkup.RunElement7 Convert7(RunElement element)
        {
            // Each branch casts with a direct cast, so the element's Kind must agree with its
            // runtime type or an InvalidCastException is thrown before any contract object is
            // built.
            switch (element.Kind)
            {
                // A line break has no contract counterpart here and yields null, so callers must
                // skip or handle null entries; a button whose text is a line break ends up with a
                // null Text.
                case ElementKind.LineBreak:
                    return null;
                // Span and Literal share one branch because both are cast to TextElement; only the
                // Text string is copied, so any other span data is not carried over.
                case ElementKind.Span:
                case ElementKind.Literal:
                    return new dataContract.Common.TextMarkup.TextElement7
                           {
                               Text = ((TextElement) element).Text
                           };
                // Size, source, URI and opacity are copied as they are, Stretch goes through
                // Convert, and ID is kept; the click action uses the one-argument Convert5
                // overload, not the two-argument method below.
                case ElementKind.Image:
                    var image = (ImageElement) element;
                    return new dataContract.Common.TextMarkup.ImageElement7
                           {
                               Height = image.Height,
                               Width = image.Width,
                               Source = image.Source,
                               Opacity = image.Opacity,
                               Stretch = image.Stretch.Convert(),
                               Uri = image.Uri,
                               ID = image.ID,
                               OnClick = Convert5(image.GetOnClick())
                           };
                // Target and ID are carried only in this family's hyperlink; the background goes
                // through Convert2, as it does in Convert6, while Convert5 uses Convert.
                case ElementKind.Hyperlink:
                    var hyperlink = (HyperlinkElement) element;
                    return new dataContract.Common.TextMarkup.HyperlinkElement7()
                           {
                               Background = hyperlink.GetBackground().Convert2(),
                               Uri = hyperlink.Uri,
                               Text = hyperlink.Text,
                               Target = hyperlink.Target,
                               ID = hyperlink.ID,
                               OnClick = Convert5(hyperlink.GetOnClick())
                           };

                // Shape elements carry stroke, size and background but no ID or click action, so
                // an ellipse cannot be identified or clicked in the converted output.
                case ElementKind.Ellipse:
                    var ellipse = (EllipseElement) element;
                    return new dataContract.Common.TextMarkup.EllipseElement3
                    {
                        StrokeColor = ellipse.GetStrokeColor().Convert(),
                        StrokeStyle = ellipse.GetStrokeStyle().Convert(),
                        StrokeWidth = ellipse.GetStrokeWidth(),
                        Height = ellipse.GetHeight().Convert(),
                        Width = ellipse.GetWidth().Convert(),
                        Background = ellipse.GetBackground().Convert2(),
                    };
                // A line has an Orientation instead of a Background; its Height and Width still
                // pass through Convert like the other shapes.
                case ElementKind.Line:
                    var line = (LineElement) element;
                    return new dataContract.Common.TextMarkup.LineElement3()
                    {
                        StrokeColor = line.GetStrokeColor().Convert(),
                        StrokeStyle = line.GetStrokeStyle().Convert(),
                        StrokeWidth = line.GetStrokeWidth(),
                        Height = line.GetHeight().Convert(),
                        Width = line.GetWidth().Convert(),
                        Orientation = line.GetOrientation().Convert(),
                    };
                // The rectangle adds CornerRadius to the ellipse's property set; the background
                // again goes through Convert2.
                case ElementKind.Rectangle:
                    var rect = (RectangleElement) element;
                    return new dataContract.Common.TextMarkup.RectangleElement3()
                    {
                        StrokeColor = rect.GetStrokeColor().Convert(),
                        StrokeStyle = rect.GetStrokeStyle().Convert(),
                        StrokeWidth = rect.GetStrokeWidth(),
                        Height = rect.GetHeight().Convert(),
                        Width = rect.GetWidth().Convert(),
                        Background = rect.GetBackground().Convert2(),
                        CornerRadius = rect.GetCornerRadius().Convert(),
                    };
                // The button's text is converted by recursing into Convert7, so a button whose
                // text is itself a button nests a further ButtonElement3, and the recursion ends
                // at the first non-button text.
                case ElementKind.Button:
                    var button = (ButtonElement) element;
                    return new dataContract.Common.TextMarkup.ButtonElement3()
                           {
                               Background = button.GetBackground().Convert2(),
                               BorderColor = button.GetBorderColor().Convert(),
                               BorderWidth = button.GetBorderWidth(),
                               CornerRadius = button.GetCornerRadius().Convert(),
                               Height = button.GetHeight().Convert(),
                               Width = button.GetWidth().Convert(),
                               HorizontalTextAlignment = button.GetHorizontalTextAlignment().Convert(),
                               VerticalTextAlignment = button.GetVerticalTextAlignment().Convert(),
                               TextMargin = button.GetTextMargin().Convert(),
                               Text = Convert7(button.GetText()),
                               ID = button.ID,
                               OnClick = Convert5(button.GetOnClick())
                           };
                // Any Kind without a case lands here, so a new ElementKind must get a branch in
                // each of the three methods or rendering it fails with NotImplementedException.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Builds the 6-suffixed contract element, using the Element2 types for shapes and buttons;
        /// fontDefinition is used only when converting a button's text.
        /// </summary>
        private static dataContract.Common.TextMarkup.RunElement6 Convert6(RunElement element, StyleableFontDefinition fontDefinition)
        {
            switch (element.Kind)
            {
                // Same rule as Convert7: a line break becomes null, and callers must allow for it.
                case ElementKind.LineBreak:
                    return null;
                // Only Text is copied from either kind; fontDefinition plays no part here.
                case ElementKind.Span:
                case ElementKind.Literal:
                    return new dataContract.Common.TextMarkup.TextElement6
                           {
                               Text = ((TextElement) element).Text
                           };
                // Unlike Convert7 there is no ID, and the click action goes through Convert4
                // rather than Convert5.
                case ElementKind.Image:
                    var image = (ImageElement) element;
                    return new dataContract.Common.TextMarkup.ImageElement6
                           {
                               Height = image.Height,
                               Width = image.Width,
                               Source = image.Source,
                               Opacity = image.Opacity,
                               Stretch = image.Stretch.Convert(),
                               Uri = image.Uri,
                               OnClick = Convert4(image.GetOnClick())
                           };
                // This hyperlink has no Target or ID; the background still uses Convert2.
                case ElementKind.Hyperlink:
                    var hyperlink = (HyperlinkElement) element;
                    return new dataContract.Common.TextMarkup.HyperlinkElement6()
                           {
                               Background = hyperlink.GetBackground().Convert2(),
                               Uri = hyperlink.Uri,
                               Text = hyperlink.Text,
                               OnClick = Convert4(hyperlink.GetOnClick())
                           };

                // Same property mapping as the ellipse in Convert7, targeting EllipseElement2.
                case ElementKind.Ellipse:
                    var ellipse = (EllipseElement) element;
                    return new dataContract.Common.TextMarkup.EllipseElement2()
                    {
                        StrokeColor = ellipse.GetStrokeColor().Convert(),
                        StrokeStyle = ellipse.GetStrokeStyle().Convert(),
                        StrokeWidth = ellipse.GetStrokeWidth(),
                        Height = ellipse.GetHeight().Convert(),
                        Width = ellipse.GetWidth().Convert(),
                        Background = ellipse.GetBackground().Convert2(),
                    };
                // Orientation replaces Background, as in the other two methods.
                case ElementKind.Line:
                    var line = (LineElement) element;
                    return new dataContract.Common.TextMarkup.LineElement2()
                    {
                        StrokeColor = line.GetStrokeColor().Convert(),
                        StrokeStyle = line.GetStrokeStyle().Convert(),
                        StrokeWidth = line.GetStrokeWidth(),
                        Height = line.GetHeight().Convert(),
                        Width = line.GetWidth().Convert(),
                        Orientation = line.GetOrientation().Convert(),
                    };
                // CornerRadius is added, as for the rectangle in Convert7.
                case ElementKind.Rectangle:
                    var rect = (RectangleElement) element;
                    return new dataContract.Common.TextMarkup.RectangleElement2()
                    {
                        StrokeColor = rect.GetStrokeColor().Convert(),
                        StrokeStyle = rect.GetStrokeStyle().Convert(),
                        StrokeWidth = rect.GetStrokeWidth(),
                        Height = rect.GetHeight().Convert(),
                        Width = rect.GetWidth().Convert(),
                        Background = rect.GetBackground().Convert2(),
                        CornerRadius = rect.GetCornerRadius().Convert(),
                    };
                // The button text goes to the three-argument Convert6 overload with fontDefinition
                // and a fixed HorizontalAlignment.Center, not back into this method, so no ID is
                // set and text alignment inside the button is always centred at that call.
                case ElementKind.Button:
                    var button = (ButtonElement) element;
                    return new dataContract.Common.TextMarkup.ButtonElement2()
                           {
                               Background = button.GetBackground().Convert2(),
                               BorderColor = button.GetBorderColor().Convert(),
                               BorderWidth = button.GetBorderWidth(),
                               CornerRadius = button.GetCornerRadius().Convert(),
                               Height = button.GetHeight().Convert(),
                               Width = button.GetWidth().Convert(),
                               HorizontalTextAlignment = button.GetHorizontalTextAlignment().Convert(),
                               VerticalTextAlignment = button.GetVerticalTextAlignment().Convert(),
                               TextMargin = button.GetTextMargin().Convert(),
                               Text = Convert6(button.GetText(), fontDefinition, HorizontalAlignment.Center),
                               OnClick = Convert4(button.GetOnClick())
                           };
                // Unknown kinds throw, matching Convert7 and Convert5.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Builds the 5-suffixed contract element, using the unsuffixed shape and button types;
        /// backgrounds here go through Convert instead of Convert2, so the Background property
        /// types differ from the other two families.
        /// </summary>
        private static dataContract.Common.TextMarkup.RunElement5 Convert5(RunElement element, StyleableFontDefinition fontDefinition)
        {

            switch (element.Kind)
            {
                // A line break yields null here too.
                case ElementKind.LineBreak:
                    return null;
                // Span and Literal both cast to TextElement, and only Text is copied.
                case ElementKind.Span:
                case ElementKind.Literal:
                    return new dataContract.Common.TextMarkup.TextElement5()
                           {
                               Text = ((TextElement) element).Text
                           };
                // No ID is carried; the click action goes through Convert4, as in Convert6.
                case ElementKind.Image:
                    var image = (ImageElement) element;
                    return new dataContract.Common.TextMarkup.ImageElement5()
                           {
                               Height = image.Height,
                               Width = image.Width,
                               Source = image.Source,
                               Opacity = image.Opacity,
                               Stretch = image.Stretch.Convert(),
                               Uri = image.Uri,
                               OnClick = Convert4(image.GetOnClick())
                           };
                // The background uses Convert, not Convert2, and there is no Target or ID.
                case ElementKind.Hyperlink:
                    var hyperlink = (HyperlinkElement) element;
                    return new dataContract.Common.TextMarkup.HyperlinkElement5()
                           {
                               Background = hyperlink.GetBackground().Convert(),
                               Uri = hyperlink.Uri,
                               Text = hyperlink.Text,
                               OnClick = Convert4(hyperlink.GetOnClick())
                           };

                // The ellipse maps to the unsuffixed EllipseElement, with the background through
                // Convert.
                case ElementKind.Ellipse:
                    var ellipse = (EllipseElement) element;
                    return new dataContract.Common.TextMarkup.EllipseElement()
                           {
                               StrokeColor = ellipse.GetStrokeColor().Convert(),
                               StrokeStyle = ellipse.GetStrokeStyle().Convert(),
                               StrokeWidth = ellipse.GetStrokeWidth(),
                               Height = ellipse.GetHeight().Convert(),
                               Width = ellipse.GetWidth().Convert(),
                               Background = ellipse.GetBackground().Convert(),
                           };
                // The line maps to LineElement with Orientation and no background, the same as in
                // the other methods.
                case ElementKind.Line:
                    var line = (LineElement) element;
                    return new dataContract.Common.TextMarkup.LineElement()
                           {
                               StrokeColor = line.GetStrokeColor().Convert(),
                               StrokeStyle = line.GetStrokeStyle().Convert(),
                               StrokeWidth = line.GetStrokeWidth(),
                               Height = line.GetHeight().Convert(),
                               Width = line.GetWidth().Convert(),
                               Orientation = line.GetOrientation().Convert(),
                           };
                // The rectangle's background also uses Convert, while CornerRadius goes through
                // Convert as in the other families.
                case ElementKind.Rectangle:
                    var rect = (RectangleElement) element;
                    return new dataContract.Common.TextMarkup.RectangleElement()
                           {
                               StrokeColor = rect.GetStrokeColor().Convert(),
                               StrokeStyle = rect.GetStrokeStyle().Convert(),
                               StrokeWidth = rect.GetStrokeWidth(),
                               Height = rect.GetHeight().Convert(),
                               Width = rect.GetWidth().Convert(),
                               Background = rect.GetBackground().Convert(),
                               CornerRadius = rect.GetCornerRadius().Convert(),
                           };
                // The button's background uses Convert while its border color still uses Convert;
                // its text goes to the three-argument Convert5 overload with fontDefinition and
                // HorizontalAlignment.Center.
                case ElementKind.Button:
                    var button = (ButtonElement) element;
                    return new dataContract.Common.TextMarkup.ButtonElement()
                           {
                               Background = button.GetBackground().Convert(),
                               BorderColor = button.GetBorderColor().Convert(),
                               BorderWidth = button.GetBorderWidth(),
                               CornerRadius = button.GetCornerRadius().Convert(),
                               Height = button.GetHeight().Convert(),
                               Width = button.GetWidth().Convert(),
                               HorizontalTextAlignment = button.GetHorizontalTextAlignment().Convert(),
                               VerticalTextAlignment = button.GetVerticalTextAlignment().Convert(),
                               TextMargin = button.GetTextMargin().Convert(),
                               Text = Convert5(button.GetText(), fontDefinition, HorizontalAlignment.Center),
                               OnClick = Convert4(button.GetOnClick())
                           };
                // An unhandled Kind throws NotImplementedException, so every new element kind must
                // be added to this switch as well.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }
    }
}
