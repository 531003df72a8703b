/*
 * Converts layout definitions and validated runtime state into the data-contract field objects
 * shown on an interview page. ExtractRouteItem201606 walks a route tree, turning groups into
 * Group201606 nodes and fields into RichField201606 wrappers. CreateField picks a concrete field
 * class from the definition's data type and lets a type-specific Fill method copy answers and
 * limits. It then always runs FillField for the shared properties and SetLookupInformation for
 * lookup details. Range limits, role texts and enum values are translated between the layout and
 * contract types along the way.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation;

using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.InstrumentDefinition;

using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Layout.ControlsPdf;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;

using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;


using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Alien.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.References;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.Values;

using NumberRange = PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues.NumberRange;
using IHasRoleTexts = PritaNor.Blaise.Layout.RenderInformation.IHasRoleTexts;
using ILookupInformation = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.ILookupInformation;
using LookupInformation = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.LookupInformation;
using RouteItem = PritaNor.Blaise.Layout.RenderInformation.RouteItem;
using ClassificationField = PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields.ClassificationField;
using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
	/// <summary>
	/// Extracts questionnaire fields for a given dialog page.
	/// </summary>
    public static partial class InterviewPageHelper
    {

        /// <summary>
        /// Builds one route item, recursing through ExtractRouteItems201606 for a group's children.
        /// Every item must be present in renderState, matched by name, or an ArgumentException is
        /// thrown. A field whose validated data exists gets its errors and route status; otherwise
        /// only the base field is filled.
        /// </summary>
        private static RouteItem201606 ExtractRouteItem201606(RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            // Index of the item in renderState.Groups or renderState.Fields, depending on its
            // kind.
            int pos;

            if (routeItem is GroupDefinition)
            {
                //Group
                pos = renderState.Groups.IndexOf(routeItem.Name);
                // IndexOf returns -1 when the name is unknown.
                if (pos < 0)
                {
                    throw new ArgumentException("Cannot find group " + routeItem.Name);
                }

                Group201606 p = new Group201606
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems201606((routeItem as GroupDefinition).RouteItems,
                        renderState, validatedFieldDictionary, definitionResolver, ci)
                };

                // Maps route status by enum member name rather than numeric value, so each name in
                // the data-values RouteStatus must also exist in the contract RouteStatus;
                // otherwise Enum.Parse throws.
                p.RouteStatus = (DataContract.Rules.RouteStatus)Enum.Parse(typeof(DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), (renderState.Groups[pos] as RouteItem).RouteStatus));

                return p;
            }
            else
            {   
                //Field..
                pos = renderState.Fields.IndexOf(routeItem.Name);
                // A null dictionary means no validation data is available, so only the render
                // state must hold the field. A non-null dictionary must also hold the name, or the
                // indexer on the next statement would throw.
                if (pos < 0 || (validatedFieldDictionary != null && !validatedFieldDictionary.ContainsKey(routeItem.Name)))
                {
                    throw new ArgumentException("Cannot find field " + routeItem.Name);
                }

                // Null when no dictionary was given, and CreateField201606 then receives no
                // validated field.
                IValidatedField2 validatedField = (validatedFieldDictionary != null ? validatedFieldDictionary[routeItem.Name] : null);

                //Create rich field..
                RichField201606 richField = new RichField201606();

                //Create basefield...                             
                richField.BaseField = CreateField201606(renderState.Fields[pos], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, true);

                //Fill field errors and route status if exists..
                if (validatedField != null)
                {
                    // Errors are converted with the page's instrument and language so their texts
                    // can be resolved for that language.
                    richField.Errors = ConvertToErrorElementList2(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci);

                    richField.RouteStatus = validatedField.RouteStatus;
                }

                return richField;
            }
        }

        #region BaseField

        /// <summary>
        /// Maps a layout range limit to a decimal, using the decimal extremes for unbounded ends.
        /// Example: NegativeInfinity becomes decimal.MinValue (all 96 mantissa bits set, negative,
        /// scale 0), and a Number kind of 5 becomes 5m.
        /// </summary>
        private static decimal ConvertRangeLimit(RangeLimit value)
        {
            switch(value.Kind)
            {
                case RangeLimitKind.NegativeInfinity:
                    return new decimal(-1, -1, -1, true, (byte)0);

                case RangeLimitKind.Number:
                    return value.Value;

                default:
                    // Every kind other than NegativeInfinity and Number becomes decimal.MaxValue,
                    // the positive counterpart of the value above.
                    return new decimal(-1, -1, -1, false, (byte)0);
            }

        }

        /// <summary>
        /// Converts each layout range to a contract NumberRange in the same order. An empty list
        /// gives an empty result; a null list throws when the foreach starts.
        /// </summary>
        private static IEnumerable<NumberRange> ConvertRanges(List<PritaNor.Blaise.Meta.ValueTypes.NumberRange> value)
        {
            List<NumberRange> result = new List<NumberRange>();

            foreach (PritaNor.Blaise.Meta.ValueTypes.NumberRange r in value)
            {
                result.Add(new NumberRange()
                {
                    MinValue = ConvertRangeLimit(r.MinValue),
                    MaxValue = ConvertRangeLimit(r.MaxValue)
                });
            }

            return result;
        }

        /// <summary>
        /// Turns the role-to-text dictionary into a list of RoleText records in the dictionary's
        /// enumeration order. It returns null rather than an empty list when there are no texts, so
        /// callers leave field.Texts unset in that case.
        /// </summary>
        private static List<RoleText> ConvertRoleTexts(IHasRoleTexts hasRoleTexts)
        {
            if (hasRoleTexts == null || hasRoleTexts.RoleTexts == null || hasRoleTexts.RoleTexts.Count == 0)
            {
                return null;
            }

            Dictionary<string, string> roleTexts = hasRoleTexts.RoleTexts;
            List<RoleText> records = new List<RoleText>();
            foreach (string roleKey in roleTexts.Keys)
            {
                RoleText r = new RoleText
                {
                    Role = roleKey,
                    Text = roleTexts[roleKey]
                };
                records.Add(r);
            }

            return records;

        }

        /// <summary>
        /// Creates a basefield
        /// </summary>
        /// <returns>The field.</returns>
        /// <param name="baseFieldDefinition">Base field definition.</param>
        /// <param name="validatedField">Validated field.</param>
        private static BaseField CreateField(DataField baseFieldDefinition, IValidatedField2 validatedField, string language, DefinitionResolver definitionResolver, bool addRoleTexts)
        {
            // Both arguments are required here, so the null fallbacks in the Fill helpers are
            // never reached from this method.
            if (baseFieldDefinition == null)
			{
                throw new ArgumentNullException("baseFieldDefinition");
            }
			if (validatedField == null) 
			{
                throw new  ArgumentNullException("validatedField");
            }

			// Stays null when the data type has no case below or the value type does not match the
			// expected interface. FillField and SetLookupInformation both skip a null field, so
			// null is returned.
			BaseField field = null;
			switch (baseFieldDefinition.DataValue.DataType) 
			{
			case DataType.String:
				// The data type and the value type must agree. For example, a String data type
				// whose ValueType is not an IStringType produces no field.
				if (baseFieldDefinition.ValueType is IStringType) 
				{
					field = new StringField ();
					FillStringField ((IStringType)baseFieldDefinition.ValueType, validatedField, field as IStringField);
				}
			break;
			case DataType.Real:
				if (baseFieldDefinition.ValueType is IRealType)
				{
					field = new DoubleField ();
					FillRealField ((IRealType)baseFieldDefinition.ValueType, validatedField, field as IDoubleField);
				}
			break;
			case DataType.Date:
				if (baseFieldDefinition.ValueType is IDateType) 
				{
					// The as cast leaves Answer null if the validated answer is not a
					// DateAnswerValue.
					field = new DateField ();
					(field as IDateField).Answer = validatedField.Answer as DateAnswerValue;
				}
			break;
			case DataType.Time:
				if (baseFieldDefinition.ValueType is ITimeType)
				{
					field = new TimeField ();
					(field as ITimeField).Answer = validatedField.Answer as TimeAnswerValue;
				}
			break;
			case DataType.Enumeration:
				if (baseFieldDefinition.ValueType is EnumerationType)
				{
					// Categories come from the enumeration type; the definition is passed as a
					// CategoryField, which is null when it is not one.
					field = new EnumerationField ();
					( field as IEnumerationField).Answer = validatedField.Answer as IntegerAnswerValue;
					(field as EnumerationField).Categories = GetCategories (baseFieldDefinition as CategoryField, (baseFieldDefinition.ValueType as EnumerationType).Categories);
				}
			break;
			case DataType.Classification:
				if (baseFieldDefinition.ValueType is IClassificationPseudoType)
				{
					field = new ClassificationField ();
					FillClassificationField ((IClassificationPseudoType)baseFieldDefinition.ValueType, validatedField, field as IClassificationField);
				}
			break;
			case DataType.Set:
				if (baseFieldDefinition.ValueType is SetType)
				{
					// A set answer is a list of integers, and its categories come from the set's
					// member type.
					field = new SetField ();
					FillSetField ((SetType)baseFieldDefinition.ValueType, validatedField, field as ISetField);
					(field as SetField).Categories = GetCategories (baseFieldDefinition as CategoryField, (baseFieldDefinition.ValueType as SetType).MemberType.Categories);
				}
			break;
			case DataType.Integer:
				if (baseFieldDefinition.ValueType is IIntegerType)
				{
					field = new IntegerField ();
					FillIntegerField ((IIntegerType)baseFieldDefinition.ValueType, validatedField, field as IIntegerField);
				}
			break;
			}

			// Common properties are applied after the type-specific ones, whichever branch ran.
			FillField (baseFieldDefinition, validatedField, field, addRoleTexts);

			SetLookupInformation (validatedField, field);

			return field;
		}

		private static void FillStringField (IStringType stringFieldDefinition, IValidatedField validatedField, IStringField field) 
		{
			// A null validated field yields an empty answer with default status. An answer of
			// another type becomes null through the as cast.
			field.Answer = (validatedField != null ? validatedField.Answer : new StringAnswerValue { Status = default(AnswerStatus) }) as StringAnswerValue;
			field.MaxLength = stringFieldDefinition.MaxLength;
		}

		private static void FillRealField (IRealType doubleFieldDefinition, IValidatedField validatedField, IDoubleField field)  
		{
			field.Answer = (validatedField != null ? validatedField.Answer : new DecimalAnswerValue { Status = default(AnswerStatus) }) as DecimalAnswerValue;
			field.MaxLength = doubleFieldDefinition.MaxLength;
			field.Decimals = doubleFieldDefinition.Decimals;

			// Ranges are converted so their unbounded ends become the decimal extremes from
			// ConvertRangeLimit.
			field.Ranges = ConvertRanges (doubleFieldDefinition.Ranges);
		}

        /// <summary>
        /// Integer fields carry a DecimalAnswerValue, so both integer and decimal answers end up in
        /// one decimal form.
        /// </summary>
        private static void FillIntegerField(IIntegerType integerFieldDefinition, IValidatedField validatedField, IIntegerField field)
		{

			// A validated field whose Answer is null falls through to the else branch and gets an
			// empty decimal answer.
			if (validatedField != null && validatedField.Answer != null) 
			{
				//Always convert integer to decimalanswervalue
				if (validatedField.Answer.AnswerDataType == ValueDataType.Integer) 
				{
					IntegerAnswerValue integerAnswerValue = validatedField.Answer as IntegerAnswerValue;

					// Example: an integer answer 42 with status S becomes a decimal answer 42m
					// with status S and the same special answer.
					DecimalAnswerValue temp = new DecimalAnswerValue ();
					temp.SpecialAnswer = integerAnswerValue.SpecialAnswer;
					temp.Status = integerAnswerValue.Status;

					// When the integer answer has no value, for instance when only a special
					// answer was given, the decimal AnswerValue stays unset.
					if (integerAnswerValue.AnswerValue != null) {
						temp.AnswerValue = new DecimalObjectValue ();
						temp.AnswerValue.Value = (decimal)integerAnswerValue.AnswerValue.Value;
					}

					field.Answer = temp;
				}
				else if (validatedField.Answer.AnswerDataType == ValueDataType.Decimal) 
				{
					// An answer of any other data type matches neither branch and leaves
					// field.Answer untouched.
					field.Answer = validatedField.Answer as DecimalAnswerValue;
				}
			}
			else 
			{
				field.Answer = new DecimalAnswerValue { Status = default(AnswerStatus) };
			}

			field.MaxLength = integerFieldDefinition.MaxLength;

            field.Ranges = ConvertRanges(integerFieldDefinition.Ranges);
		}

		private static void FillClassificationField (IClassificationPseudoType classificationFieldDefinition, IValidatedField validatedField, IClassificationField field) 
		{
			field.Answer = (validatedField != null ? validatedField.Answer : new StringAnswerValue { Status = default(AnswerStatus) }) as StringAnswerValue;
			field.MetaDefinitionName = classificationFieldDefinition.TypeName;
			field.LibraryFileName = classificationFieldDefinition.LibraryFileName;
			// The required depth kind is mapped by enum member name between the meta and contract
			// ClassificationDepthKind; a name missing from the contract enum makes Enum.Parse
			// throw.
			field.RequiredDepth = new PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationDepth { Value = classificationFieldDefinition.RequiredDepth.Value, Kind = (PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationDepthKind)Enum.Parse (typeof(PritaNor.Blaise.Runtime.DataContract.Common.Classification.ClassificationDepthKind), Enum.GetName (typeof(PritaNor.Blaise.Meta.ValueTypes.ClassificationDepthKind), classificationFieldDefinition.RequiredDepth.Kind)) };
		}

		private static void FillSetField (SetType setFieldDefinition, IValidatedField validatedField, ISetField field) 
		{
            field.Answer = (validatedField != null ? validatedField.Answer : new ListOfIntegersAnswerValue { Status = default(AnswerStatus) }) as ListOfIntegersAnswerValue;
			// Cardinality is stored as a plain int on the contract field.
			field.Cardinality = setFieldDefinition.Cardinality.ToInt();
		}

		/// <summary>
		/// Copies the properties every field type shares, whatever its data type. A null field,
		/// from an unmatched type in CreateField, is ignored.
		/// </summary>
		private static void FillField (DataField baseFieldDefinition, IValidatedField validatedField, IBaseField field, bool addRoleTexts) 
		{
			if (field != null) 
			{
				field.Name = baseFieldDefinition.Name;
				// Role texts are included only when the caller asks for them; otherwise Texts
				// stays unset.
				if (addRoleTexts)
				    field.Texts = ConvertRoleTexts(baseFieldDefinition);
				field.AllowedSpecialAnswers = baseFieldDefinition.SpecialAnswers;
				field.IsCritical = baseFieldDefinition.IsCritical;
				field.IsRequired = baseFieldDefinition.IsRequired;

				// Edit mode and property values exist only at runtime, so definition-only calls
				// leave them unset.
				if (validatedField != null) 
				{
					field.EditMode = validatedField.EditMode;
					field.FieldPropertyValues = validatedField.FieldPropertyValues;
				}
			}
		}

		/// <summary>
		/// Attaches the validated field's lookup information to the target. When the information is
		/// already the contract LookupInformation type, the same instance is assigned; any other
		/// implementation is copied into a new instance.
		/// </summary>
		private static void SetLookupInformation (IValidatedField validatedField, IHasLookupInformation target) 
		{
			if (target != null && validatedField != null) 
			{
				ILookupInformation info = validatedField.GetLookupInformation ();
				// A null info fails both tests, so the target's LookupInformation is left
				// unchanged.
				if (info is LookupInformation) 
				{
					target.LookupInformation = info as LookupInformation;
				} 
				else if (info != null) 
				{
					LookupInformation item = new LookupInformation ();
					FillLookupInformation (info, item);
					target.LookupInformation = item;
				}
			}
		}

        /// <summary>
        /// Same steps as the overload above, but for targets that hold the LookupInformation201606
        /// contract type.
        /// </summary>
        private static void SetLookupInformation(IValidatedField validatedField, IHasLookupInformation201606 target)
        {
            if (target != null && validatedField != null)
            {
                ILookupInformation info = validatedField.GetLookupInformation();
                if (info is LookupInformation201606)
                {
                    target.LookupInformation = info as LookupInformation201606;
                }
                else if (info != null)
                {
                    LookupInformation201606 item = new LookupInformation201606();
                    FillLookupInformation(info, item);
                    target.LookupInformation = item;
                }
            }
        }

		/// <summary>
		/// Copies the four lookup members from any ILookupInformation implementation into a
		/// contract object, used by both SetLookupInformation overloads.
		/// </summary>
		private static void FillLookupInformation (ILookupInformation source, PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.ILookupInformation target) 
		{
			target.ExternalDataFileName = source.ExternalDataFileName;
			target.KeyAssignments = source.KeyAssignments;
			target.ReturnField = source.ReturnField;
			target.UsedDatamodelFileName = source.UsedDatamodelFileName;
		}

        #endregion

    }
}
