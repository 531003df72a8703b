/*
 * Converts layout instrument-definition property values into data-contract property values for
 * data entry. Constant values are matched by their TypeName, ignoring case, and wrapped in a typed
 * contract value. If no name matches, the code falls back to rich text, and then to an
 * ArgumentException. Conditional values become trees whose branches are converted recursively. The
 * 201606 path also accepts expression values. Parallel converters each produce their own
 * generation of contract types (unnumbered, 2, 3, 4, 8, 201606), differing in the brush converter,
 * the rich-text transformer, and whether a control's font or a font definition is consulted.
 */
using System;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic;
using PritaNor.Blaise.Runtime.Services.Shared;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    public static partial class InterviewPageHelper
    {
        /// <summary>
        /// Builds a generation-8 conditional from the layout conditional and expects a non-null
        /// value. Branches are tested by runtime type rather than by Kind, and only constant or
        /// conditional branches are converted. A branch of any other type is left unassigned on the
        /// result. Nested conditionals recurse: for example, "if A then 1 else (if B then 2 else
        /// 3)" yields a result whose ElseValue is itself a ConditionalPropertyValue8 holding B, 2
        /// and 3.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.ConditionalPropertyValue8 ConvertConditionalPropertyValue8(
            Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue value)
        {
            var result = new DataContract.DataEntry2.ComputablePropertyDefinitions.ConditionalPropertyValue8();

            // Generation 8 converts its condition with ConvertExpression2, whereas the 201606 path
            // uses ConvertExpression201606.
            result.Condition = ExpressionDataContractConvert.ConvertExpression2(value.Condition);
            // The type test runs before the as cast, so the cast cannot produce null here.
            if (value.ThenValue is Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
            {
                // The cast widens the converted constant to PropertyValue8, the type the ThenValue
                // slot holds.
                result.ThenValue = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue8)ConvertConstantPropertyValue8(value.ThenValue as ConstantPropertyValue);
            }
            else if (value.ThenValue is Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
            {
                result.ThenValue = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue8)ConvertConditionalPropertyValue8(value.ThenValue as Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
            }
            // The else branch follows the same two cases as the then branch, independently, so
            // either side may stay unset while the other is filled.
            if (value.ElseValue is Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
            {
                result.ElseValue = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue8)ConvertConstantPropertyValue8(value.ElseValue as ConstantPropertyValue);
            }
            else if (value.ElseValue is Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
            {
                result.ElseValue = (DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue8)ConvertConditionalPropertyValue8(value.ElseValue as Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
            }

            return result;
        }

        /// <summary>
        /// Dispatches on the Kind property instead of testing runtime types. Null input returns
        /// null, and since both branches of a conditional pass through this method again, a missing
        /// Then or Else branch becomes a null branch rather than an error.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.PropertyValue201606 ConvertPropertyValue201606(Layout.InstrumentDefinition.PropertyDefinitions.PropertyValue value)
        {
            if (value == null)
            {
                return null;
            }

            // Only Constant, Conditional and Expression kinds produce a value; any other kind
            // reaches the final return null.
            switch (value.Kind)
            {
                case Layout.InstrumentDefinition.PropertyDefinitions.PropertyValueKind.Constant:
                    return ConvertConstantPropertyValue201606(value as Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
                case Layout.InstrumentDefinition.PropertyDefinitions.PropertyValueKind.Conditional:
                    {
                        // The as cast relies on Kind agreeing with the runtime type. If they
                        // disagree, conditional is null and reading its Condition throws
                        // NullReferenceException.
                        var conditional = value as Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue;
                        // Then and Else recurse through this same method, so a nested conditional
                        // of any depth, or an expression branch, converts to its 201606 form.
                        return new DataContract.DataEntry2.ComputablePropertyDefinitions.ConditionalPropertyValue201606()
                        {
                            Condition = ExpressionDataContractConvert.ConvertExpression201606(conditional.Condition),
                            ThenValue = ConvertPropertyValue201606(conditional.ThenValue),
                            ElseValue = ConvertPropertyValue201606(conditional.ElseValue)
                        };
                    }
                case Layout.InstrumentDefinition.PropertyDefinitions.PropertyValueKind.Expression:
                    {
                        // As with the conditional case, a Kind of Expression on an object that is
                        // not an ExpressionPropertyValue leads to a NullReferenceException on the
                        // next statement.
                        var expression = value as Layout.InstrumentDefinition.PropertyDefinitions.ExpressionPropertyValue;
                        // An expression value carries a single expression, converted with the same
                        // 201606 expression converter that conditions use.
                        return new DataContract.DataEntry2.ComputablePropertyDefinitions.ExpressionPropertyValue2016()
                        {
                            Expression = ExpressionDataContractConvert.ConvertExpression201606(expression.Expression)
                        };
                    }
            }

            // Unrecognised kinds fall through to null instead of throwing, unlike the constant
            // converters below, which throw for unknown names.
            return null;
        }

        /// <summary>
        /// Unnumbered generation of the constant converter. It returns null for null input and
        /// otherwise tries the known type names in a fixed order. For each name it casts Value to
        /// the matching layout type, which throws InvalidCastException if TypeName and the actual
        /// Value type disagree. Brushes go through ConvertBrush, and rich text goes through
        /// ResponseTransformer.Convert2.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.ConstantPropertyValue ConvertConstantPropertyValue(ConstantPropertyValue value)
        {
            if (value == null)
            {
                return null;
            }

            // The comparison is ordinal and case-insensitive, so "brush", "Brush" and "BRUSH" all
            // take this branch.
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Brush"))
            {
                var brush = (Brush)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue
                {
                    Value = DataContractConverter.ConvertBrush(brush)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Color"))
            {
                var color = (Color)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ColorPropertyValue
                {
                    Value = DataContractConverter.ConvertColor(color)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue
                {
                    Value = DataContractConverter.ConvertHorizontalAlignment(horizontalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "LineStyle"))
            {
                var lineStyle = (LineStyle)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.LineStylePropertyValue
                {
                    Value = DataContractConverter.ConvertLineStyle(lineStyle)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "ScrollBars"))
            {
                var scrollBars = (ScrollBars)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ScrollBarsPropertyValue
                {
                    Value = DataContractConverter.ConvertScrollBars(scrollBars)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Thickness"))
            {
                // Unlike the other branches, Thickness is converted before the wrapper is created;
                // the result is the same.
                var thickness = DataContractConverter.ConvertThickness((Thickness)value.Value);

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ThicknessPropertyValue
                {
                    Value = thickness
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Unit"))
            {
                var unit = (Unit)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.UnitPropertyValue
                {
                    Value = DataContractConverter.ConvertUnit(unit)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "VerticalAlignment"))
            {
                var verticalAlignment = (VerticalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue
                {
                    Value = DataContractConverter.ConvertVerticalAlignment(verticalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Visibility"))
            {
                var visibility = (Visibility)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VisibilityPropertyValue
                {
                    Value = DataContractConverter.ConvertVisibility(visibility)
                };
            }

            // Rich text is checked only after every type name has failed, so a value whose
            // TypeName matches one of the names above is never treated as rich text, even if
            // RichText is set.
            if (value.RichText != null)
            {
                // Left alignment is passed as the fixed alignment for the transformed rich text.
                return new DataContract.DataEntry2.ComputablePropertyDefinitions.RichTextPropertyValue
                {
                    Value = ResponseTransformer.Convert2(value.RichText, HorizontalAlignment.Left)
                };
            }

            // The message appends TypeName as is; a null TypeName is concatenated as an empty
            // string, so the message then ends after "type ".
            throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
        }

        /// <summary>
        /// Generation 2 mirrors the unnumbered converter branch for branch, including ConvertBrush
        /// and the name order. It differs in producing the 2-suffixed contract types and in
        /// transforming rich text with Convert4.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.ConstantPropertyValue2 ConvertConstantPropertyValue2(ConstantPropertyValue value)
        {
            if (value == null)
            {
                return null;
            }

            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Brush"))
            {
                // Generations one and two convert brushes with ConvertBrush; generations three and
                // four use ConvertBrush2.
                var brush = (Brush)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue2
                {
                    Value = DataContractConverter.ConvertBrush(brush)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Color"))
            {
                var color = (Color)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ColorPropertyValue2
                {
                    Value = DataContractConverter.ConvertColor(color)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue2
                {
                    Value = DataContractConverter.ConvertHorizontalAlignment(horizontalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "LineStyle"))
            {
                var lineStyle = (LineStyle)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.LineStylePropertyValue2
                {
                    Value = DataContractConverter.ConvertLineStyle(lineStyle)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "ScrollBars"))
            {
                var scrollBars = (ScrollBars)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ScrollBarsPropertyValue2
                {
                    Value = DataContractConverter.ConvertScrollBars(scrollBars)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Thickness"))
            {
                var thickness = DataContractConverter.ConvertThickness((Thickness)value.Value);

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ThicknessPropertyValue2
                {
                    Value = thickness
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Unit"))
            {
                var unit = (Unit)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.UnitPropertyValue2
                {
                    Value = DataContractConverter.ConvertUnit(unit)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "VerticalAlignment"))
            {
                var verticalAlignment = (VerticalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue2
                {
                    Value = DataContractConverter.ConvertVerticalAlignment(verticalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Visibility"))
            {
                var visibility = (Visibility)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VisibilityPropertyValue2
                {
                    Value = DataContractConverter.ConvertVisibility(visibility)
                };
            }

            // As in the first generation, rich text is reached only when no type name matched.
            if (value.RichText != null)
            {
                // Convert4 receives the same fixed Left alignment as Convert2 does in the first
                // generation.
                return new DataContract.DataEntry2.ComputablePropertyDefinitions.RichTextPropertyValue2
                {
                    Value = ResponseTransformer.Convert4(value.RichText, HorizontalAlignment.Left)
                };
            }

            throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
        }

        /// <summary>
        /// Generation 3 adds a control argument. The control is used only when the value is rich
        /// text, where it supplies the font for the transformation. Brushes use ConvertBrush2, and
        /// the remaining names map to the 3-suffixed contract types in the same order as the
        /// earlier generations.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.ConstantPropertyValue3 ConvertConstantPropertyValue3(
            ConstantPropertyValue value,
            BaseControl control)
        {
            if (value == null)
            {
                return null;
            }

            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Brush"))
            {
                // This is the first generation that switches to ConvertBrush2 for brushes.
                var brush = (Brush)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue3
                {
                    Value = DataContractConverter.ConvertBrush2(brush)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Color"))
            {
                var color = (Color)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ColorPropertyValue3
                {
                    Value = DataContractConverter.ConvertColor(color)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue3
                {
                    Value = DataContractConverter.ConvertHorizontalAlignment(horizontalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "LineStyle"))
            {
                var lineStyle = (LineStyle)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.LineStylePropertyValue3
                {
                    Value = DataContractConverter.ConvertLineStyle(lineStyle)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "ScrollBars"))
            {
                var scrollBars = (ScrollBars)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ScrollBarsPropertyValue3
                {
                    Value = DataContractConverter.ConvertScrollBars(scrollBars)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Thickness"))
            {
                var thickness = DataContractConverter.ConvertThickness((Thickness)value.Value);

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ThicknessPropertyValue3
                {
                    Value = thickness
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Unit"))
            {
                var unit = (Unit)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.UnitPropertyValue3
                {
                    Value = DataContractConverter.ConvertUnit(unit)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "VerticalAlignment"))
            {
                var verticalAlignment = (VerticalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue3
                {
                    Value = DataContractConverter.ConvertVerticalAlignment(verticalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Visibility"))
            {
                var visibility = (Visibility)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VisibilityPropertyValue3
                {
                    Value = DataContractConverter.ConvertVisibility(visibility)
                };
            }

            // The control matters only in this branch; every type-name branch above ignores it.
            if (value.RichText != null)
            {
                // A null control, or one that does not implement IHasFont, yields null here, and
                // the fallback font below is used.
                var control2 = control as IHasFont;
                // The fallback is created with initDefault set to false and is kept whenever the
                // control cannot supply its own definition.
                var fontRuleFeature = new StyleableFontDefinition(initDefault: false);

                // FontName is read whenever the control implements IHasFont, so such a control
                // must have a non-null FontName. The control's definition replaces the fallback
                // only when it is non-null.
                if (control2 != null && control2.FontName.FontDefinition != null)
                {
                    fontRuleFeature = control2.FontName.FontDefinition;
                }

                // Convert6 takes the chosen font definition along with the fixed Left alignment.
                return new DataContract.DataEntry2.ComputablePropertyDefinitions.RichTextPropertyValue3
                {
                    Value = ResponseTransformer.Convert6(value.RichText, fontRuleFeature, HorizontalAlignment.Left)
                };
            }

            // Reached when no type name matched and RichText is null.
            throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
        }

        /// <summary>
        /// Generation 4 uses ConvertBrush2 like generation 3 but takes no control. It adds a font
        /// case: when no type name matches, a non-null FontDefinition becomes a FontPropertyValue.
        /// Rich text is transformed by Convert7, which is given no alignment argument.
        /// </summary>
        private static DataContract.DataEntry2.ComputablePropertyDefinitions.ConstantPropertyValue4 ConvertConstantPropertyValue4(ConstantPropertyValue value)
        {
            if (value == null)
            {
                return null;
            }

            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Brush"))
            {
                var brush = (Brush)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.BrushPropertyValue4
                {
                    Value = DataContractConverter.ConvertBrush2(brush)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Color"))
            {
                var color = (Color)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ColorPropertyValue4
                {
                    Value = DataContractConverter.ConvertColor(color)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.HorizontalAlignmentPropertyValue4
                {
                    Value = DataContractConverter.ConvertHorizontalAlignment(horizontalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "LineStyle"))
            {
                var lineStyle = (LineStyle)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.LineStylePropertyValue4
                {
                    Value = DataContractConverter.ConvertLineStyle(lineStyle)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "ScrollBars"))
            {
                var scrollBars = (ScrollBars)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ScrollBarsPropertyValue4
                {
                    Value = DataContractConverter.ConvertScrollBars(scrollBars)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Thickness"))
            {
                var thickness = DataContractConverter.ConvertThickness((Thickness)value.Value);

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.ThicknessPropertyValue4
                {
                    Value = thickness
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Unit"))
            {
                var unit = (Unit)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.UnitPropertyValue4
                {
                    Value = DataContractConverter.ConvertUnit(unit)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "VerticalAlignment"))
            {
                var verticalAlignment = (VerticalAlignment)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VerticalAlignmentPropertyValue4
                {
                    Value = DataContractConverter.ConvertVerticalAlignment(verticalAlignment)
                };
            }
            if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, "Visibility"))
            {
                var visibility = (Visibility)value.Value;

                return new DataContract.DataEntry2.ComputablePropertyDefinitions.VisibilityPropertyValue4
                {
                    Value = DataContractConverter.ConvertVisibility(visibility)
                };
            }

            // The font check comes before the rich-text check, so a value carrying both
            // FontDefinition and RichText converts to a font value and its rich text is dropped.
            if (value.FontDefinition != null)
            {
                // The font contract type has no generation suffix, unlike the other generation-4
                // wrappers.
                return new DataContract.DataEntry2.ComputablePropertyDefinitions.FontPropertyValue
                {
                    Value = TypesConvert.Convert(value.FontDefinition)
                };
            }

            // Reached only when no type name matched and FontDefinition is null.
            if (value.RichText != null)
            {
                return new DataContract.DataEntry2.ComputablePropertyDefinitions.RichTextPropertyValue4
                {
                    Value = ResponseTransformer.Convert7(value.RichText)
                };
            }

            // Thrown when no name matched and both FontDefinition and RichText are null.
            throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
        }
    }
}
