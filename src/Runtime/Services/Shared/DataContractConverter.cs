/*
 * Converts layout values between the native Blaise layout model and the data-contract layout
 * types, and converts medium types in both directions. Most methods build a new contract object
 * field by field, and composite values call the smaller converters. A font definition runs each of
 * its properties through a typed property converter, and those converters share ConvertProperty
 * for the current and explicit flags. Brushes are dispatched on their runtime subclass to the
 * matching brush converter, which relies on ConvertColor, ConvertPoint and ConvertGradientStop.
 * The class has no fields, so calls share no state and can happen in any order.
 */
using PritaNor.Blaise.Layout.Shared;
using layout = PritaNor.Blaise.Layout.Shared;
using layouttypes = PritaNor.Blaise.Layout.Types;
using datacontract = PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using datacontractlayout = PritaNor.Blaise.Runtime.DataContract.Layout;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Layout.RenderInformation;

namespace PritaNor.Blaise.Runtime.Services.Shared
{
    /// <summary>
    /// Utility class for converting DataContract instances to native instances and vice-versa. 
    /// </summary>
    public static class DataContractConverter
    {
        /// <summary>
        /// Maps a resource-contract medium type to the layout medium type with the same name. Every
        /// value listed here has a layout counterpart, and any other value reaches the default
        /// branch and throws a plain System.Exception.
        /// </summary>
        public static layout.MediumType ConvertMediumType(PritaNor.Blaise.Runtime.DataContract.Resource.MediumType mediumType)
        {
            switch (mediumType)
            {
                case DataContract.Resource.MediumType.Default:
                    return layout.MediumType.Default;
                case DataContract.Resource.MediumType.Text:
                    return layout.MediumType.Text;
                case DataContract.Resource.MediumType.Speech:
                    return layout.MediumType.Speech;
                case DataContract.Resource.MediumType.Braille:
                    return layout.MediumType.Braille;
                // the kinds of media the clients ask for (DataEntry.Shared.Controller, ClientLogic), as the resource database keeps them
                case DataContract.Resource.MediumType.Image:
                    return layout.MediumType.Image;
                case DataContract.Resource.MediumType.Audio:
                    return layout.MediumType.Audio;
                case DataContract.Resource.MediumType.Video:
                    return layout.MediumType.Video;
                default:
                    throw new System.Exception("Invalid medium type");
            }
        }

        /// <summary>
        /// The reverse mapping covers only Default, Text, Speech and Braille. Image, Audio and
        /// Video are accepted by the forward mapping but reach the default branch here and throw,
        /// so only those four values survive a round trip.
        /// </summary>
        public static DataContract.Resource.MediumType ConvertMediumType(layout.MediumType mediumType)
        {
            switch (mediumType)
            {
                case layout.MediumType.Default:
                    return DataContract.Resource.MediumType.Default;
                case layout.MediumType.Text:
                    return DataContract.Resource.MediumType.Text;
                case layout.MediumType.Speech:
                    return DataContract.Resource.MediumType.Speech;
                case layout.MediumType.Braille:
                    return DataContract.Resource.MediumType.Braille;
                default:
                    throw new System.Exception("Invalid medium type");
            }
        }

        /// <summary>
        /// Builds a contract font definition from six styleable properties. Each property is
        /// wrapped by its typed converter, so the current and explicit flags travel with every
        /// value rather than only the raw family, size, styles and color.
        /// </summary>
        public static datacontract.CurrentableFontDefinition ConvertFontDefinition(layouttypes.StyleableFontDefinition source)
        {
            return new datacontract.CurrentableFontDefinition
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
        /// The typed property converters for string, int, bool and color share one pattern.
        /// ConvertProperty first copies the use-current and use-explicit flags, and then the typed
        /// value is assigned from TypedValue.
        /// </summary>
        public static datacontract.CurrentableString ConvertStringProperty(layouttypes.Property<string> source)
        {
            var target = new datacontract.CurrentableString();
            ConvertProperty(source, target);
            target.Value = source.TypedValue;

            return target;
        }

        public static datacontract.CurrentableInt ConvertIntProperty(layouttypes.Property<int> source)
        {
            var target = new datacontract.CurrentableInt();
            ConvertProperty(source, target);
            target.Value = source.TypedValue;

            return target;
        }

        public static datacontract.CurrentableBool ConvertBoolProperty(layouttypes.Property<bool> source)
        {
            var target = new datacontract.CurrentableBool();
            ConvertProperty(source, target);
            target.Value = source.TypedValue;

            return target;
        }

        /// <summary>
        /// Unlike the string, int and bool variants, the value here is a layout Color and cannot be
        /// assigned directly, so it goes through ConvertColor after the flags are copied.
        /// </summary>
        public static datacontract.CurrentableColor ConvertColorProperty(layouttypes.Property<layouttypes.Color> source)
        {
            var target = new datacontract.CurrentableColor();
            ConvertProperty(source, target);
            target.Value = ConvertColor(source.TypedValue);

            return target;
        }

        /// <summary>
        /// Copies the four channels one to one with no scaling or reordering. For example, A=255,
        /// R=10, G=20, B=30 arrives as the same four numbers.
        /// </summary>
        public static datacontract.Color ConvertColor(layouttypes.Color color)
        {
            return new datacontract.Color
            {
                A = color.A,
                B = color.B,
                G = color.G,
                R = color.R,
            };
        }

        /// <summary>
        /// Enum.GetName gives the member name of source, and Enum.Parse turns that name back into
        /// the layout enum. The boxed result is then cast to the contract enum, which keeps the
        /// underlying number, so the two enums must keep matching numeric values. A value with no
        /// named member makes GetName return null and Parse throw ArgumentNullException. The same
        /// pattern and rule apply to every other name-based enum converter in this class.
        /// </summary>
        public static datacontract.HorizontalAlignment ConvertHorizontalAlignment(layouttypes.HorizontalAlignment source)
        {
            return (datacontract.HorizontalAlignment)System.Enum.Parse(typeof(layouttypes.HorizontalAlignment), System.Enum.GetName((typeof(layouttypes.HorizontalAlignment)), source));
        }

        public static datacontract.VerticalAlignment ConvertVerticalAlignment(layouttypes.VerticalAlignment source)
        {
            return (datacontract.VerticalAlignment)System.Enum.Parse(typeof(layouttypes.VerticalAlignment), System.Enum.GetName((typeof(layouttypes.VerticalAlignment)), source));
        }

        public static datacontract.Visibility ConvertVisibility(layouttypes.Visibility source)
        {
            return (datacontract.Visibility)System.Enum.Parse(typeof(layouttypes.Visibility), System.Enum.GetName((typeof(layouttypes.Visibility)), source));
        }

        /// <summary>
        /// Copies the four edge widths unchanged and in the same roles, so Left stays Left and
        /// Bottom stays Bottom.
        /// </summary>
        public static datacontract.Thickness ConvertThickness(layouttypes.Thickness source)
        {
            return new datacontract.Thickness
            {
                Left = source.Left,
                Top = source.Top,
                Right = source.Right,
                Bottom = source.Bottom
            };
        }

        /// <summary>
        /// Dispatches on the runtime subclass in the order solid color, image, linear gradient. A
        /// null source, or any other Brush subclass, matches none of the checks and leaves target
        /// null, so the caller gets null rather than an exception.
        /// </summary>
        public static datacontract.Brush ConvertBrush(layouttypes.Brush source)
        {
            datacontract.Brush target = null;
            if (source is layouttypes.SolidColorBrush)
            {
                target = ConvertSolidColorBrush(source as layouttypes.SolidColorBrush);
            }
            else if (source is layouttypes.ImageBrush)
            {
                target = ConvertImageBrush(source as layouttypes.ImageBrush);
            }
            else if (source is layouttypes.LinearGradientBrush)
            {
                target = ConvertLinearGradientBrush(source as layouttypes.LinearGradientBrush);
            }
            return target;
        }

        /// <summary>
        /// Uses the same dispatch and null result as ConvertBrush but produces the "2" contract
        /// family. In that family only the image variant carries extra data, its pixel dimensions.
        /// </summary>
        public static datacontract.Brush2 ConvertBrush2(layouttypes.Brush source)
        {
            datacontract.Brush2 target = null;
            if (source is layouttypes.SolidColorBrush)
            {
                target = ConvertSolidColorBrush2(source as layouttypes.SolidColorBrush);
            }
            else if (source is layouttypes.ImageBrush)
            {
                target = ConvertImageBrush2(source as layouttypes.ImageBrush);
            }
            else if (source is layouttypes.LinearGradientBrush)
            {
                target = ConvertLinearGradientBrush2(source as layouttypes.LinearGradientBrush);
            }
            return target;
        }

        public static datacontract.SolidColorBrush ConvertSolidColorBrush(layouttypes.SolidColorBrush source)
        {
            return new datacontract.SolidColorBrush
            {
                SolidColor = ConvertColor(source.SolidColor),
            };
        }

        /// <summary>
        /// Produces the same content as ConvertSolidColorBrush; only the contract type differs.
        /// </summary>
        public static datacontract.SolidColorBrush2 ConvertSolidColorBrush2(layouttypes.SolidColorBrush source)
        {
            return new datacontract.SolidColorBrush2
            {
                SolidColor = ConvertColor(source.SolidColor),
            };
        }

        /// <summary>
        /// Carries only the key, as Id, and drops the pixel size. That is the only difference from
        /// ConvertImageBrush2.
        /// </summary>
        public static datacontract.ImageBrush ConvertImageBrush(layouttypes.ImageBrush source)
        {
            return new datacontract.ImageBrush
            {
                Id = source.Key
            };
        }

        public static datacontract.ImageBrush2 ConvertImageBrush2(layouttypes.ImageBrush source)
        {
            return new datacontract.ImageBrush2
            {
                Id = source.Key,
                PixelHeight = source.PixelHeight,
                PixelWidth = source.PixelWidth,
            };
        }

        /// <summary>
        /// Builds a fresh list and converts every stop in source order, so the gradient keeps its
        /// stop sequence. An empty source list yields an empty list that is not null.
        /// </summary>
        public static datacontract.LinearGradientBrush ConvertLinearGradientBrush(layouttypes.LinearGradientBrush source)
        {
            var target = new datacontract.LinearGradientBrush();
            target.StartPoint = ConvertPoint(source.StartPoint);
            target.EndPoint = ConvertPoint(source.EndPoint);
            target.GradientStops = new System.Collections.Generic.List<datacontract.GradientStop>();
            foreach (var gradientStop in source.GradientStops)
            {
                target.GradientStops.Add(ConvertGradientStop(gradientStop));
            }

            return target;
        }

        /// <summary>
        /// Does the same as ConvertLinearGradientBrush but for the "2" contract type. Both versions
        /// share ConvertPoint and ConvertGradientStop, so a change there affects both.
        /// </summary>
        public static datacontract.LinearGradientBrush2 ConvertLinearGradientBrush2(layouttypes.LinearGradientBrush source)
        {
            var target = new datacontract.LinearGradientBrush2();
            target.StartPoint = ConvertPoint(source.StartPoint);
            target.EndPoint = ConvertPoint(source.EndPoint);
            target.GradientStops = new System.Collections.Generic.List<datacontract.GradientStop>();
            foreach (var gradientStop in source.GradientStops)
            {
                target.GradientStops.Add(ConvertGradientStop(gradientStop));
            }

            return target;
        }

        public static datacontract.Point ConvertPoint(layouttypes.Point source)
        {
            return new datacontract.Point
            {
                X = source.X,
                Y = source.Y
            };
        }

        /// <summary>
        /// The offset passes through unchanged, and the stop color goes through ConvertColor.
        /// </summary>
        public static datacontract.GradientStop ConvertGradientStop(layouttypes.GradientStop source)
        {
            return new datacontract.GradientStop
            {
                Offset = source.Offset,
                Color = ConvertColor(source.Color)
            };
        }

        /// <summary>
        /// Copies the numeric value as is. Only the unit type needs the name-based enum mapping.
        /// </summary>
        public static datacontract.Unit ConvertUnit(layouttypes.Unit source)
        {
            return new datacontract.Unit
            {
                UnitType = ConvertUnitType(source.UnitType),
                Value = source.Value,
            };
        }

        public static datacontract.UnitType ConvertUnitType(layouttypes.UnitType source)
        {
            return (datacontract.UnitType)System.Enum.Parse(typeof(layouttypes.UnitType), System.Enum.GetName((typeof(layouttypes.UnitType)), source));
        }

        public static datacontract.ScrollBars ConvertScrollBars(layouttypes.ScrollBars source)
        {
            return (datacontract.ScrollBars)System.Enum.Parse(typeof(layouttypes.ScrollBars), System.Enum.GetName((typeof(layouttypes.ScrollBars)), source));
        }

        public static datacontract.LineStyle ConvertLineStyle(layouttypes.LineStyle source)
        {
            return (datacontract.LineStyle)System.Enum.Parse(typeof(layouttypes.LineStyle), System.Enum.GetName((typeof(layouttypes.LineStyle)), source));
        }

        /// <summary>
        /// Copies only the two flags that say whether the current value or an explicit value
        /// applies. It leaves Value alone, which is why each typed converter assigns the value
        /// itself afterward.
        /// </summary>
        private static void ConvertProperty(layouttypes.Property source, datacontract.CurrentableProperty target)
        {
            target.UseCurrent = source.UseCurrent;
            target.UseExplicit = source.UseExplicit;
        }

        /// <summary>
        /// Applies the same name-based mapping and matching-value rule to render-information data
        /// kinds.
        /// </summary>
        public static datacontractlayout.RenderInformation.DataKind ConvertDataKind(PritaNor.Blaise.Layout.RenderInformation.DataKind source)
        {
            return (datacontractlayout.RenderInformation.DataKind)System.Enum.Parse(typeof(PritaNor.Blaise.Layout.RenderInformation.DataKind), System.Enum.GetName((typeof(PritaNor.Blaise.Layout.RenderInformation.DataKind)), source));
        }
    }
}
