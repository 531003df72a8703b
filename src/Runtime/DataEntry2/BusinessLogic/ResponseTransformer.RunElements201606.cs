/*
 * Turns layout text-markup run elements into data-contract run elements for two contract families,
 * one with type names ending in 201606 and one ending in 201603, as part of the partial
 * ResponseTransformer class. Each of the two private methods switches on the element's Kind, casts
 * the element to the layout type for that kind, and builds the matching contract object. Fields
 * are copied as they are or passed through TypesConvert. Nested elements, such as click targets
 * and button text, are converted by the same method calling itself, so one call converts a whole
 * small tree. The two methods never call each other, so a caller chooses the contract family by
 * choosing the method.
 */
using RunElement201603 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RunElement201603;
using TextElement201603 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.TextElement201603;
using AudioElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.AudioElement201606;
using ButtonElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ButtonElement201606;
using EllipseElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.EllipseElement201606;
using HyperlinkElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.HyperlinkElement201606;
using ImageElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ImageElement201606;
using LineElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.LineElement201606;
using RectangleElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RectangleElement201606;
using RunElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RunElement201606;
using ShapeElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201606;
using TextElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.TextElement201606;
using VideoElement201606 = PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.VideoElement201606;

using ButtonElement = PritaNor.Blaise.Layout.TextMarkup.ButtonElement;
using EllipseElement = PritaNor.Blaise.Layout.TextMarkup.EllipseElement;
using ElementKind = PritaNor.Blaise.Layout.TextMarkup.ElementKind;
using HyperlinkElement = PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement;
using ImageElement = PritaNor.Blaise.Layout.TextMarkup.ImageElement;
using LineElement = PritaNor.Blaise.Layout.TextMarkup.LineElement;
using RectangleElement = PritaNor.Blaise.Layout.TextMarkup.RectangleElement;
using RunElement = PritaNor.Blaise.Layout.TextMarkup.RunElement;
using ShapeElement = PritaNor.Blaise.Layout.TextMarkup.ShapeElement;
using TextElement = PritaNor.Blaise.Layout.TextMarkup.TextElement;
using VideoElement = PritaNor.Blaise.Layout.TextMarkup.VideoElement;
using AudioElement = PritaNor.Blaise.Layout.TextMarkup.AudioElement;

using TypesConvert = PritaNor.Blaise.Runtime.DataConversion.TypesConvert;

using System;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        #region private methods

        /// <summary>
        /// Builds the 201606 contract counterpart of one layout run element, or returns null for a
        /// variable description. Nested OnClick and button Text elements go back through this
        /// method, so the depth of recursion follows the nesting of the input.
        /// </summary>
        private static RunElement201606 Convert201606(RunElement element)
        {
            // The element must not be null, because reading Kind would throw a
            // NullReferenceException. Kind must also agree with the runtime type: each case casts
            // explicitly, so an element reporting Image that is not an ImageElement throws
            // InvalidCastException before any contract object is built.
            switch (element.Kind)
            {
                // Variable descriptions have no contract form here. The null flows back to whoever
                // asked, including the recursive property assignments below, so a button whose
                // text is a variable description ends up with a null Text.
                case ElementKind.VariableDescription:
                    return null;

                // Literal and Group both arrive as TextElement, and only their Text string is
                // carried over. For example, a Literal with Text "Yes" becomes a TextElement201606
                // whose Text is "Yes" and nothing else.
                case ElementKind.Literal:
                case ElementKind.Group:
                    return new TextElement201606 { Text = ((TextElement)element).Text };

                // Image is the only media kind that also carries ID and OnClick. If the click
                // target is, for example, a Hyperlink, OnClick becomes a HyperlinkElement201606
                // built by the Hyperlink case of this same method.
                case ElementKind.Image:
                    ImageElement imageElement = (ImageElement)element;
                    return new ImageElement201606
                    {
                        Height = imageElement.Height,
                        Width = imageElement.Width,
                        Source = imageElement.Source,
                        Opacity = imageElement.Opacity,
                        Stretch = TypesConvert.Convert(imageElement.Stretch),
                        Uri = imageElement.Uri,
                        ID = imageElement.ID,
                        OnClick = Convert201606(imageElement.GetOnClick()),
                    };

                // Video copies the same six media fields as Image: size, source, opacity,
                // converted stretch and Uri. It has no ID or OnClick, so nothing in this case
                // recurses.
                case ElementKind.Video:
                    VideoElement videoElement = (VideoElement)element;
                    return new VideoElement201606
                    {
                        Height = videoElement.Height,
                        Width = videoElement.Width,
                        Source = videoElement.Source,
                        Opacity = videoElement.Opacity,
                        Stretch = TypesConvert.Convert(videoElement.Stretch),
                        Uri = videoElement.Uri,
                    };

                // Audio is built field for field like Video, including Stretch and size, even
                // though it is audio.
                case ElementKind.Audio:
                    AudioElement audioElement = (AudioElement)element;
                    return new AudioElement201606
                    {
                        Height = audioElement.Height,
                        Width = audioElement.Width,
                        Source = audioElement.Source,
                        Opacity = audioElement.Opacity,
                        Stretch = TypesConvert.Convert(audioElement.Stretch),
                        Uri = audioElement.Uri,
                    };

                // Background goes through TypesConvert.Convert2 rather than Convert, as in every
                // case that has a background. Uri, Text, Target and ID are copied unchanged.
                // OnClick recurses, so a hyperlink can carry a nested click element converted by
                // this method.
                case ElementKind.Hyperlink:
                    HyperlinkElement hyperlinkElement = (HyperlinkElement)element;
                    return new HyperlinkElement201606
                    {
                        Background = TypesConvert.Convert2(hyperlinkElement.GetBackground()),
                        Uri = hyperlinkElement.Uri,
                        Text = hyperlinkElement.Text,
                        Target = ((HyperlinkElement)element).Target,
                        ID = hyperlinkElement.ID,
                        OnClick = Convert201606(hyperlinkElement.GetOnClick()),
                    };

                // Background is set in the initializer. The five shape properties are then set one
                // by one through a ShapeElement201606 cast, and read through a ShapeElement cast
                // on the source. If a derived contract type hides a shape member of the same name,
                // the cast decides that the base member is the one written.
                case ElementKind.Ellipse:
                    EllipseElement ellipseElement = (EllipseElement)element;
                    var ellipseElement201606 = new EllipseElement201606
                    {
                        Background = TypesConvert.Convert2(ellipseElement.GetBackground()),
                    };

                    ((ShapeElement201606)ellipseElement201606).StrokeColor = TypesConvert.Convert(((ShapeElement)ellipseElement).GetStrokeColor());
                    ((ShapeElement201606)ellipseElement201606).StrokeStyle = TypesConvert.Convert(((ShapeElement)ellipseElement).GetStrokeStyle());
                    ((ShapeElement201606)ellipseElement201606).StrokeWidth = ((ShapeElement)ellipseElement).GetStrokeWidth();
                    ((ShapeElement201606)ellipseElement201606).Height = TypesConvert.Convert(((ShapeElement)ellipseElement).GetHeight());
                    ((ShapeElement201606)ellipseElement201606).Width = TypesConvert.Convert(((ShapeElement)ellipseElement).GetWidth());
                    // Returned only after all five shape properties are set. Returning earlier
                    // would send the defaults of the contract type for stroke and size.
                    return ellipseElement201606;

                // Lines have no background, so only the five shared shape properties and
                // Orientation are copied.
                case ElementKind.Line:
                    LineElement lineElement = (LineElement)element;
                    var lineElement201606 = new LineElement201606();

                    ((ShapeElement201606)lineElement201606).StrokeColor = TypesConvert.Convert(((ShapeElement)lineElement).GetStrokeColor());
                    ((ShapeElement201606)lineElement201606).StrokeStyle = TypesConvert.Convert(((ShapeElement)lineElement).GetStrokeStyle());
                    ((ShapeElement201606)lineElement201606).StrokeWidth = ((ShapeElement)lineElement).GetStrokeWidth();
                    ((ShapeElement201606)lineElement201606).Height = TypesConvert.Convert(((ShapeElement)lineElement).GetHeight());
                    ((ShapeElement201606)lineElement201606).Width = TypesConvert.Convert(((ShapeElement)lineElement).GetWidth());
                    // Orientation belongs to the line contract type itself, so it is set without
                    // the base cast. Because it is a separate property, setting it before or after
                    // the shape fields gives the same result.
                    lineElement201606.Orientation = TypesConvert.Convert(lineElement.GetOrientation());
                    return lineElement201606;

                // A rectangle is an ellipse plus CornerRadius. Background and CornerRadius go in
                // the initializer, and the same five shape properties follow through the base
                // cast.
                case ElementKind.Rectangle:
                    RectangleElement rectangleElement = (RectangleElement)element;
                    var rectangleElement201606 = new RectangleElement201606
                    {
                        Background = TypesConvert.Convert2(rectangleElement.GetBackground()),
                        CornerRadius = TypesConvert.Convert(rectangleElement.GetCornerRadius()),
                    };
                    ((ShapeElement201606)rectangleElement201606).StrokeColor = TypesConvert.Convert(((ShapeElement)rectangleElement).GetStrokeColor());
                    ((ShapeElement201606)rectangleElement201606).StrokeStyle = TypesConvert.Convert(((ShapeElement)rectangleElement).GetStrokeStyle());
                    ((ShapeElement201606)rectangleElement201606).StrokeWidth = ((ShapeElement)rectangleElement).GetStrokeWidth();
                    ((ShapeElement201606)rectangleElement201606).Height = TypesConvert.Convert(((ShapeElement)rectangleElement).GetHeight());
                    ((ShapeElement201606)rectangleElement201606).Width = TypesConvert.Convert(((ShapeElement)rectangleElement).GetWidth());
                    return rectangleElement201606;

                // Every layout value is read through a getter. BorderWidth is copied raw while the
                // other sizes, colours, alignments and margins are converted. Text and OnClick
                // both recurse, so a button's label can itself be, for example, a Literal that
                // becomes a TextElement201606, or null if it is a variable description.
                case ElementKind.Button:
                    ButtonElement buttonElement = (ButtonElement)element;
                    return new ButtonElement201606
                    {
                        Background = TypesConvert.Convert2(buttonElement.GetBackground()),
                        BorderColor = TypesConvert.Convert(buttonElement.GetBorderColor()),
                        BorderWidth = buttonElement.GetBorderWidth(),
                        CornerRadius = TypesConvert.Convert(buttonElement.GetCornerRadius()),
                        Height = TypesConvert.Convert(buttonElement.GetHeight()),
                        Width = TypesConvert.Convert(buttonElement.GetWidth()),
                        HorizontalTextAlignment = TypesConvert.Convert(buttonElement.GetHorizontalTextAlignment()),
                        VerticalTextAlignment = TypesConvert.Convert(buttonElement.GetVerticalTextAlignment()),
                        TextMargin = TypesConvert.Convert(buttonElement.GetTextMargin()),
                        Text = Convert201606(buttonElement.GetText()),
                        ID = buttonElement.ID,
                        OnClick = Convert201606(buttonElement.GetOnClick()),
                    };

                // Any kind without a case, including any kind added to ElementKind later, throws
                // here. Nothing is returned in that case.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }

        /// <summary>
        /// Mirrors Convert201606 case for case, but builds the 201603 contract types. Most of those
        /// types are written fully qualified because only RunElement201603 and TextElement201603
        /// have aliases. Recursion into OnClick and button Text stays inside this method, so a tree
        /// never mixes the two contract families.
        /// </summary>
        private static RunElement201603 Convert201603(RunElement element)
        {
            // Same preconditions as the 201606 switch: the element must be non-null, and Kind must
            // match its runtime layout type, or the cast in the chosen case throws.
            switch (element.Kind)
            {
                // Null again stands for "no contract element". It propagates into OnClick or
                // button Text when a nested element is a variable description.
                case ElementKind.VariableDescription:
                    return null;

                // Only Text survives the conversion for both Literal and Group.
                case ElementKind.Literal:
                case ElementKind.Group:
                    return new TextElement201603 { Text = ((TextElement)element).Text };

                // As in the 201606 form, Image alone among the media kinds carries ID and a
                // recursively converted OnClick.
                case ElementKind.Image:
                    ImageElement imageElement = (ImageElement)element;
                    return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ImageElement201603
                    {
                        Height = imageElement.Height,
                        Width = imageElement.Width,
                        Source = imageElement.Source,
                        Opacity = imageElement.Opacity,
                        Stretch = TypesConvert.Convert(imageElement.Stretch),
                        Uri = imageElement.Uri,
                        ID = imageElement.ID,
                        OnClick = Convert201603(imageElement.GetOnClick())
                    };

                // Video copies the media fields only. There is no ID and no click target.
                case ElementKind.Video:
                    VideoElement videoElement = (VideoElement)element;
                    return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.VideoElement201603
                    {
                        Height = videoElement.Height,
                        Width = videoElement.Width,
                        Source = videoElement.Source,
                        Opacity = videoElement.Opacity,
                        Stretch = TypesConvert.Convert(videoElement.Stretch),
                        Uri = videoElement.Uri
                    };

                // Audio copies exactly the fields Video does.
                case ElementKind.Audio:
                    AudioElement audioElement = (AudioElement)element;
                    return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.AudioElement201603
                    {
                        Height = audioElement.Height,
                        Width = audioElement.Width,
                        Source = audioElement.Source,
                        Opacity = audioElement.Opacity,
                        Stretch = TypesConvert.Convert(audioElement.Stretch),
                        Uri = audioElement.Uri
                    };

                // Target is read from the already-cast local here. The copied values are the same
                // as in the 201606 Hyperlink case.
                case ElementKind.Hyperlink:
                    HyperlinkElement hyperlinkElement = (HyperlinkElement)element;
                    return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.HyperlinkElement201603
                    {
                        Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(hyperlinkElement.GetBackground()),
                        Uri = hyperlinkElement.Uri,
                        Text = hyperlinkElement.Text,
                        Target = hyperlinkElement.Target,
                        ID = hyperlinkElement.ID,
                        OnClick = Convert201603(hyperlinkElement.GetOnClick()),
                    };

                // Background is set first, then the stroke and size properties through the
                // ShapeElement201603 base, the same pattern as the 201606 ellipse.
                case ElementKind.Ellipse:
                    PritaNor.Blaise.Layout.TextMarkup.EllipseElement ellipseElement = (PritaNor.Blaise.Layout.TextMarkup.EllipseElement)element;
                    var ellipseElement201603 = new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.EllipseElement201603
                    {
                        Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(ellipseElement.GetBackground()),
                    };

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)ellipseElement201603).StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)ellipseElement).GetStrokeColor());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)ellipseElement201603).StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)ellipseElement).GetStrokeStyle());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)ellipseElement201603).StrokeWidth = ((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)ellipseElement).GetStrokeWidth();

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)ellipseElement201603).Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)ellipseElement).GetHeight());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)ellipseElement201603).Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)ellipseElement).GetWidth());
                    return ellipseElement201603;

                // Unlike the 201606 line, Orientation is set in the object initializer. The shape
                // properties come after it, and since they are distinct properties the order does
                // not change the result.
                case ElementKind.Line:
                    PritaNor.Blaise.Layout.TextMarkup.LineElement lineElement = (PritaNor.Blaise.Layout.TextMarkup.LineElement)element;
                    var lineElement201603 = new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.LineElement201603
                    {
                        Orientation = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(lineElement.GetOrientation())
                    };

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)lineElement201603).StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)lineElement).GetStrokeColor());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)lineElement201603).StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)lineElement).GetStrokeStyle());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)lineElement201603).StrokeWidth = ((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)lineElement).GetStrokeWidth();

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)lineElement201603).Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)lineElement).GetHeight());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)lineElement201603).Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)lineElement).GetWidth());
                    return lineElement201603;

                // Height and Width use the short TypesConvert and ShapeElement aliases, which name
                // the same types as the fully qualified names used for the other properties.
                case ElementKind.Rectangle:
                    PritaNor.Blaise.Layout.TextMarkup.RectangleElement rectangleElement = (PritaNor.Blaise.Layout.TextMarkup.RectangleElement)element;
                    var rectangleElement201603 = new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RectangleElement201603
                    {
                        Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(rectangleElement.GetBackground()),
                        CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(rectangleElement.GetCornerRadius()),
                    };

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)rectangleElement201603).StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)rectangleElement).GetStrokeColor());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)rectangleElement201603).StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)rectangleElement).GetStrokeStyle());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)rectangleElement201603).StrokeWidth = ((PritaNor.Blaise.Layout.TextMarkup.ShapeElement)rectangleElement).GetStrokeWidth();

                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)rectangleElement201603).Height = TypesConvert.Convert(((ShapeElement)rectangleElement).GetHeight());
                    ((PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ShapeElement201603)rectangleElement201603).Width = TypesConvert.Convert(((ShapeElement)rectangleElement).GetWidth());
                    return rectangleElement201603;

                // Field for field the same as the 201606 button. BorderWidth is copied raw,
                // everything else but ID is converted, and Text and OnClick recurse into this
                // method.
                case ElementKind.Button:
                    PritaNor.Blaise.Layout.TextMarkup.ButtonElement buttonElement = (PritaNor.Blaise.Layout.TextMarkup.ButtonElement)element;
                    return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ButtonElement201603
                    {
                        Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(buttonElement.GetBackground()),
                        BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetBorderColor()),
                        BorderWidth = buttonElement.GetBorderWidth(),
                        CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetCornerRadius()),
                        Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetHeight()),
                        Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetWidth()),
                        HorizontalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetHorizontalTextAlignment()),
                        VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetVerticalTextAlignment()),
                        TextMargin = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(buttonElement.GetTextMargin()),
                        Text = Convert201603(buttonElement.GetText()),
                        ID = buttonElement.ID,
                        OnClick = Convert201603(buttonElement.GetOnClick()),
                    };

                // Unknown kinds throw NotImplementedException, just as in Convert201606.
                default:
                    throw new NotImplementedException("unexpected RunElement");
            }
        }
        #endregion
    }
}
