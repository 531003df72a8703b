/*
 * Builds interview-page data-contract field objects from a layout field definition and an optional
 * validated value. It also converts meta value types into their data-contract counterparts. The
 * three builders, CreateField2, CreateField201511 and CreateField201603, follow the same path.
 * Each switches on the field's data type, creates the matching concrete field class and fills its
 * answer and categories, directly or through shared Fill helpers. Each then hands the result to
 * FillField and SetLookupInformation. The 201511 and 201603 builders also copy the field origin.
 * For property definitions, CreateFieldPropertyDefinition20603 calls CreateValueType, which
 * recurses for set member types and shares FillNumberType between integer and real types.
 */
namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    using System;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
    using ValueTypes = PritaNor.Blaise.Meta.ValueTypes;

    /// <summary>
    /// Helper Class for Creating Interview Page data strucutures 
    /// </summary>
    public static partial class InterviewPageHelper
    {
        /// <summary>
        /// Creates a <see cref="BaseField2"/> instance from the given field definition.
        /// </summary>
        /// <param name="baseFieldDefinition">Field definition</param>
        /// <param name="validatedField">Validated field value (issues, calc value, etc.) Can be <c>null</c>.</param>
        /// <param name="language">The language in which texts should be rendered.</param>
        /// <param name="definitionResolver">Helper class to resolve definitions from the model info file.</param>
        /// <param name="addRoleTexts">Indicates whether the role texts should be added or not.</param>
        /// <returns>An instance of <see cref="BaseField2"/>.</returns>
        private static BaseField2 CreateField2(
            PritaNor.Blaise.Layout.RenderInformation.DataField baseFieldDefinition,
            PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2 validatedField,
            string language,
            DefinitionResolver definitionResolver,
            bool addRoleTexts)
        {
            //PreConditionsCheck
            if (baseFieldDefinition == null)
            {
                // Checked first because the very next step dereferences
                // baseFieldDefinition.DataValue; any other null argument is passed on unchecked.
                throw new ArgumentNullException("baseFieldDefinition");
            }

            // Stays null when the data type has no case below or when the ValueType cast in the
            // chosen case fails; that null is then handed on to FillField and SetLookupInformation
            // unchanged.
            BaseField2 ret = null;
            // The case is chosen from DataValue.DataType, but the type details are read from
            // ValueType. If the two disagree, for example DataType String with a ValueType that is
            // not an IStringType, the cast yields null and no field is created.
            var valueType = baseFieldDefinition.DataValue.DataType;

            switch (valueType)
            {
                case ValueTypes.DataType.String:
                    var stringType = baseFieldDefinition.ValueType as ValueTypes.IStringType;
                    if (stringType != null)
                    {
                        // validatedField is passed on as given, so FillStringField can receive
                        // null here.
                        ret = new StringField2();
                        FillStringField(stringType, validatedField, ret as IStringField);
                    }
                    break;
                case ValueTypes.DataType.Real:
                    var realType = baseFieldDefinition.ValueType as ValueTypes.IRealType;
                    if (realType != null)
                    {
                        // Real values map onto the double field class, filled from the real type's
                        // settings by FillRealField.
                        ret = new DoubleField2();
                        FillRealField(realType, validatedField, ret as IDoubleField);
                    }
                    break;
                case ValueTypes.DataType.Date:
                    var dateType = baseFieldDefinition.ValueType as ValueTypes.IDateType;
                    if (dateType != null)
                    {
                        // Date answers are set inline. A null validatedField gives a fresh
                        // DateAnswerValue with Status Empty, so the field still carries an answer
                        // object. Otherwise the answer is read through the IValidatedField view,
                        // and the as-cast yields null if that answer is not a DateAnswerValue.
                        ret = new DateField2();
                        (ret as IDateField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue()
                            {
                                Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue);
                    }
                    break;
                case ValueTypes.DataType.Time:
                    var timeType = baseFieldDefinition.ValueType as ValueTypes.ITimeType;
                    if (timeType != null)
                    {
                        // Same pattern as the date case, with TimeAnswerValue: an empty-status
                        // answer when there is no validated field, else the stored answer cast to
                        // the time type.
                        ret = new TimeField2();
                        (ret as ITimeField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue()
                            {
                                Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue);
                    }
                    break;
                case ValueTypes.DataType.Enumeration:
                    var enumType = baseFieldDefinition.ValueType as ValueTypes.EnumerationType;
                    if (enumType != null)
                    {
                        // Enumeration answers are held as IntegerAnswerValue, empty when
                        // validatedField is null. Categories combine the layout definition, cast
                        // to CategoryField (null if it is not one), with the categories declared
                        // on the enumeration type.
                        ret = new EnumerationField2();
                        (ret as IEnumerationField).Answer = validatedField == null
                             ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue()
                             {
                                 Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                             } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue);

                        (ret as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            enumType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Classification:
                    var classificationType = baseFieldDefinition.ValueType as ValueTypes.IClassificationPseudoType;
                    if (classificationType != null)
                    {
                        // Classification fields are filled entirely by FillClassificationField
                        // from the classification pseudo-type and the validated value.
                        ret = new ClassificationField2();
                        FillClassificationField(classificationType, validatedField, ret as IClassificationField);
                    }

                    break;

                case ValueTypes.DataType.Set:
                    var setType = baseFieldDefinition.ValueType as ValueTypes.SetType;
                    if (setType != null)
                    {
                        // FillSetField fills the answer first. The categories then come from the
                        // set's MemberType, so a set offers the same category list as its member
                        // enumeration.
                        ret = new SetField2();
                        FillSetField(setType, validatedField, ret as ISetField);
                        (ret as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            setType.MemberType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Integer:
                    var integerType = baseFieldDefinition.ValueType as ValueTypes.IIntegerType;
                    if (integerType != null)
                    {
                        // Integer fields are filled by FillIntegerField from the integer type and
                        // the validated value.
                        ret = new IntegerField2();
                        FillIntegerField(integerType, validatedField, ret as IIntegerField);
                    }

                    break;
            }

            // Runs for every outcome of the switch, including a null ret, and applies the settings
            // shared by all field kinds; addRoleTexts is passed through here.
            FillField(baseFieldDefinition, validatedField, ret, addRoleTexts);
            // Direct casts, not as-casts: a null validatedField or ret passes through as null, but
            // a non-null object lacking the target interface raises InvalidCastException. Unlike
            // the 201511 and 201603 builders, there is no null guard on ret before this call.
            SetLookupInformation((PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField)validatedField, (PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.IHasLookupInformation)ret);
            return ret;
        }

        /// <summary>
        /// Creates a <see cref="BaseField201511"/> instance from the given field definition.
        /// </summary>
        /// <param name="baseFieldDefinition">Field definition</param>
        /// <param name="validatedField">Validated field value (issues, calc value, etc.) Can be <c>null</c>.</param>
        /// <param name="language">The language in which texts should be rendered.</param>
        /// <param name="definitionResolver">Helper class to resolve definitions from the model info file.</param>
        /// <param name="addRoleTexts">Indicates whether the role texts should be added or not.</param>
        /// <returns>An instance of <see cref="BaseField201511"/>.</returns>
        private static BaseField201511 CreateField201511(
            PritaNor.Blaise.Layout.RenderInformation.DataField baseFieldDefinition,
            PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2 validatedField,
            string language,
            DefinitionResolver definitionResolver,
            bool addRoleTexts)
        {
            //PreConditionsCheck
            if (baseFieldDefinition == null)
            {
                // The precondition matches CreateField2, for the same reason: DataValue is read
                // right after.
                throw new ArgumentNullException("baseFieldDefinition");
            }

            // The switch mirrors CreateField2 case by case; only the concrete classes differ (the
            // 201511 classes). The same answer defaults apply: an Empty status answer when
            // validatedField is null.
            BaseField201511 ret = null;
            var valueType = baseFieldDefinition.DataValue.DataType;

            switch (valueType)
            {
                case ValueTypes.DataType.String:
                    var stringType = baseFieldDefinition.ValueType as ValueTypes.IStringType;
                    if (stringType != null)
                    {
                        // A null validatedField is handed to the helper as is.
                        ret = new StringField201511();
                        FillStringField(stringType, validatedField, ret as IStringField);
                    }
                    break;
                case ValueTypes.DataType.Real:
                    var realType = baseFieldDefinition.ValueType as ValueTypes.IRealType;
                    if (realType != null)
                    {
                        ret = new DoubleField201511();
                        FillRealField(realType, validatedField, ret as IDoubleField);
                    }
                    break;
                case ValueTypes.DataType.Date:
                    var dateType = baseFieldDefinition.ValueType as ValueTypes.IDateType;
                    if (dateType != null)
                    {
                        // A DateAnswerValue with Empty status is used when there is no validated
                        // field; otherwise the stored answer is cast, giving null if it is of
                        // another type.
                        ret = new DateField201511();
                        (ret as IDateField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue()
                            {
                                Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue);
                    }
                    break;
                case ValueTypes.DataType.Time:
                    var timeType = baseFieldDefinition.ValueType as ValueTypes.ITimeType;
                    if (timeType != null)
                    {
                        // Same defaulting rule as the date case, applied to TimeAnswerValue.
                        ret = new TimeField201511();
                        (ret as ITimeField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue()
                            {
                                Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue);
                    }
                    break;
                case ValueTypes.DataType.Enumeration:
                    var enumType = baseFieldDefinition.ValueType as ValueTypes.EnumerationType;
                    if (enumType != null)
                    {
                        // The answer is an IntegerAnswerValue. Categories merge the layout
                        // CategoryField, or null if the definition is not one, with the
                        // enumeration's own categories.
                        ret = new EnumerationField201511();
                        (ret as IEnumerationField).Answer = validatedField == null
                             ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue()
                             {
                                 Status = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                             } : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue);

                        (ret as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            enumType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Classification:
                    var classificationType = baseFieldDefinition.ValueType as ValueTypes.IClassificationPseudoType;
                    if (classificationType != null)
                    {
                        ret = new ClassificationField201511();
                        FillClassificationField(classificationType, validatedField, ret as IClassificationField);
                    }

                    break;

                case ValueTypes.DataType.Set:
                    var setType = baseFieldDefinition.ValueType as ValueTypes.SetType;
                    if (setType != null)
                    {
                        // Categories are taken from the member enumeration of the set type after
                        // FillSetField sets the answer.
                        ret = new SetField201511();
                        FillSetField(setType, validatedField, ret as ISetField);
                        (ret as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            setType.MemberType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Integer:
                    var integerType = baseFieldDefinition.ValueType as ValueTypes.IIntegerType;
                    if (integerType != null)
                    {
                        ret = new IntegerField201511();
                        FillIntegerField(integerType, validatedField, ret as IIntegerField);
                    }

                    break;
            }

            // Called even when no case produced a field, so FillField may see a null ret.
            FillField(baseFieldDefinition, validatedField, ret, addRoleTexts);

            // Lookup information and origin are set only when a field exists, since the origin
            // write dereferences ret. The origin is mapped between the two FieldOrigin enums by
            // member name, not by number. Enum.GetName gives the layout member's name, and
            // Enum.Parse finds the contract member of that name. If the layout value is undefined,
            // GetName returns null and Parse throws ArgumentNullException; if the contract enum
            // lacks that name, Parse throws ArgumentException.
            if (ret != null)
            {
                SetLookupInformation((PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField)validatedField, (PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.IHasLookupInformation)ret);
                (ret as IHasOrigin).Origin = (FieldOrigin)Enum.Parse(typeof(FieldOrigin), Enum.GetName(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin), baseFieldDefinition.Origin));
            }
            // Null when the data type is unhandled or the ValueType cast failed.
            return ret;
        }

        /// <summary>
        /// Fills an instance of <see cref="FieldPropertyDefinition201603"/> from the given property definition.
        /// </summary>
        /// <param name="propertyDefinition">The property definition to use.</param>
        /// <returns>A <see cref="FieldPropertyDefinition201603"/> instance.</returns>
        private static FieldPropertyDefinition201603 CreateFieldPropertyDefinition20603(
            PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.BaseFieldPropertyDefinition propertyDefinition)
        {
            //PreConditionsCheck
            if (propertyDefinition == null)
            {
                // Rejects a missing definition before its ValueType is read.
                throw new ArgumentNullException("propertyDefinition");
            }

            if (propertyDefinition.ValueType == null)
            {
                // Needed because CreateValueType reads valueType.DataType without checking for
                // null.
                throw new ArgumentNullException("propertyDefinition.ValueType");
            }
            // Yields null for data types CreateValueType has no case for, or when a cast inside it
            // fails.
            var valueType = CreateValueType(propertyDefinition.ValueType);
            // A definition is built only around a converted type, so callers get either a complete
            // pair or null, never a definition with a null ValueType.
            if ((valueType != null))
            {
                return new FieldPropertyDefinition201603()
                {
                    Name = propertyDefinition.Name,
                    ValueType = valueType
                };
            }

            return null;
        }

        /// <summary>
        /// Creates a datacontract instance from a Meta <see cref="ValueTypes.ValueType"/> instance.
        /// </summary>
        /// <param name="valueType">The type to convert into a datacontract instance.</param>
        /// <returns>An instance of <see cref="ValueTypes.ValueType"/>.</returns>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.ValueType CreateValueType(
            ValueTypes.ValueType valueType)
        {
            // Null is returned when DataType matches no case or the meta object does not implement
            // the interface its DataType implies.
            PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.ValueType ret = null;
            // valueType must be non-null: DataType is read directly. Unlike the field builders,
            // the dispatch and the casts use the same object.
            switch (valueType.DataType)
            {
                case ValueTypes.DataType.String:
                    var stringValueType = valueType as ValueTypes.IStringType;
                    if (stringValueType != null)
                    {
                        // Only MaxLength is carried over for strings.
                        ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.StringType()
                        {
                            MaxLength = stringValueType.MaxLength
                        };
                    }

                    break;

                case ValueTypes.DataType.Real:
                    var realType = valueType as ValueTypes.IRealType;
                    if (realType != null)
                    {
                        // Decimals is specific to reals. MaxLength and Ranges, shared with
                        // integers, are copied afterwards by FillNumberType.
                        var realTypeContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.RealType()
                        {
                            Decimals = realType.Decimals
                        };
                        FillNumberType(realType, realTypeContract);
                        ret = realTypeContract;
                    }

                    break;

                case ValueTypes.DataType.Date:
                    // Date and time contracts carry no settings, so the meta type is not even
                    // cast.
                    ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.DateType();
                    break;
                case ValueTypes.DataType.Time:
                    ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.TimeType();
                    break;
                case ValueTypes.DataType.Enumeration:
                    var enumValueType = valueType as ValueTypes.EnumerationType;
                    if (enumValueType != null)
                    {
                        // Null is passed as the layout field, so the categories come only from the
                        // meta enumeration, with no layout information.
                        ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.EnumerationType()
                        {
                            Categories = GetCategories2(null, enumValueType.Categories)
                        };
                    }

                    break;

                case ValueTypes.DataType.Classification:
                    // No classification settings are copied; the contract type is created empty.
                    ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.ClassificationPseudoType();
                    break;

                case ValueTypes.DataType.Set:
                    var setValueType = valueType as ValueTypes.SetType;
                    if (setValueType != null)
                    {
                        var setValueTypeContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.SetType();
                        // Cardinality is copied only when the meta type has one; otherwise the
                        // contract keeps its default value.
                        if (setValueType.Cardinality.HasValue)
                        {
                            setValueTypeContract.Cardinality = setValueType.Cardinality.Value;
                        }
                        // Recursive call on the member type. The as-cast leaves MemberType null if
                        // the member converts to anything other than an enumeration contract, or
                        // to null.
                        setValueTypeContract.MemberType = CreateValueType(setValueType.MemberType) as PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.EnumerationType;

                        ret = setValueTypeContract;
                    }

                    break;

                case ValueTypes.DataType.Integer:
                    var integerType = valueType as ValueTypes.IIntegerType;
                    if (integerType != null)
                    {
                        // Integers carry only the shared number settings, so FillNumberType does
                        // all the filling.
                        var integerTypeContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.IntegerType();
                        FillNumberType(integerType, integerTypeContract);

                        ret = integerTypeContract;
                    }

                    break;
            }

            // Null for data types without a case.
            return ret;
        }

        /// <summary>
        /// Fills number type.
        /// </summary>
        /// <param name="source">Source type.</param>
        /// <param name="target">Target type.</param>
        private static void FillNumberType(
            ValueTypes.INumberType source, 
            PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.NumberType target)
        {
            // Shared by the real and integer conversions; MaxLength is copied directly.
            target.MaxLength = source.MaxLength;
            // Ranges are rebuilt through ConvertRanges rather than assigned, so the contract holds
            // ConvertRanges' result, not the meta collection.
            target.Ranges = ConvertRanges(source.Ranges);
        }

        /// <summary>
        /// Creates a <see cref="BaseField201603"/> instance from the given field definition.
        /// </summary>
        /// <param name="baseFieldDefinition">Field definition</param>
        /// <param name="validatedField">Validated field value (issues, calc value, etc.) Can be <c>null</c>.</param>
        /// <param name="language">The language in which texts should be rendered.</param>
        /// <param name="definitionResolver">Helper class to resolve definitions from the model info file.</param>
        /// <param name="addRoleTexts">Indicates whether the role texts should be added or not.</param>
        /// <returns>An instance of <see cref="BaseField201603"/>.</returns>
        private static BaseField201603 CreateField201603(
            PritaNor.Blaise.Layout.RenderInformation.DataField baseFieldDefinition,
            PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2 validatedField,
            string language,
            DefinitionResolver definitionResolver,
            bool addRoleTexts)
        {
            //PreConditionsCheck
            if (baseFieldDefinition == null)
            {
                // The same precondition as the other two builders; DataValue is dereferenced right
                // after.
                throw new ArgumentNullException("baseFieldDefinition");
            }

            // Follows CreateField201511 step for step with the 201603 field classes; the result is
            // named fieldContract instead of ret.
            BaseField201603 fieldContract = null;
            var valueType = baseFieldDefinition.DataValue.DataType;

            switch (valueType)
            {
                case ValueTypes.DataType.String:
                    var stringType = baseFieldDefinition.ValueType as ValueTypes.IStringType;
                    if (stringType != null)
                    {
                        fieldContract = new StringField201603();
                        // A null validatedField reaches the helper unchanged.
                        FillStringField(stringType, validatedField, fieldContract as IStringField);
                    }

                    break;
                case ValueTypes.DataType.Real:
                    var realType = baseFieldDefinition.ValueType as ValueTypes.IRealType;
                    if (realType != null)
                    {
                        fieldContract = new DoubleField201603();
                        FillRealField(realType, validatedField, fieldContract as IDoubleField);
                    }

                    break;
                case ValueTypes.DataType.Date:
                    var dateType = baseFieldDefinition.ValueType as ValueTypes.IDateType;
                    if (dateType != null)
                    {
                        // A null validatedField gives an Empty-status DateAnswerValue; otherwise
                        // the stored answer is cast to the date type, null on a type mismatch.
                        fieldContract = new DateField201603();
                        (fieldContract as IDateField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue()
                            {
                                Status =
                                    PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus
                                            .Empty
                            }
                            : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer
                                    as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue);
                    }

                    break;
                case ValueTypes.DataType.Time:
                    var timeType = baseFieldDefinition.ValueType as ValueTypes.ITimeType;
                    if (timeType != null)
                    {
                        // Same rule for time: an empty answer without a validated field, else the
                        // cast stored answer.
                        fieldContract = new TimeField201603();
                        (fieldContract as ITimeField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue()
                            {
                                Status =
                                    PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            }
                            : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer
                                    as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue);
                    }

                    break;
                case ValueTypes.DataType.Enumeration:
                    var enumType = baseFieldDefinition.ValueType as ValueTypes.EnumerationType;
                    if (enumType != null)
                    {
                        // Enumeration answers are IntegerAnswerValue. The categories merge the
                        // layout CategoryField, when the definition is one, with the enumeration's
                        // categories.
                        fieldContract = new EnumerationField201603();
                        (fieldContract as IEnumerationField).Answer = validatedField == null
                            ? new PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue()
                            {
                                Status =
                                    PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Empty
                            }
                            : ((validatedField as PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField).Answer
                                    as PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue);

                        (fieldContract as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            enumType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Classification:
                    var classificationType = baseFieldDefinition.ValueType as ValueTypes.IClassificationPseudoType;
                    if (classificationType != null)
                    {
                        fieldContract = new ClassificationField201603();
                        FillClassificationField(classificationType, validatedField, fieldContract as IClassificationField);
                    }

                    break;

                case ValueTypes.DataType.Set:
                    var setType = baseFieldDefinition.ValueType as ValueTypes.SetType;
                    if (setType != null)
                    {
                        fieldContract = new SetField201603();
                        // Answer first via FillSetField, then categories from the set's member
                        // enumeration.
                        FillSetField(setType, validatedField, fieldContract as ISetField);
                        (fieldContract as IHasCategories2).Categories = GetCategories2(
                            baseFieldDefinition as PritaNor.Blaise.Layout.RenderInformation.CategoryField,
                            setType.MemberType.Categories);
                    }

                    break;

                case ValueTypes.DataType.Integer:
                    var integerType = baseFieldDefinition.ValueType as ValueTypes.IIntegerType;
                    if (integerType != null)
                    {
                        fieldContract = new IntegerField201603();
                        FillIntegerField(integerType, validatedField, fieldContract as IIntegerField);
                    }

                    break;
            }

            // Runs even when fieldContract is null, as in the other builders.
            FillField(baseFieldDefinition, validatedField, fieldContract, addRoleTexts);

            // The guard keeps the origin write from dereferencing a null field. The origin is
            // mapped by enum member name, so a layout value whose name is missing in the contract
            // FieldOrigin makes Enum.Parse throw.
            if (fieldContract != null)
            {
                SetLookupInformation((PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField)validatedField, (PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.IHasLookupInformation)fieldContract);
                (fieldContract as IHasOrigin).Origin = (FieldOrigin)Enum.Parse(typeof(FieldOrigin), Enum.GetName(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin), baseFieldDefinition.Origin));
            }

            // Null when no case produced a field.
            return fieldContract;
        }
    }
}
