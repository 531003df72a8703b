/*
 * Converts styling property values between the layout model, reached through the Types alias, and
 * the versioned property value contracts, reached through the Data alias. The Convert methods turn
 * a layout value into a contract value for one schema version each. The 2016-06 pair dispatches on
 * the runtime type of the held object. The 2016-03, 2015-11, 2015-04 and 2014 versions dispatch on
 * the property's declared ValueType. GetValueType and SetProperty work in the other direction,
 * mapping a contract value back to a layout type or writing it into an existing layout property,
 * and the class keeps no state between calls.
 */
using System;
using Types = PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataConversion
{
    using Data = PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;

    /// <summary>
    /// Methods for converting between layout property values and property value contract values.
    /// </summary>
    public static class PropertyValueConvert
    {
        #region 2016-06 Styling

        /// <summary>
        /// Converts an object to the corresponding 2016-06 stylable constant property value.
        /// </summary>
        /// <param name="value">The .NET object to convert (corresponding 2016-06 horizontal alignment, brush, etc.).</param>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2016-06 schema.</exception>
        /// <returns>The stylable constant property value.</returns>
        public static Data.StylableConstantPropertyValue201606 ConvertStyleValue201606(object value) {
            // A null input yields a null result rather than an exception, so a caller can pass an
            // unset value straight through.
            if (value == null) {
                return null;
            }
            else if (value is Types.Brush) {
                // Each branch tests the runtime type with is, then casts and lets a TypesConvert
                // overload build the payload. The first matching check wins, so any new type has
                // to be placed with that order in mind. Brushes go through Convert2 rather than
                // Convert.
                return new Data.BrushPropertyValue201606 {
                    Value = TypesConvert.Convert2((Types.Brush)value)
                };
            }
            else if (value is Types.Color) {
                return new Data.ColorPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.Color)value)
                };
            }
            else if (value is Types.HorizontalAlignment) {
                // Each cast selects the TypesConvert.Convert overload for that layout type, and
                // its return value becomes the wrapper's Value.
                return new Data.HorizontalAlignmentPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.HorizontalAlignment)value)
                };
            }
            else if (value is Types.LineStyle) {
                return new Data.LineStylePropertyValue201606 {
                    Value = TypesConvert.Convert((Types.LineStyle)value)
                };
            }
            else if (value is Types.ScrollBars) {
                return new Data.ScrollBarsPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.ScrollBars)value)
                };
            }
            else if (value is Types.Thickness) {
                // The thickness is converted before the wrapper is built and then stored in Value,
                // which gives the same result as converting inside the initializer.
                var temp = TypesConvert.Convert((Types.Thickness)value);
                return new Data.ThicknessPropertyValue201606 {
                    Value = temp
                };
            }
            else if (value is Types.Unit) {
                return new Data.UnitPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.Unit)value)
                };
            }
            else if (value is Types.VerticalAlignment) {
                return new Data.VerticalAlignmentPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.VerticalAlignment)value)
                };
            }
            else if (value is Types.Visibility) {
                return new Data.VisibilityPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.Visibility)value)
                };
            }
            else if (value is Types.CornerRadius) {
                // Among the schema converters in this class, CornerRadius is handled only here;
                // the older converters have no branch for it and throw.
                return new Data.CornerRadiusPropertyValue201606 {
                    Value = TypesConvert.Convert((Types.CornerRadius)value)
                };
            }
            else if (value is bool) {
                // Plain bool, double and int values need no TypesConvert step and are copied into
                // their contract wrappers as they are.
                return new Data.BooleanPropertyValue201606 { Value = (bool)value };
            }
            else if (value is double) {
                return new Data.DoublePropertyValue201606 { Value = (double)value };
            }
            else if (value is int) {
                return new Data.IntegerPropertyValue201606 { Value = (int)value };
            }
            else if (value is Types.Cardinal) {
                // Cardinal has no contract type of its own, so its Value is stored as an
                // IntegerPropertyValue201606. A Cardinal of 3 and an int of 3 therefore produce
                // contract values of the same type, both holding 3.
                return new Data.IntegerPropertyValue201606 { Value = ((Types.Cardinal)value).Value };
            }
            else if (value is Types.ScrollBarVisibility) {
                // ScrollBarVisibility and GridType are also handled only by this 2016-06
                // converter.
                return new Data.ScrollBarVisibilityPropertyValue201606 { Value = TypesConvert.Convert((Types.ScrollBarVisibility)value) };
            }
            else if (value is Types.GridType) {
                return new Data.GridTypePropertyValue201606 { Value = TypesConvert.Convert((Types.GridType)value) };
            }
            else {
                // This line is reached only for a non-null object of an unlisted type, so ToString
                // runs on a real instance. For example, a string value "abc" gives the message
                // "Unexpected value abc".
                throw new ArgumentException("Unexpected value " + value.ToString());
            }
        }

        /// <summary>
        /// Converts a layout property to the corresponding constant 2016-06 property value.
        /// If value is a font then its font name is determined.
        /// </summary>
        /// <param name="value">The layout property to convert.</param>
        /// <returns>The constant 2016-06 property value version of the layout property.</returns>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2016-06 schema.</exception>
        public static Data.ConstantPropertyValue201606 ConvertConstantPropertyValue201606(Types.Property value) {
            // A null property maps to null, matching ConvertStyleValue201606.
            if (value == null) {
                return null;
            }
            var type = value.ValueType;
            // Font properties are handled before the generic path because their payload comes from
            // FontNameProperty members rather than from value.Value.
            if (value is Types.FontNameProperty) {
                var property = value as Types.FontNameProperty;
                // When a font has a name, the name is carried by FontName, and CombinedFontName is
                // copied as it is.
                var result = new Data.FontPropertyValue201606 {
                    FontName = property.CombinedFontName,
                };
                // Value is filled only when CombinedFontName is null or empty; in that case the
                // FontDefinition is converted instead. With a non-empty name, Value is left as the
                // contract type initializes it.
                if (string.IsNullOrEmpty(result.FontName)) {
                    result.Value = TypesConvert.Convert(property.FontDefinition);
                }
                // The font result is returned directly and never passes through
                // ConvertStyleValue201606.
                return result;
            }
            else {
                // Every other property is converted by the runtime type of its held value, not by
                // ValueType. A property whose Value is null therefore yields null, and an
                // unsupported held type throws ArgumentException from ConvertStyleValue201606.
                return ConvertStyleValue201606(value.Value);
            }
        }
        #endregion

        #region 2016-03 styling

        /// <summary>
        /// Converts a layout property to the corresponding constant 2016-03 property value.
        /// </summary>
        /// <param name="value">The layout property to convert.</param>
        /// <returns>The constant 2016-03 property value version of the layout property.</returns>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2016-03 schema.</exception>
        public static Data.ConstantPropertyValue201603 ConvertConstantPropertyValue201603(Types.Property value) {
            // A null property maps to null.
            if (value == null) {
                return null;
            }
            var type = value.ValueType;
            // Dispatch compares the declared ValueType by exact equality, so a ValueType that is a
            // subclass of a listed type matches none of these branches. The held value is then
            // cast to the matched type before TypesConvert builds the 2016-03 payload.
            if (type == typeof(Types.Brush)) {
                // The cast relies on value.Value holding a Brush whenever ValueType says Brush.
                var brush = (Types.Brush)value.Value;
                return new Data.BrushPropertyValue201603 {
                    Value = TypesConvert.Convert2(brush)
                };
            }
            else if (type == typeof(Types.Color)) {
                var color = (Types.Color)value.Value;
                return new Data.ColorPropertyValue201603 {
                    Value = TypesConvert.Convert(color)
                };
            }
            else if (type == typeof(Types.HorizontalAlignment)) {
                var horizontalAlignment = (Types.HorizontalAlignment)value.Value;
                return new Data.HorizontalAlignmentPropertyValue201603 {
                    Value = TypesConvert.Convert(horizontalAlignment)
                };
            }
            else if (type == typeof(Types.LineStyle)) {
                var lineStyle = (Types.LineStyle)value.Value;
                return new Data.LineStylePropertyValue201603 {
                    Value = TypesConvert.Convert(lineStyle)
                };
            }
            else if (type == typeof(Types.ScrollBars)) {
                var scrollBars = (Types.ScrollBars)value.Value;
                return new Data.ScrollBarsPropertyValue201603 {
                    Value = TypesConvert.Convert(scrollBars)
                };
            }
            else if (type == typeof(Types.Thickness)) {
                // As in the 2016-06 path, the thickness is converted first and then wrapped.
                var thickness = TypesConvert.Convert((Types.Thickness)value.Value);
                return new Data.ThicknessPropertyValue201603 {
                    Value = thickness
                };
            }
            else if (type == typeof(Types.Unit)) {
                var unit = (Types.Unit)value.Value;
                return new Data.UnitPropertyValue201603 {
                    Value = TypesConvert.Convert(unit)
                };
            }
            else if (type == typeof(Types.VerticalAlignment)) {
                var verticalAlignment = (Types.VerticalAlignment)value.Value;
                return new Data.VerticalAlignmentPropertyValue201603 {
                    Value = TypesConvert.Convert(verticalAlignment)
                };
            }
            else if (type == typeof(Types.Visibility)) {
                var visibility = (Types.Visibility)value.Value;
                return new Data.VisibilityPropertyValue201603 {
                    Value = TypesConvert.Convert(visibility)
                };
            }
            else if (value is Types.FontNameProperty) {
                // This branch is reached only when ValueType matched none of the checks above. The
                // 2016-03 font payload is built from FontDefinition alone, with no font name,
                // unlike the 2016-06 conversion.
                var fontName = value as Types.FontNameProperty;
                return new Data.FontPropertyValue201603 {
                    Value = TypesConvert.Convert(fontName.FontDefinition)
                };
            }
            else {
                // The message reports the declared ValueType. For example, a bool property gives
                // "Unexpected property of type System.Boolean", because this schema has no bool
                // branch.
                throw new ArgumentException("Unexpected property of type " + type.ToString());
            }
        }
        #endregion

        #region 2015-11 styling

        /// <summary>
        /// Converts a layout property to the corresponding constant 2015-11 property value.
        /// </summary>
        /// <param name="value">The layout property to convert.</param>
        /// <returns>The constant 2015-11 property value version of the layout property.</returns>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2015-11 schema.</exception>
        public static Data.ConstantPropertyValue201511 ConvertConstantPropertyValue201511(Types.Property value) {
            // This method has the same structure as the 2016-03 converter but produces the 2015-11
            // contract types. A null property maps to null, dispatch uses exact ValueType
            // equality, and the held value is cast before conversion.
            if (value == null) {
                return null;
            }
            var type = value.ValueType;
            if (type == typeof(Types.Brush)) {
                var brush = (Types.Brush)value.Value;
                return new Data.BrushPropertyValue201511 {
                    Value = TypesConvert.Convert2(brush)
                };
            }
            else if (type == typeof(Types.Color)) {
                var color = (Types.Color)value.Value;
                return new Data.ColorPropertyValue201511 {
                    Value = TypesConvert.Convert(color)
                };
            }
            else if (type == typeof(Types.HorizontalAlignment)) {
                var horizontalAlignment = (Types.HorizontalAlignment)value.Value;
                return new Data.HorizontalAlignmentPropertyValue201511 {
                    Value = TypesConvert.Convert(horizontalAlignment)
                };
            }
            else if (type == typeof(Types.LineStyle)) {
                var lineStyle = (Types.LineStyle)value.Value;
                return new Data.LineStylePropertyValue201511 {
                    Value = TypesConvert.Convert(lineStyle)
                };
            }
            else if (type == typeof(Types.ScrollBars)) {
                var scrollBars = (Types.ScrollBars)value.Value;
                return new Data.ScrollBarsPropertyValue201511 {
                    Value = TypesConvert.Convert(scrollBars)
                };
            }
            else if (type == typeof(Types.Thickness)) {
                // The thickness is converted before wrapping, as in every schema converter here.
                var thickness = TypesConvert.Convert((Types.Thickness)value.Value);
                return new Data.ThicknessPropertyValue201511 {
                    Value = thickness
                };
            }
            else if (type == typeof(Types.Unit)) {
                var unit = (Types.Unit)value.Value;
                return new Data.UnitPropertyValue201511 {
                    Value = TypesConvert.Convert(unit)
                };
            }
            else if (type == typeof(Types.VerticalAlignment)) {
                var verticalAlignment = (Types.VerticalAlignment)value.Value;
                return new Data.VerticalAlignmentPropertyValue201511 {
                    Value = TypesConvert.Convert(verticalAlignment)
                };
            }
            else if (type == typeof(Types.Visibility)) {
                var visibility = (Types.Visibility)value.Value;
                return new Data.VisibilityPropertyValue201511 {
                    Value = TypesConvert.Convert(visibility)
                };
            }
            else if (value is Types.FontNameProperty) {
                // Font properties fall through the ValueType checks and are converted from
                // FontDefinition only, without a name.
                var fontName = value as Types.FontNameProperty;
                return new Data.FontPropertyValue201511 {
                    Value = TypesConvert.Convert(fontName.FontDefinition)
                };
            }
            else {
                // Unsupported declared types, such as CornerRadius or int, throw with the
                // ValueType name in the message.
                throw new ArgumentException("Unexpected property of type " + type.ToString());
            }
        }
        #endregion

        #region 2015-04 styling

        /// <summary>
        /// Converts a layout property to the corresponding constant 2015-04 property value.
        /// </summary>
        /// <param name="value">The layout property to convert.</param>
        /// <returns>The constant 2015-04 property value version of the layout property.</returns>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2015-04 schema.</exception>
        public static Data.ConstantPropertyValue8 ConvertConstantPropertyValue8(Types.Property value) {
            // The 2015-04 schema is represented by the contract types with the 8 suffix. Dispatch
            // mirrors the newer converters, and a null property maps to null.
            if (value == null) {
                return null;
            }
            var type = value.ValueType;
            // Brushes use TypesConvert.Convert2 here, as in every schema converter in this class.
            if (type == typeof(Types.Brush)) {
                var brush = (Types.Brush)value.Value;
                return new Data.BrushPropertyValue8 {
                    Value = TypesConvert.Convert2(brush)
                };
            }
            else if (type == typeof(Types.Color)) {
                var color = (Types.Color)value.Value;
                return new Data.ColorPropertyValue8 {
                    Value = TypesConvert.Convert(color)
                };
            }
            else if (type == typeof(Types.HorizontalAlignment)) {
                var horizontalAlignment = (Types.HorizontalAlignment)value.Value;
                return new Data.HorizontalAlignmentPropertyValue8 {
                    Value = TypesConvert.Convert(horizontalAlignment)
                };
            }
            else if (type == typeof(Types.LineStyle)) {
                var lineStyle = (Types.LineStyle)value.Value;
                return new Data.LineStylePropertyValue8 {
                    Value = TypesConvert.Convert(lineStyle)
                };
            }
            else if (type == typeof(Types.ScrollBars)) {
                var scrollBars = (Types.ScrollBars)value.Value;
                return new Data.ScrollBarsPropertyValue8 {
                    Value = TypesConvert.Convert(scrollBars)
                };
            }
            else if (type == typeof(Types.Thickness)) {
                // The thickness follows the same convert-then-wrap order.
                var thickness = TypesConvert.Convert((Types.Thickness)value.Value);
                return new Data.ThicknessPropertyValue8 {
                    Value = thickness
                };
            }
            else if (type == typeof(Types.Unit)) {
                var unit = (Types.Unit)value.Value;
                return new Data.UnitPropertyValue8 {
                    Value = TypesConvert.Convert(unit)
                };
            }
            else if (type == typeof(Types.VerticalAlignment)) {
                var verticalAlignment = (Types.VerticalAlignment)value.Value;
                return new Data.VerticalAlignmentPropertyValue8 {
                    Value = TypesConvert.Convert(verticalAlignment)
                };
            }
            else if (type == typeof(Types.Visibility)) {
                var visibility = (Types.Visibility)value.Value;
                return new Data.VisibilityPropertyValue8 {
                    Value = TypesConvert.Convert(visibility)
                };
            }
            else if (value is Types.FontNameProperty) {
                // Font properties are reached only after every ValueType check fails, and they use
                // FontDefinition only.
                var fontName = value as Types.FontNameProperty;
                return new Data.FontPropertyValue8 {
                    Value = TypesConvert.Convert(fontName.FontDefinition)
                };
            }
            else {
                // Declared types outside the nine listed above throw ArgumentException, unless the
                // property is a FontNameProperty.
                throw new ArgumentException("Unexpected property of type " + type.ToString());
            }
        }
        #endregion

        #region 2014 styling (corresponding to 2014-01-16)

        /// <summary>
        /// Converts a layout property to the corresponding constant 2014-01-16 property value.
        /// </summary>
        /// <param name="value">The layout property to convert.</param>
        /// <returns>The constant 2014-01-16 property value version of the layout property.</returns>
        /// <exception cref="ArgumentException">If the type of value is not supported in the 2014-01-16 schema.</exception>
        public static Data.ConstantPropertyValue4 ConvertConstantPropertyValue4(Types.Property value) {
            // The 2014-01-16 schema uses the contract types with the 4 suffix, and a null property
            // maps to null.
            if (value == null) {
                return null;
            }
            var type = value.ValueType;
            if (type == typeof(Types.Brush)) {
                var brush = (Types.Brush)value.Value;
                return new Data.BrushPropertyValue4 {
                    Value = TypesConvert.Convert2(brush)
                };
            }
            else if (type == typeof(Types.Color)) {
                var color = (Types.Color)value.Value;
                return new Data.ColorPropertyValue4 {
                    Value = TypesConvert.Convert(color)
                };
            }
            else if (type == typeof(Types.HorizontalAlignment)) {
                var horizontalAlignment = (Types.HorizontalAlignment)value.Value;
                return new Data.HorizontalAlignmentPropertyValue4 {
                    Value = TypesConvert.Convert(horizontalAlignment)
                };
            }
            else if (type == typeof(Types.LineStyle)) {
                var lineStyle = (Types.LineStyle)value.Value;
                return new Data.LineStylePropertyValue4 {
                    Value = TypesConvert.Convert(lineStyle)
                };
            }
            else if (type == typeof(Types.ScrollBars)) {
                var scrollBars = (Types.ScrollBars)value.Value;
                return new Data.ScrollBarsPropertyValue4 {
                    Value = TypesConvert.Convert(scrollBars)
                };
            }
            else if (type == typeof(Types.Thickness)) {
                // The thickness follows the same convert-then-wrap order as in the other schemas.
                var thickness = TypesConvert.Convert((Types.Thickness)value.Value);
                return new Data.ThicknessPropertyValue4 {
                    Value = thickness
                };
            }
            else if (type == typeof(Types.Unit)) {
                var unit = (Types.Unit)value.Value;
                return new Data.UnitPropertyValue4 {
                    Value = TypesConvert.Convert(unit)
                };
            }
            else if (type == typeof(Types.VerticalAlignment)) {
                var verticalAlignment = (Types.VerticalAlignment)value.Value;
                return new Data.VerticalAlignmentPropertyValue4 {
                    Value = TypesConvert.Convert(verticalAlignment)
                };
            }
            else if (type == typeof(Types.Visibility)) {
                var visibility = (Types.Visibility)value.Value;
                return new Data.VisibilityPropertyValue4 {
                    Value = TypesConvert.Convert(visibility)
                };
            }
            else if (value is Types.FontNameProperty) {
                var fontName = value as Types.FontNameProperty;
                // Unlike the other branches of this method, the font result is a FontPropertyValue
                // with no version suffix. It is built from FontDefinition only.
                return new Data.FontPropertyValue {
                    Value = TypesConvert.Convert(fontName.FontDefinition)
                };
            }
            else {
                // Any other declared type throws, and the message names the ValueType.
                throw new ArgumentException("Unexpected property of type " + type.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returns the value type of the given computable property value.
        /// </summary>
        /// <param name="value">The computable property value.</param>
        /// <returns>The value type of the computable property value.</returns>
        public static Type GetValueType(Data.IPropertyValue value) {
            // A conditional value is typed by its then-branch, so the result of GetThenValue()
            // decides the answer through another GetValueType call.
            var asConditional = value as Data.IConditionalPropertyValue;
            if (asConditional != null) {
                return GetValueType(asConditional.GetThenValue());
            }
            else {
                // A non-conditional value is cast to IConstantPropertyValue so that the constant
                // overload is chosen. Anything that is neither conditional nor constant, or a null
                // value, becomes null and yields a null Type.
                return GetValueType(value as Data.IConstantPropertyValue);
            }
        }

        /// <summary>
        /// Returns the value type of the given constant computable property value.
        /// </summary>
        /// <param name="value">The constant computable property value.</param>
        /// <returns>The value type of the constant computable property value.</returns>
        public static Type GetValueType(Data.IConstantPropertyValue value) {
            // A null constant value maps to a null Type rather than an exception.
            if (value == null) {
                return null;
            }
            else if (value is Data.IBrushPropertyValue) {
                // The checks test contract interfaces rather than concrete versioned classes, so
                // every versioned type implementing an interface gets the same layout type back.
                return typeof(Types.Brush);
            }
            else if (value is Data.IColorPropertyValue) {
                return typeof(Types.Color);
            }
            else if (value is Data.IHorizontalAlignmentPropertyValue) {
                return typeof(Types.HorizontalAlignment);
            }
            else if (value is Data.IScrollBarsPropertyValue) {
                return typeof(Types.ScrollBars);
            }
            else if (value is Data.ILineStylePropertyValue) {
                return typeof(Types.LineStyle);
            }
            else if (value is Data.IThicknessPropertyValue) {
                return typeof(Types.Thickness);
            }
            else if (value is Data.IUnitPropertyValue) {
                return typeof(Types.Unit);
            }
            else if (value is Data.IVerticalAlignmentPropertyValue) {
                return typeof(Types.VerticalAlignment);
            }
            else if (value is Data.IVisibilityPropertyValue) {
                return typeof(Types.Visibility);
            }
            else if (value is Data.IRichTextPropertyValue) {
                // Rich text maps to a layout type that lives outside the Types namespace.
                return typeof(PritaNor.Blaise.Layout.TextMarkup.RichText);
            }
            else if (value is Data.IFontPropertyValue) {
                // Font values map to StyleableFontDefinition, not to FontNameProperty.
                return typeof(Types.StyleableFontDefinition);
            }
            else {
                // A constant value that matches none of these interfaces throws ArgumentException
                // naming its concrete runtime type.
                throw new ArgumentException("Unexpected property of type " + value.GetType().ToString());
            }
        }

        /// <summary>
        /// Sets the given layout property with the value from the given computable property value.
        /// </summary>
        /// <param name="value">The computable property value providing the value of the layout property.</param>
        /// <param name="property">The layout property to set.</param>
        public static void SetProperty(Data.IPropertyValue value, Types.Property property) {
            // Only constant values are written. A value that does not implement
            // IConstantPropertyValue becomes null, and the call then returns without touching the
            // property.
            SetProperty(value as Data.IConstantPropertyValue, property);
        }

        /// <summary>
        /// Sets the given layout property with the value from the given constant computable property value.
        /// </summary>
        /// <param name="value">The constant computable property value providing the value of the layout property.</param>
        /// <param name="property">The layout property to set.</param>
        public static void SetProperty(Data.IConstantPropertyValue value, Types.Property property) {
            // A missing value or a missing property makes the call a no-op, so null on either side
            // throws nothing.
            if (value == null || property == null) {
                return;
            }
            // Each branch reads the contract payload, converts it back with TypesConvert and
            // stores it with SetExplicit. The checks run in the same order as in GetValueType,
            // without the rich-text case, so a value matching only the rich-text interface reaches
            // the final throw.
            if (value is Data.IBrushPropertyValue) {
                // Brush payloads are read through GetValue() rather than a Value property.
                var brush = (value as Data.IBrushPropertyValue).GetValue();
                property.SetExplicit(TypesConvert.Convert(brush));
            }
            else if (value is Data.IColorPropertyValue) {
                var color = (value as Data.IColorPropertyValue).Value;
                // The cast to LayoutFormatInfo.IColor selects the TypesConvert overload for that
                // interface.
                property.SetExplicit(TypesConvert.Convert((PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.IColor)color));
            }
            else if (value is Data.IHorizontalAlignmentPropertyValue) {
                var horizontalAlignment = (value as Data.IHorizontalAlignmentPropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(horizontalAlignment));
            }
            else if (value is Data.IScrollBarsPropertyValue) {
                var scrollBars = (value as Data.IScrollBarsPropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(scrollBars));
            }
            else if (value is Data.ILineStylePropertyValue) {
                var lineStyle = (value as Data.ILineStylePropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(lineStyle));
            }
            else if (value is Data.IThicknessPropertyValue) {
                var thickness = (value as Data.IThicknessPropertyValue).Value;
                // The contract thickness is converted back into the layout Thickness before
                // SetExplicit stores it.
                property.SetExplicit(TypesConvert.Convert(thickness));
            }
            else if (value is Data.IUnitPropertyValue) {
                var unit = (value as Data.IUnitPropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(unit));
            }
            else if (value is Data.IVerticalAlignmentPropertyValue) {
                var verticalAlignment = (value as Data.IVerticalAlignmentPropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(verticalAlignment));
            }
            else if (value is Data.IVisibilityPropertyValue) {
                var visibility = (value as Data.IVisibilityPropertyValue).Value;
                property.SetExplicit(TypesConvert.Convert(visibility));
            }
            else if (value is Data.IFontPropertyValue) {
                // Fonts are not passed to SetExplicit; instead, the converted definition is
                // assigned to FontDefinition. The property must therefore be a FontNameProperty,
                // because for any other type the as cast gives null and the assignment throws
                // NullReferenceException.
                var fontDefinition = (value as Data.IFontPropertyValue).Value;
                (property as Types.FontNameProperty).FontDefinition = TypesConvert.Convert(fontDefinition);
            }
            else {
                // This line is reached only after the null check above has passed. A constant
                // value of a type with no branch throws ArgumentException naming its runtime type.
                throw new ArgumentException("Unexpected property of type " + value.GetType().ToString());
            }
        }
    }
}
