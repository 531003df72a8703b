/*
 * Translates values between the layout model's types and the runtime data-contract types, in both
 * directions: brushes, alignment and other enums, units, thicknesses, colors, fonts and custom
 * property definitions. Composite values are rebuilt field by field, with nested parts such as
 * colors, points and gradient stops passed through the matching smaller overload, so one brush
 * conversion fans out into color, point and stop conversions. Enums are mapped in two ways.
 * Explicit switches fall back to a fixed member for unmatched input, while name lookups through
 * Enum.GetName and Enum.Parse throw when a name has no counterpart. Custom property conversion
 * picks a target contract class from the definition's declared value type and, for strings, its
 * kind; the "2" and "201606" families build parallel sets of contract classes from the same input.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using Brush = PritaNor.Blaise.Layout.Types.Brush;
using CustomPropertyKind = PritaNor.Blaise.Layout.Shared.CustomPropertyKind;
using ImageBrush = PritaNor.Blaise.Layout.Types.ImageBrush;
using LinearGradientBrush = PritaNor.Blaise.Layout.Types.LinearGradientBrush;
using LineStyle = PritaNor.Blaise.Layout.Types.LineStyle;
using Stretch = PritaNor.Blaise.Layout.Types.Stretch;

namespace PritaNor.Blaise.Runtime.DataConversion
{
    /// <summary>
    /// Holds only static methods and no state, so every call is independent. Many methods are
    /// extension methods on the layout types, and overload resolution on the argument type decides
    /// which direction a given Convert call goes.
    /// </summary>
    public static class TypesConvert
    {
        /// <summary>
        /// Builds the runtime brush by switching on BrushType rather than on the object's runtime
        /// class, then casts to the concrete class that kind implies. A brush whose BrushType does
        /// not match its actual class fails the cast with InvalidCastException. Image brushes here
        /// keep key, opacity and stretch but not pixel size; Convert2 is the variant that carries
        /// it.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Brush Convert(this Brush brush)
        {
            // A null brush and any BrushType other than the three handled both fall through to the
            // null return, so callers get null both for "no brush" and for unsupported kinds.
            if (brush != null)
            {
                switch (brush.BrushType)
                {
                    case Layout.Types.BrushType.SolidColorBrush:
                        var color = ((Layout.Types.SolidColorBrush)brush).SolidColor;
                        return new Runtime.DataContract.Layout.Types.SolidColorBrush
                        {
                            SolidColor = Convert(color)
                        };
                    // The layout brush's Key becomes the contract's Id, and stretch goes through
                    // the switch-based Stretch overload, which falls back to Uniform for unmatched
                    // values.
                    case Layout.Types.BrushType.ImageBrush:
                        return new Runtime.DataContract.Layout.Types.ImageBrush
                        {
                            Id = ((ImageBrush)brush).Key,
                            Opacity = ((ImageBrush)brush).Opacity,
                            Stretch = Convert(((ImageBrush)brush).Stretch)
                        };
                    // Start and end points go through the Point overload. The stop list goes
                    // through the list overload, which returns null for a null list and keeps null
                    // stops as null entries.
                    case Layout.Types.BrushType.LinearGradientBrush:
                        var linearGradientBrush = (LinearGradientBrush)brush;
                        return new PritaNor.Blaise.Runtime.DataContract.Layout.Types.LinearGradientBrush
                        {
                            StartPoint = Convert(linearGradientBrush.StartPoint),
                            EndPoint = Convert(linearGradientBrush.EndPoint),
                            GradientStops = Convert(linearGradientBrush.GradientStops)
                        };
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same dispatch as Convert but produces the Brush2 family. The only difference in
        /// content is that image brushes also copy PixelHeight and PixelWidth. The brush cases of
        /// both custom property converters use this variant.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Brush2 Convert2(this Brush brush)
        {
            if (brush != null)
            {
                switch (brush.BrushType)
                {
                    case Layout.Types.BrushType.SolidColorBrush:
                        var color = ((Layout.Types.SolidColorBrush)brush).SolidColor;
                        return new SolidColorBrush2
                        {
                            SolidColor = Convert(color)
                        };
                    // The image brush is read once into a local, and its key, opacity, stretch and
                    // both pixel dimensions are copied from there.
                    case Layout.Types.BrushType.ImageBrush:
                        var imageBrush = (ImageBrush)brush;
                        return new DataContract.Layout.Types.ImageBrush2
                        {
                            Id = imageBrush.Key,
                            Opacity = imageBrush.Opacity,
                            Stretch = Convert(imageBrush.Stretch),
                            PixelHeight = imageBrush.PixelHeight,
                            PixelWidth = imageBrush.PixelWidth
                        };
                    case Layout.Types.BrushType.LinearGradientBrush:
                        var linearGradientBrush = (LinearGradientBrush)brush;
                        return new LinearGradientBrush2
                        {
                            StartPoint = Convert(linearGradientBrush.StartPoint),
                            EndPoint = Convert(linearGradientBrush.EndPoint),
                            GradientStops = Convert(linearGradientBrush.GradientStops)
                        };
                }
            }
            // Reached for a null brush or an unhandled BrushType.
            return null;
        }

        /// <summary>
        /// Only Right and Center are matched. Every other value, including Left and any number
        /// outside the named members, maps to Left, so this conversion never throws; for example, a
        /// layout value cast from an undefined integer returns Left.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.HorizontalAlignment  Convert(this Layout.Types.HorizontalAlignment value)
        {
            switch (value)
            {
                case Layout.Types.HorizontalAlignment.Right:
                    return DataContract.Layout.Types.HorizontalAlignment.Right;
                case Layout.Types.HorizontalAlignment.Center:
                    return DataContract.Layout.Types.HorizontalAlignment.Center;
            }
            return DataContract.Layout.Types.HorizontalAlignment.Left;
        }


        /// <summary>
        /// Keeps absence intact: null in gives null out, and a present value goes through the
        /// switch-based overload. It is not an extension method, so it is called as
        /// TypesConvert.Convert(x).
        /// </summary>
        public static Runtime.DataContract.Layout.Types.HorizontalAlignment? Convert(Layout.Types.HorizontalAlignment? value)
        {
            if (value.HasValue)
            {
                return Convert(value.Value);
            }
            return null;
        }

        /// <summary>
        /// The nullable argument overrides the control's own alignment whenever it has a value. For
        /// example, controlAligment Left with value Center gives Center, while value null gives
        /// Left; the chosen value then maps through the switch-based overload.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.HorizontalAlignment Convert(Layout.Types.HorizontalAlignment controlAligment, Layout.Types.HorizontalAlignment? value)
        {
            return Convert(value.HasValue ? value.Value : controlAligment);
        }

        /// <summary>
        /// Maps by member name: the layout value's name is looked up and parsed as the runtime
        /// enum, so members must share names but may differ in numeric value. An undefined layout
        /// value has no name, so Enum.Parse receives null and throws ArgumentNullException. A name
        /// absent from the runtime enum throws ArgumentException.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.VerticalAlignment Convert(this Layout.Types.VerticalAlignment value)
        {
            return (Runtime.DataContract.Layout.Types.VerticalAlignment)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.VerticalAlignment), Enum.GetName(typeof(Layout.Types.VerticalAlignment), value));
        }

        /// <summary>
        /// Both members map explicitly; any other value falls back to Horizontal instead of
        /// throwing.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Orientation Convert(this Layout.Types.Orientation value)
        {
            switch (value)
            {
                case Layout.Types.Orientation.Horizontal:
                    return DataContract.Layout.Types.Orientation.Horizontal;
                case Layout.Types.Orientation.Vertical:
                    return DataContract.Layout.Types.Orientation.Vertical;
            }
            return DataContract.Layout.Types.Orientation.Horizontal;
        }

        /// <summary>
        /// None, BottomRight and TopLeft are matched explicitly. Every other value, Both included,
        /// returns Both, so unknown input never throws here.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.TickPlacement Convert(Layout.Types.TickPlacement value)
        {
            switch (value)
            {
                case Layout.Types.TickPlacement.None:
                    return Runtime.DataContract.Layout.Types.TickPlacement.None;
                case Layout.Types.TickPlacement.BottomRight:
                    return Runtime.DataContract.Layout.Types.TickPlacement.BottomRight;
                case Layout.Types.TickPlacement.TopLeft:
                    return Runtime.DataContract.Layout.Types.TickPlacement.TopLeft;
            }
            return Runtime.DataContract.Layout.Types.TickPlacement.Both;
        }

        /// <summary>
        /// Name-based mapping, with the same throwing behavior as the VerticalAlignment conversion.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.LineStyle Convert(this Layout.Types.LineStyle value)
        {
            return (Runtime.DataContract.Layout.Types.LineStyle)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.LineStyle), Enum.GetName(typeof(Layout.Types.LineStyle), value));
        }

        /// <summary>
        /// Name-based mapping; the member names of the two enums must stay aligned for every value
        /// that passes through.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.ScrollBarVisibility Convert(this Layout.Types.ScrollBarVisibility value)
        {
            return (Runtime.DataContract.Layout.Types.ScrollBarVisibility)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.ScrollBarVisibility), Enum.GetName(typeof(Layout.Types.ScrollBarVisibility), value));
        }

        public static Runtime.DataContract.Layout.Types.ScrollBars Convert(Layout.Types.ScrollBars source)
        {
            return (Runtime.DataContract.Layout.Types.ScrollBars)Enum.Parse(typeof(Layout.Types.ScrollBars), Enum.GetName(typeof(Layout.Types.ScrollBars), source));
        }

        /// <summary>
        /// Copies the numeric value unchanged and maps the unit type by name. A unit type with no
        /// same-named runtime member throws from Enum.Parse.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Unit Convert(this Layout.Types.Unit unit)
        {
            return new Runtime.DataContract.Layout.Types.Unit
                {
                    UnitType = (Runtime.DataContract.Layout.Types.UnitType)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.UnitType), Enum.GetName(typeof(Layout.Types.UnitType), unit.UnitType)),
                    Value = unit.Value
                };
        }

        public static Runtime.DataContract.Layout.Types.GridUnit Convert(this Layout.Types.GridUnit unit)
        {
            // An Auto grid unit always leaves with Value 1, whatever value the layout unit
            // carried, so two Auto units always compare equal on the exchange side; a row or
            // column the layout leaves Undefined (Layout.Controls' templates and new rows) sizes to its
            // content as Auto. Every other unit type keeps its own value and is mapped by enum
            // member name.
            return unit.UnitType == Layout.Types.GridUnitType.Auto || unit.UnitType == Layout.Types.GridUnitType.Undefined ?
                new Runtime.DataContract.Layout.Types.GridUnit
                {
                    UnitType = Runtime.DataContract.Layout.Types.GridUnitType.Auto,
					Value = 1,
                } :
                new Runtime.DataContract.Layout.Types.GridUnit
                {
                    UnitType = (Runtime.DataContract.Layout.Types.GridUnitType)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.GridUnitType), Enum.GetName(typeof(Layout.Types.GridUnitType), unit.UnitType)),
                    Value = unit.Value
                };
        }

        /// <summary>
        /// Four members are matched explicitly and anything else becomes Uniform. The reverse
        /// overload uses the same table, so a round trip of any of the four named members returns
        /// the same member.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Stretch Convert(this Layout.Types.Stretch value)
        {
            switch (value)
            {
                case  Layout.Types.Stretch.Uniform:
                    return Runtime.DataContract.Layout.Types.Stretch.Uniform;
                case Layout.Types.Stretch.UniformToFill:
                    return Runtime.DataContract.Layout.Types.Stretch.UniformToFill;
                case Layout.Types.Stretch.Fill:
                    return Runtime.DataContract.Layout.Types.Stretch.Fill;
                case Layout.Types.Stretch.None:
                    return Runtime.DataContract.Layout.Types.Stretch.None;
            }
            return Runtime.DataContract.Layout.Types.Stretch.Uniform;
        }

        /// <summary>
        /// Name-based mapping. Unlike most single-value conversions here, it is not an extension
        /// method.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Visibility Convert(Layout.Types.Visibility value)
        {
            return (Runtime.DataContract.Layout.Types.Visibility)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.Visibility), Enum.GetName(typeof(Layout.Types.Visibility), value));
        }

        /// <summary>
        /// Copies the four sides one to one, with no scaling or checks, so whatever values the
        /// sides hold pass through unchanged.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Thickness Convert(this Layout.Types.Thickness value)
        {
            return new Runtime.DataContract.Layout.Types.Thickness { Bottom = value.Bottom, Left = value.Left, Right = value.Right, Top = value.Top };
        }

        /// <summary>
        /// Copies the four corners one to one; the corner names are the same on both sides.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.CornerRadius Convert(this Layout.Types.CornerRadius value)
        {
            return new Runtime.DataContract.Layout.Types.CornerRadius { TopLeft = value.TopLeft, TopRight = value.TopRight, BottomLeft = value.BottomLeft, BottomRight = value.BottomRight };
        }

        /// <summary>
        /// Four members are mapped explicitly; any other value falls back to Standard.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.DateControlAppearance Convert(this Layout.Types.DateControlAppearance value)
        {
            switch (value)
            {
                case Layout.Types.DateControlAppearance.Standard:
                    return Runtime.DataContract.Layout.Types.DateControlAppearance.Standard;

                case Layout.Types.DateControlAppearance.MonthNameDropdown:
                    return Runtime.DataContract.Layout.Types.DateControlAppearance.MonthNameDropdown;
                case Layout.Types.DateControlAppearance.MonthNumberDropdown:
                    return Runtime.DataContract.Layout.Types.DateControlAppearance.MonthNumberDropdown;
                case Layout.Types.DateControlAppearance.Calendar:
                    return Runtime.DataContract.Layout.Types.DateControlAppearance.Calendar;
            }
            return Runtime.DataContract.Layout.Types.DateControlAppearance.Standard;
        }

        /// <summary>
        /// Name-based mapping; it throws for a value with no same-named runtime member.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.TimeControlAppearance Convert(this Layout.Types.TimeControlAppearance value)
        {
            return (Runtime.DataContract.Layout.Types.TimeControlAppearance)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.TimeControlAppearance), Enum.GetName(typeof(Layout.Types.TimeControlAppearance), value));
        }

        /// <summary>
        /// Copies the four channels unchanged. The target is the data-contract layout color, a
        /// different class from the layout-format color built by ConvertToLayoutFormat.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Color Convert(this Layout.Types.Color color)
        {
            return new Runtime.DataContract.Layout.Types.Color
            {
                R = color.R,
                G = color.G,
                B = color.B,
                A = color.A
            };
        }

        /// <summary>
        /// Copies X and Y with no null handling, unlike the reverse overload, which turns a null
        /// point into an empty one.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.Point Convert(Layout.Types.Point point)
        {
            return new Runtime.DataContract.Layout.Types.Point
                       {                           
                           X = point.X, 
                           Y = point.Y
                       };
        }

        /// <summary>
        /// A null stop stays null; otherwise the color is converted and the offset copied as is.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.GradientStop Convert(Layout.Types.GradientStop stop)
        {
            if (stop == null)
            {
                return null;
            }
            return new Runtime.DataContract.Layout.Types.GradientStop
                           {
                               Color = Convert(stop.Color),
                               Offset = stop.Offset
                           };
        }

        /// <summary>
        /// Returns null for a null sequence and a new list otherwise, with one entry per input stop
        /// in the same order. Null stops become null entries rather than being dropped, and an
        /// empty sequence gives an empty list, not null.
        /// </summary>
        public static List<Runtime.DataContract.Layout.Types.GradientStop> Convert(IEnumerable<Layout.Types.GradientStop> stops)
        {
            if (stops == null)
            {
                return null;
            }
            var gradientStops = new List<Runtime.DataContract.Layout.Types.GradientStop>();
            foreach (var layoutStop in stops)
            {
                gradientStops.Add(Convert(layoutStop));
            }
            return gradientStops;
        }

        /// <summary>
        /// Name-based mapping for the grid type; the grid type custom property also uses it.
        /// </summary>
        public static Runtime.DataContract.Layout.Types.GridType Convert(this Layout.Types.GridType gridType)
        {
            return (Runtime.DataContract.Layout.Types.GridType)Enum.Parse(typeof(Runtime.DataContract.Layout.Types.GridType), Enum.GetName(typeof(Layout.Types.GridType), gridType));
        }

        /// <summary>
        /// Builds the color class that FontInfo uses, which is a different class from the contract
        /// layout color even though both carry R, G, B and A.
        /// </summary>
        public static Runtime.DataContract.Common.LayoutFormatInfo.Color ConvertToLayoutFormat(Layout.Types.Color color)
        {
            return new Runtime.DataContract.Common.LayoutFormatInfo.Color()
                   {
                       R = color.R,
                       G = color.G,
                       B = color.B,
                       A = color.A
                   };
        }

        /// <summary>
        /// Converts a font by taking every field straight from its TypedValue, ignoring the
        /// UseCurrent and UseExplicit flags; null gives null. Each sub-property of a non-null font
        /// is dereferenced, so none of them may be null.
        /// </summary>
        public static FontInfo Convert(this StyleableFontDefinition font)
        {
            if (font != null)
            {
                return new FontInfo
                       {
                           Bold = font.Bold.TypedValue,
                           Color = ConvertToLayoutFormat(font.Color.TypedValue),
                           Family = font.Family.TypedValue,
                           Italic = font.Italic.TypedValue,
                           Size = font.Size.TypedValue,
                           Underline = font.Underline.TypedValue
                       };
            }

            return null;
        }

        /// <summary>
        /// Merges a base font with an overriding font, field by field. Where the override's
        /// property has UseCurrent set, the base font's value is used; otherwise the override's
        /// value is used. For example, base size 10 with an override size marked UseCurrent gives
        /// 10, and an override size 14 without UseCurrent gives 14. A null override returns the
        /// base font alone, and a null base font returns null even when an override is given.
        /// </summary>
        public static FontInfo Convert(StyleableFontDefinition font, StyleableFontDefinition currentableFont)
        {
            if (font != null)
            {
                if (currentableFont != null)
                {
                    // Bold, Italic and Underline go through GetCombined, while Color, Family and
                    // Size repeat the same UseCurrent test inline; both routes make the same
                    // choice.
                    return new FontInfo
                        {
                            Bold = GetCombined(font.Bold, currentableFont.Bold).TypedValue,
                            Color = ConvertToLayoutFormat(currentableFont.Color.UseCurrent ? font.Color.TypedValue : currentableFont.Color.TypedValue),
                            Family = currentableFont.Family.UseCurrent ? font.Family.TypedValue : currentableFont.Family.TypedValue,
                            Italic = GetCombined(font.Italic, currentableFont.Italic).TypedValue,
                            Size = currentableFont.Size.UseCurrent ? font.Size.TypedValue : currentableFont.Size.TypedValue,
                            Underline = GetCombined(font.Underline, currentableFont.Underline).TypedValue
                        };
                }

                // With no override, the base font's typed values are copied exactly as in the
                // single-argument overload.
                return new FontInfo
                       {
                           Bold = font.Bold.TypedValue,
                           Color = ConvertToLayoutFormat(font.Color.TypedValue),
                           Family = font.Family.TypedValue,
                           Italic = font.Italic.TypedValue,
                           Size = font.Size.TypedValue,
                           Underline = font.Underline.TypedValue
                       };
            }
            return null;
        }

        /// <summary>
        /// Returns the property that the override's UseCurrent flag selects: the base property when
        /// the flag is set, the override otherwise. The caller then reads TypedValue from the
        /// returned property.
        /// </summary>
        private static Property<bool> GetCombined(Property<bool> value, Property<bool> currentable)
        {
            return currentable.UseCurrent ? value : currentable;
        }

        /// <summary>
        /// Produces a contract font that keeps, for every field, both the UseCurrent and
        /// UseExplicit flags and the typed value. The override information therefore survives here,
        /// whereas the FontInfo conversions resolve it away. There is no null check, so the source
        /// must not be null.
        /// </summary>
        public static CurrentableFontDefinition ConvertCurrentable(StyleableFontDefinition source)
        {
            return new CurrentableFontDefinition
                   {
                       Family = ConvertStringProperty(source.Family),
                       Size = ConvertIntProperty(source.Size),
                       Bold = ConvertBoolProperty(source.Bold),
                       Italic = ConvertBoolProperty(source.Italic),
                       Underline = ConvertBoolProperty(source.Underline),
                       Color = ConvertColorProperty(source.Color),
                   };
        }

        /// <summary>
        /// Each typed-property helper takes the same two steps: copy the flags through
        /// ConvertProperty, then set Value from TypedValue. The value is copied even when
        /// UseCurrent is set, so the receiver gets both.
        /// </summary>
        public static CurrentableString ConvertStringProperty(Property<string> source)
        {
            var result = new CurrentableString();
            // ConvertProperty works on the untyped Property and CurrentableProperty bases, which
            // lets all four helpers share the flag copy.
            ConvertProperty(source, result);
            result.Value = source.TypedValue;
            return result;
        }

        public static CurrentableInt ConvertIntProperty(Property<int> source)
        {
            var result = new CurrentableInt();
            ConvertProperty(source, result);
            result.Value = source.TypedValue;
            return result;
        }

        public static CurrentableBool ConvertBoolProperty(Property<bool> source)
        {
            var result = new CurrentableBool();
            ConvertProperty(source, result);
            result.Value = source.TypedValue;
            return result;
        }

        /// <summary>
        /// The flags are copied as for the other types, and the color value is converted into the
        /// contract color before it is stored.
        /// </summary>
        public static CurrentableColor ConvertColorProperty(Property<Layout.Types.Color> source)
        {
            var result = new CurrentableColor();
            ConvertProperty(source, result);
            result.Value =Convert(source.TypedValue);
            return result;
        }

        /// <summary>
        /// Copies only the two flags and leaves the typed value to the caller, which is why each
        /// helper sets Value after this call.
        /// </summary>
        private static void ConvertProperty(Property source, CurrentableProperty target)
        {
            target.UseCurrent = source.UseCurrent;
            target.UseExplicit = source.UseExplicit;
        }

        /// <summary>
        /// Chooses the contract class by testing the definition's declared ValueType against each
        /// supported type with ==, an exact match, so a ValueType that is a subclass of a listed
        /// type matches none. The boxed Property.Value is then cast or unboxed to that type, so it
        /// must hold a non-null value of exactly that type. Name and Tag are copied into every
        /// result, and unsupported value types return null.
        /// </summary>
        public static CustomProperty2 Convert(CustomPropertyDefinition customProperty)
        {
            // The bool is unboxed directly, so a null Value throws NullReferenceException instead
            // of giving false.
            if (customProperty.ValueType == typeof (bool))
            {
                return new CustomBooleanProperty
                       {
                           Name = customProperty.Name,
                           Value = (bool) customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }

            // Brushes use Convert2, so an image brush's pixel size is kept in the custom property.
            if (customProperty.ValueType == typeof(Layout.Types.Brush))
            {
                return new CustomBrushProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert2((Layout.Types.Brush)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            // A Cardinal is unwrapped to its Value and sent as a plain int property, the same
            // contract class that an int value type produces. The two results hold the same
            // fields, so the output does not show which source type it came from.
            if (customProperty.ValueType == typeof(Layout.Types.Cardinal))
            {
                return new CustomIntProperty
                       {
                           Name = customProperty.Name,
                           Value = ((Layout.Types.Cardinal)customProperty.Property.Value).Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Color))
            {
                return new CustomColorProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.Color)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof (Layout.Types.CornerRadius))
            {
                return new CustomCornerRadiusProperty
                   {
                       Name = customProperty.Name,
                       Value = Convert((Layout.Types.CornerRadius)customProperty.Property.Value),
                       Tag = customProperty.Tag
                   };
            }
            if (customProperty.ValueType == typeof(double))
            {
                return new CustomDoubleProperty
                       {
                           Name = customProperty.Name,
                           Value = (double)customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.GridType))
            {
                return new CustomGridTypeProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.GridType)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.HorizontalAlignment))
            {
                return new CustomHorizontalAlignmentProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.HorizontalAlignment)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            // Plain int values produce the same CustomIntProperty as Cardinal does.
            if (customProperty.ValueType == typeof(int))
            {
                return new CustomIntProperty
                       {
                           Name = customProperty.Name,
                           Value = (int)customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.LineStyle))
            {
                return new CustomLineStyleProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.LineStyle)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Orientation))
            {
                return new CustomOrientationProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.Orientation)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.ScrollBarVisibility))
            {
                return new CustomScrollBarVisibilityProperty
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.ScrollBarVisibility)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            // For strings, the Kind decides the class, because the same string value may be text,
            // a media reference, a font name or a control reference.
            if (customProperty.ValueType == typeof(string))
            {
                // A Kind not listed here leaves the switch without returning. None of the later
                // type tests match string, so such a property reaches the final null.
                switch (customProperty.Kind)
                {
                    case CustomPropertyKind.Unspecified:
                        return new CustomUnspecifiedProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    // Of the string kinds, only Text also carries SystemText.
                    case CustomPropertyKind.Text:
                        return new CustomTextProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag,
                                   SystemText = customProperty.SystemText
                               };
                    case CustomPropertyKind.Audio:
                        return new CustomAudioProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Video:
                        return new CustomVideoProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Image:
                        return new CustomImageProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Document:
                        return new CustomDocumentProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    // Font properties carry the string value plus the property's FontDefinition,
                    // converted through the matching Convert overload.
                    case CustomPropertyKind.Font:
                        return new CustomFontProperty
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag,
                                   Font = Convert(customProperty.FontDefinition)
                               };
                    case CustomPropertyKind.Control:
                        return new CustomControlProperty
                        {
                               	Name = customProperty.Name,
                               	Value = (string)customProperty.Property.Value,
                               	Tag = customProperty.Tag,
                        };
                }
            }
            // The tests from here on are reached only for non-string value types, or for strings
            // whose Kind was not handled above.
            if (customProperty.ValueType == typeof(Layout.Types.Thickness))
            {
                return new CustomThicknessProperty
                               {
                                   Name = customProperty.Name,
                                   Value = Convert((Layout.Types.Thickness)customProperty.Property.Value),
                                   Tag = customProperty.Tag
                               };
            }
            if (customProperty.ValueType == typeof(Layout.Types.TickPlacement))
            {
                return new CustomTickPlacementProperty
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.TickPlacement)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Unit))
            {
                return new CustomUnitProperty
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.Unit)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.VerticalAlignment))
            {
                return new CustomVerticalAlignmentProperty
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.VerticalAlignment)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Visibility))
            {
                return new CustomVisibilityProperty
                               {
                                   Name = customProperty.Name,
                                   Value = Convert((Layout.Types.Visibility)customProperty.Property.Value),
                                   Tag = customProperty.Tag
                               };
            }

            // Reached for any value type not listed above and for unhandled string kinds. The
            // collection converters store this null as an array entry.
            return null;
        }
		
		 /// <summary>
		 /// Mirrors Convert case for case but builds the 201606 contract classes; the one addition
		 /// is FontName on the font kind. A value type added to only one of the two methods
		 /// converts to null in the other.
		 /// </summary>
		 public static CustomProperty201606 Convert201606(CustomPropertyDefinition customProperty)
        {
            if (customProperty.ValueType == typeof (bool))
            {
                return new CustomBooleanProperty201606
                       {
                           Name = customProperty.Name,
                           Value = (bool) customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }

            // As in Convert, brushes go through Convert2, so image brush pixel sizes are kept.
            if (customProperty.ValueType == typeof(Layout.Types.Brush))
            {
                return new CustomBrushProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert2((Layout.Types.Brush)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            // A Cardinal again becomes an int property holding the unwrapped Value.
            if (customProperty.ValueType == typeof(Layout.Types.Cardinal))
            {
                return new CustomIntProperty201606
                       {
                           Name = customProperty.Name,
                           Value = ((Layout.Types.Cardinal)customProperty.Property.Value).Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Color))
            {
                return new CustomColorProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.Color)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof (Layout.Types.CornerRadius))
            {
                return new CustomCornerRadiusProperty201606
                   {
                       Name = customProperty.Name,
                       Value = Convert((Layout.Types.CornerRadius)customProperty.Property.Value),
                       Tag = customProperty.Tag
                   };
            }
            if (customProperty.ValueType == typeof(double))
            {
                return new CustomDoubleProperty201606
                       {
                           Name = customProperty.Name,
                           Value = (double)customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.GridType))
            {
                return new CustomGridTypeProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.GridType)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.HorizontalAlignment))
            {
                return new CustomHorizontalAlignmentProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.HorizontalAlignment)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(int))
            {
                return new CustomIntProperty201606
                       {
                           Name = customProperty.Name,
                           Value = (int)customProperty.Property.Value,
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.LineStyle))
            {
                return new CustomLineStyleProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.LineStyle)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Orientation))
            {
                return new CustomOrientationProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.Orientation)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(Layout.Types.ScrollBarVisibility))
            {
                return new CustomScrollBarVisibilityProperty201606
                       {
                           Name = customProperty.Name,
                           Value = Convert((Layout.Types.ScrollBarVisibility)customProperty.Property.Value),
                           Tag = customProperty.Tag
                       };
            }
            if (customProperty.ValueType == typeof(string))
            {
                switch (customProperty.Kind)
                {
                    case CustomPropertyKind.Unspecified:
                        return new CustomUnspecifiedProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Text:
                        return new CustomTextProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag,
                                   SystemText = customProperty.SystemText
                               };
                    case CustomPropertyKind.Audio:
                        return new CustomAudioProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Video:
                        return new CustomVideoProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Image:
                        return new CustomImageProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    case CustomPropertyKind.Document:
                        return new CustomDocumentProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag
                               };
                    // Besides the converted font, this family adds FontName, taken from the
                    // definition's CombinedFontName.
                    case CustomPropertyKind.Font:
                        return new CustomFontProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = (string)customProperty.Property.Value,
                                   Tag = customProperty.Tag,
                                   Font = Convert(customProperty.FontDefinition),
								   FontName = customProperty.CombinedFontName
                               };
                    case CustomPropertyKind.Control:
                        return new CustomControlProperty201606
                        {
                               	Name = customProperty.Name,
                               	Value = (string)customProperty.Property.Value,
                               	Tag = customProperty.Tag,
                        };
                }
            }
            if (customProperty.ValueType == typeof(Layout.Types.Thickness))
            {
                return new CustomThicknessProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = Convert((Layout.Types.Thickness)customProperty.Property.Value),
                                   Tag = customProperty.Tag
                               };
            }
            if (customProperty.ValueType == typeof(Layout.Types.TickPlacement))
            {
                return new CustomTickPlacementProperty201606
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.TickPlacement)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Unit))
            {
                return new CustomUnitProperty201606
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.Unit)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.VerticalAlignment))
            {
                return new CustomVerticalAlignmentProperty201606
                {
                    Name = customProperty.Name,
                    Value = Convert((Layout.Types.VerticalAlignment)customProperty.Property.Value),
                    Tag = customProperty.Tag
                };
            }
            if (customProperty.ValueType == typeof(Layout.Types.Visibility))
            {
                return new CustomVisibilityProperty201606
                               {
                                   Name = customProperty.Name,
                                   Value = Convert((Layout.Types.Visibility)customProperty.Property.Value),
                                   Tag = customProperty.Tag
                               };
            }

            return null;
        }
		
        /// <summary>
        /// Converts each definition in collection order and returns an array of the same length. A
        /// definition the converter cannot map leaves a null at its position instead of being
        /// skipped, and an empty collection gives an empty array.
        /// </summary>
        public static CustomProperty2[] Convert2(CustomPropertyDefinitionCollection customProperties)
        {
            var customPropertyList = new List<CustomProperty2>();
            foreach (var customProperty in customProperties)
            {
                // Convert may return null, and that null is added as is.
                customPropertyList.Add(Convert(customProperty));
            }
            return customPropertyList.ToArray();
        }
		
		/// <summary>
		/// Same as Convert2 but for the 201606 family, with the same null entries for unmapped
		/// definitions.
		/// </summary>
		public static CustomProperty201606[] Convert201606(CustomPropertyDefinitionCollection customProperties)
        {
            var customPropertyList = new List<CustomProperty201606>();
            foreach (var customProperty in customProperties)
            {
                customPropertyList.Add(Convert201606(customProperty));
            }
            return customPropertyList.ToArray();
        }
        
        /// <summary>
        /// Reverse conversions start here, turning contract values back into layout types.
        /// Visibility maps by name and throws for names with no layout counterpart.
        /// </summary>
        public static Layout.Types.Visibility Convert(Runtime.DataContract.Layout.Types.Visibility value)
        {
            return (Layout.Types.Visibility)Enum.Parse(typeof(Layout.Types.Visibility), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.Visibility), value));
        }

        /// <summary>
        /// Mirrors the forward Stretch table; unmatched values fall back to Uniform.
        /// </summary>
        public static Layout.Types.Stretch Convert(Runtime.DataContract.Layout.Types.Stretch value)
        {
            switch (value)
            {
                case Runtime.DataContract.Layout.Types.Stretch.Uniform:
                    return Layout.Types.Stretch.Uniform;
                case Runtime.DataContract.Layout.Types.Stretch.UniformToFill:
                    return Layout.Types.Stretch.UniformToFill;
                case Runtime.DataContract.Layout.Types.Stretch.Fill:
                    return Layout.Types.Stretch.Fill;
                case Runtime.DataContract.Layout.Types.Stretch.None:
                    return Layout.Types.Stretch.None;
            }
            return Layout.Types.Stretch.Uniform;
        }

        /// <summary>
        /// Accepts any IColor implementation and copies its four channels into a new layout color.
        /// </summary>
        public static Layout.Types.Color Convert(IColor color)
        {
            return new Layout.Types.Color()
                   {
                       R = color.R,
                       G = color.G,
                       B = color.B,
                       A = color.A
                   };
        }

        /// <summary>
        /// Copies the four corners one to one into a new layout corner radius.
        /// </summary>
        public static Layout.Types.CornerRadius Convert(Runtime.DataContract.Layout.Types.CornerRadius value)
        {
            return new Layout.Types.CornerRadius
                   {
                       TopLeft = value.TopLeft,
                       TopRight = value.TopRight,
                       BottomLeft = value.BottomLeft,
                       BottomRight = value.BottomRight
                   };
        }

        /// <summary>
        /// Copies the four sides one to one into a new layout thickness.
        /// </summary>
        public static Layout.Types.Thickness Convert(Runtime.DataContract.Layout.Types.Thickness value)
        {
            return new Layout.Types.Thickness
                   {
                       Bottom = value.Bottom,
                       Left = value.Left,
                       Right = value.Right,
                       Top = value.Top
                   };
        }

        /// <summary>
        /// Reverses the forward Unit conversion: the value is copied and the unit type mapped by
        /// name, throwing for a name with no layout member.
        /// </summary>
        public static Layout.Types.Unit Convert(Runtime.DataContract.Layout.Types.Unit unit)
        {
            return new Layout.Types.Unit()
            {
                UnitType = (Layout.Types.UnitType)Enum.Parse(typeof(Layout.Types.UnitType), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.UnitType), unit.UnitType)),
                Value = unit.Value
            };
        }

        /// <summary>
        /// Unlike the forward point conversion, a null contract point does not give null. It yields
        /// a point from the parameterless constructor, so a converted gradient brush always has
        /// both points set.
        /// </summary>
        public static Layout.Types.Point Convert(Runtime.DataContract.Layout.Types.Point point)
        {
            if (point == null)
            {
                return new Layout.Types.Point();                
            }
            return new Layout.Types.Point
                       {
                           X = point.X,
                           Y = point.Y
                       };
        }

        /// <summary>
        /// Null stays null; otherwise the color goes through the IColor overload and the offset is
        /// copied.
        /// </summary>
        public static Layout.Types.GradientStop Convert(Runtime.DataContract.Layout.Types.GradientStop stop)
        {
            if (stop == null)
            {
                return null;
            }
            return new Layout.Types.GradientStop
            {
                Color = Convert(stop.Color),
                Offset = stop.Offset
            };
        }

        /// <summary>
        /// A null sequence gives null. Each stop, null ones included, keeps its position, and an
        /// empty sequence gives an empty list.
        /// </summary>
        public static List<Layout.Types.GradientStop> Convert(IEnumerable<Runtime.DataContract.Layout.Types.GradientStop> stops)
        {
            if (stops == null)
            {
                return null;
            }
            var gradientStops = new List<Layout.Types.GradientStop>();
            foreach (var runtimeStop in stops)
            {
                gradientStops.Add(Convert(runtimeStop));
            }
            return gradientStops;
        }

        /// <summary>
        /// Converts a contract brush back to a layout brush by switching on BrushType and casting
        /// to the interface that kind implies; null and unlisted kinds return null. Because it
        /// works through interfaces, any class that implements the matching interface is accepted.
        /// </summary>
        public static Layout.Types.Brush Convert(IBrush brush)
        {
            if (brush != null)
            {
                switch (brush.BrushType)
                {
                    case Runtime.DataContract.Layout.Types.BrushType.SolidColorBrush:
                        var color = ((Runtime.DataContract.Layout.Types.ISolidColorBrush)brush).SolidColor;
                        return new Layout.Types.SolidColorBrush
                        {
                            SolidColor = Convert(color)
                        };

                    case Runtime.DataContract.Layout.Types.BrushType.ImageBrush:
                        var imageBrush = (Runtime.DataContract.Layout.Types.IImageBrush)brush;
                        // The pixel size is filled in afterwards, because only some image brush
                        // implementations expose it.
                        var layoutImageBrush = new ImageBrush
                        {
                            Key = imageBrush.Id,
                            Opacity = imageBrush.Opacity,
                            Stretch = Convert(imageBrush.Stretch)
                        };

                        // Pixel dimensions are copied only when the brush also implements
                        // IHasPixelDimensions. Otherwise PixelHeight and PixelWidth keep whatever
                        // the new layout ImageBrush starts with.
                        var imageBrushWithSize = brush as Runtime.DataContract.Layout.Types.IHasPixelDimensions;
                        if (imageBrushWithSize!= null)
                        {
                            layoutImageBrush.PixelHeight = imageBrushWithSize.PixelHeight;
                            layoutImageBrush.PixelWidth = imageBrushWithSize.PixelWidth;
                        }

                        return layoutImageBrush;

                    // Start and end points go through the null-tolerant point overload, and the
                    // stops through the list overload, which returns null for a null list.
                    case Runtime.DataContract.Layout.Types.BrushType.LinearGradientBrush:
                        var runTimelinearGradientBrush = (Runtime.DataContract.Layout.Types.ILinearGradientBrush)brush;
                        return new Layout.Types.LinearGradientBrush
                        {
                            StartPoint = Convert(runTimelinearGradientBrush.StartPoint),
                            EndPoint = Convert(runTimelinearGradientBrush.EndPoint),
                            GradientStops = Convert(runTimelinearGradientBrush.GradientStops)
                        };
                }
            }
            return null;
        }

        /// <summary>
        /// Name-based reverse mapping; it throws when a name has no layout member.
        /// </summary>
        public static Layout.Types.VerticalAlignment Convert(Runtime.DataContract.Layout.Types.VerticalAlignment value)
        {
            return (Layout.Types.VerticalAlignment)Enum.Parse(typeof(Layout.Types.VerticalAlignment), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.VerticalAlignment), value));
        }

        /// <summary>
        /// The reverse horizontal alignment maps by name, unlike the forward switch. An undefined
        /// value therefore throws here, whereas the forward direction folds it into Left.
        /// </summary>
        public static Layout.Types.HorizontalAlignment Convert(Runtime.DataContract.Layout.Types.HorizontalAlignment value)
        {
            return (Layout.Types.HorizontalAlignment)Enum.Parse(typeof(Layout.Types.HorizontalAlignment), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.HorizontalAlignment), value));
        }

        /// <summary>
        /// Name-based reverse mapping; it throws for a line style name missing on the layout side.
        /// </summary>
        public static Layout.Types.LineStyle Convert(Runtime.DataContract.Layout.Types.LineStyle value)
        {
            return (Layout.Types.LineStyle)Enum.Parse(typeof(Layout.Types.LineStyle), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.LineStyle), value));
        }

        /// <summary>
        /// Name-based reverse mapping for scroll bars, parsing into the layout enum.
        /// </summary>
        public static Layout.Types.ScrollBars Convert(Runtime.DataContract.Layout.Types.ScrollBars value)
        {
            return (Layout.Types.ScrollBars)Enum.Parse(typeof(Layout.Types.ScrollBars), Enum.GetName(typeof(Runtime.DataContract.Layout.Types.ScrollBars), value));
        }

        /// <summary>
        /// Rebuilds a layout font from a FontInfo by calling SetTypedExplicit on each of the six
        /// fields, converting the color first; null in gives null out.
        /// </summary>
        public static Layout.Types.StyleableFontDefinition Convert(FontInfo font)
        {
            if (font != null)
            {
                // The six fields are set one at a time after construction, so every property
                // object of the new definition must already exist when the constructor returns.
                var result = new StyleableFontDefinition(false);
                result.Bold.SetTypedExplicit(font.Bold);
                result.Color.SetTypedExplicit(Convert(font.Color));
                result.Family.SetTypedExplicit(font.Family);
                result.Italic.SetTypedExplicit(font.Italic);
                result.Size.SetTypedExplicit(font.Size);
                result.Underline.SetTypedExplicit(font.Underline);
                return result;
            }

            // A null FontInfo yields a null font definition rather than an empty one.
            return null;
        }
    }
}
