/*
 * Maps layout text-markup run elements into data-contract run elements in two target shapes, one
 * per method, by switching on the element's Kind, casting to the matching layout type and filling
 * a new contract object. Most properties are copied as they are, while colors, sizes, styles,
 * alignments, margins and radii go through TypesConvert overloads. Nested elements, meaning click
 * handlers and a button's label, are converted by further Convert calls, so one call can turn a
 * whole small tree into contract objects. Line breaks come back as null and any kind without a
 * case throws, so a new element kind needs a case in each method.
 */
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    /// <summary>Transforms render data into responses</summary>
    public static partial class ResponseTransformer
    {
        #region methods

        /// <summary>Converts RunElement to element 201511</summary>
        /// <param name="element">the element</param>
        /// <returns>result the element 201511</returns>
        private static PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RunElement201511 Convert201511(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
        {
            // The element must not be null, since Kind is read without a check and a null argument
            // throws NullReferenceException. Each case below returns, so control reaches the throw
            // at the end only for kinds that have no case here.
            switch (element.Kind)
            {
                // A line break has no counterpart in this contract, so callers get null rather
                // than an object. Code that walks a list of converted runs, or reads OnClick or a
                // button's Text, must allow for null entries.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.LineBreakElement:
                    {
                        return null;
                    }

                // Paragraph and literal kinds share one branch. Both must be TextElement
                // instances, or the cast throws InvalidCastException. Only the text is carried
                // over, so a Literal with Text "Next" becomes a TextElement201511 whose Text is
                // "Next".
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Paragraphelement:
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.TextElement source = (PritaNor.Blaise.Layout.TextMarkup.TextElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.TextElement201511()
                        {
                            Text = source.Text,
                        };
                    }

                // Height, Width, Source, Opacity, ID and Uri are copied as they are, and only
                // Stretch needs a TypesConvert call. The click handler is converted by calling
                // this method again, so it follows the same rules: a line-break handler yields
                // null, and an unlisted kind throws from inside this image conversion.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.ImageElement source = (PritaNor.Blaise.Layout.TextMarkup.ImageElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ImageElement201511()
                        {
                            Height = source.Height,
                            Width = source.Width,
                            Source = source.Source,
                            Opacity = source.Opacity,
                            Stretch = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.Stretch),
                            ID = source.ID,
                            Uri = source.Uri,
                            OnClick = Convert201511(source.GetOnClick()),
                        };
                    }

                // Background goes through Convert2 rather than Convert, as it does for every shape
                // and the button below, while Uri, ID, Text and Target are plain copies. OnClick
                // is converted by a recursive call, the same way as for images.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Hyperlink:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement source = (PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.HyperlinkElement201511()
                        {
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            Uri = source.Uri,
                            ID = source.ID,
                            Text = source.Text,
                            Target = source.Target,
                            OnClick = Convert201511(source.GetOnClick()),
                        };
                    }

                // The three shape cases share stroke color, style and width plus height and width.
                // The ellipse adds a background and nothing else. StrokeWidth is copied raw, while
                // every other value goes through a TypesConvert overload or Convert2.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Ellipse:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.EllipseElement source = (PritaNor.Blaise.Layout.TextMarkup.EllipseElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.EllipseElement201511()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                        };
                    }

                // A line has no Background. It carries an Orientation converted from the layout
                // value, so moving fields between shape cases means checking that the layout type
                // has the matching getter.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Line:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.LineElement source = (PritaNor.Blaise.Layout.TextMarkup.LineElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.LineElement201511()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Orientation = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetOrientation()),
                        };
                    }

                // The rectangle has the ellipse's fields plus a CornerRadius, which is converted
                // through TypesConvert like the button's radius below.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Rectangle:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.RectangleElement source = (PritaNor.Blaise.Layout.TextMarkup.RectangleElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RectangleElement201511()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetCornerRadius()),
                        };
                    }

                // The button is the most complete mapping: fill, border, size, text alignment and
                // margin all go through converters, except BorderWidth, which is copied raw. Its
                // label comes from GetText and is itself converted by this method, so a label
                // Literal "OK" becomes Text = TextElement201511 with Text "OK", and a line-break
                // label leaves Text null.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Button:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.ButtonElement source = (PritaNor.Blaise.Layout.TextMarkup.ButtonElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ButtonElement201511()
                        {
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetBorderColor()),
                            BorderWidth = source.GetBorderWidth(),
                            CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetCornerRadius()),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            HorizontalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHorizontalTextAlignment()),
                            VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetVerticalTextAlignment()),
                            TextMargin = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetTextMargin()),
                            Text = Convert201511(source.GetText()),
                            ID = source.ID,
                            OnClick = Convert201511(source.GetOnClick()),
                        };
                    }
            }

            // Reached only when Kind matches none of the cases above, for example a kind added to
            // the layout enum without a branch here. The exception passes up through any recursive
            // call, so one unsupported nested click handler fails the conversion of the whole
            // outer element.
            throw new System.NotImplementedException("unexpected RunElement");
        }

        /// <summary>Converts RunElement to element 8</summary>
        /// <param name="element">the element</param>
        /// <returns>result the element 8</returns>
        private static PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RunElement8 Convert8(PritaNor.Blaise.Layout.TextMarkup.RunElement element)
        {
            // This method mirrors Convert201511 case for case and field for field, and builds the
            // 8-suffixed contract types instead. The difference is in nested conversions: a button
            // label recurses into this method, while click handlers are passed to Convert6. As
            // above, a null element throws at the Kind read.
            switch (element.Kind)
            {
                // Line breaks again map to null, so consumers of this contract shape must accept
                // null runs, button labels and click handlers.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.LineBreakElement:
                    {
                        return null;
                    }

                // As in the other method, both kinds must really be TextElement instances for the
                // cast to work, and only Text is transferred.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Paragraphelement:
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Literal:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.TextElement source = (PritaNor.Blaise.Layout.TextMarkup.TextElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.TextElement8()
                        {
                            Text = source.Text,
                        };
                    }

                // Plain properties are copied as they are, and Stretch is converted with the same
                // TypesConvert overload as before. OnClick is handed to Convert6 rather than back
                // to this method, so the type and rules of the click handler follow Convert6, not
                // the cases here.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Image:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.ImageElement source = (PritaNor.Blaise.Layout.TextMarkup.ImageElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ImageElement8()
                        {
                            Height = source.Height,
                            Width = source.Width,
                            Source = source.Source,
                            Opacity = source.Opacity,
                            Stretch = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.Stretch),
                            ID = source.ID,
                            Uri = source.Uri,
                            OnClick = Convert6(source.GetOnClick()),
                        };
                    }

                // Same field set as the 201511 hyperlink, with Background through Convert2. The
                // click handler again goes through Convert6.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Hyperlink:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement source = (PritaNor.Blaise.Layout.TextMarkup.HyperlinkElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.HyperlinkElement8()
                        {
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            Uri = source.Uri,
                            ID = source.ID,
                            Text = source.Text,
                            Target = source.Target,
                            OnClick = Convert6(source.GetOnClick()),
                        };
                    }

                // Shape fields match the ellipse mapping in Convert201511 exactly, including
                // StrokeWidth being copied without conversion.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Ellipse:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.EllipseElement source = (PritaNor.Blaise.Layout.TextMarkup.EllipseElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.EllipseElement8()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                        };
                    }

                // The line carries Orientation instead of Background here as well.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Line:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.LineElement source = (PritaNor.Blaise.Layout.TextMarkup.LineElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.LineElement8()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Orientation = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetOrientation()),
                        };
                    }

                // The rectangle adds CornerRadius to the ellipse fields, mirroring the other
                // method.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Rectangle:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.RectangleElement source = (PritaNor.Blaise.Layout.TextMarkup.RectangleElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RectangleElement8()
                        {
                            StrokeColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeColor()),
                            StrokeStyle = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetStrokeStyle()),
                            StrokeWidth = source.GetStrokeWidth(),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetCornerRadius()),
                        };
                    }

                // Button label conversion recurses into this method, so a nested label is produced
                // as an 8-suffixed element and a line-break label gives a null Text. OnClick is
                // converted by Convert6, unlike the label.
                case PritaNor.Blaise.Layout.TextMarkup.ElementKind.Button:
                    {
                        PritaNor.Blaise.Layout.TextMarkup.ButtonElement source = (PritaNor.Blaise.Layout.TextMarkup.ButtonElement)element;
                        return new PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.ButtonElement8()
                        {
                            Background = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(source.GetBackground()),
                            BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetBorderColor()),
                            BorderWidth = source.GetBorderWidth(),
                            CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetCornerRadius()),
                            Height = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHeight()),
                            Width = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetWidth()),
                            HorizontalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetHorizontalTextAlignment()),
                            VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetVerticalTextAlignment()),
                            TextMargin = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(source.GetTextMargin()),
                            Text = Convert8(source.GetText()),
                            ID = source.ID,
                            OnClick = Convert6(source.GetOnClick()),
                        };
                    }
            }

            // Only unhandled kinds get here. A label that fails deep in the recursion raises this
            // same exception out of the outer button's conversion.
            throw new System.NotImplementedException("unexpected RunElement");
        }

        #endregion methods
    }
}
