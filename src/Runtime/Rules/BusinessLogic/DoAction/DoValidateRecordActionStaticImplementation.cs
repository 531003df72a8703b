/*
 * Converts rules-engine data objects into runtime data-contract types: edit modes, lookup
 * information, validated field values, route items, text fills and answer statuses. Enum values
 * are mostly mapped by member name through Enum.GetName and Enum.Parse, so the source and target
 * enums must share names, while edit-mode flags are copied bit by bit. Text fills are converted
 * recursively: a variable text collection becomes a list of RoleTextFills, each holding TextFills
 * built by ConvertToTextFill, which dispatches on FillType and can recurse again for enumeration
 * fills. The class holds no state and every public method is virtual, so a subclass can replace
 * any single conversion step.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using System;
    using System.Collections.Generic;

    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Meta.ValueTypes;
    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataConversion;
    using PritaNor.Blaise.Runtime.RulesEngine;

    using EditMode = PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.EditMode;
    using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
    using Data = PritaNor.Blaise.Data;
    using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;

    /// <summary>
    /// Has no fields, so one instance can be reused for any number of conversions.
    /// </summary>
    internal class DoValidateRecordActionStaticImplementation
    {
        /// <summary>
        /// Only the DontClearAnswersOnChange and RerunRuleOnRevisit flags are carried across, and
        /// any other bits in the source are dropped. For example, a source holding both flags
        /// yields both flags, and a source holding neither yields EditMode.None.
        /// </summary>
        public virtual EditMode Convert(Data.Shared.EditMode value)
        {
            var returnValue = EditMode.None;
            // The masked value must equal the whole flag, so a flag counts only when all of its
            // bits are set in the source.
            if ((value & Data.Shared.EditMode.DontClearAnswersOnChange) == Data.Shared.EditMode.DontClearAnswersOnChange)
            {
                returnValue |= EditMode.DontClearAnswersOnChange;
            }

            if ((value & Data.Shared.EditMode.RerunRuleOnRevisit) == Data.Shared.EditMode.RerunRuleOnRevisit)
            {
                returnValue |= EditMode.RerunRuleOnRevisit;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns null for null input. StartValueFields is assigned only when the source list is
        /// non-null, so a missing list stays at the property's default instead of becoming an empty
        /// list.
        /// </summary>
        public virtual KeyAssignment Convert(IKeyAssignment value)
        {
            if (value == null)
            {
                return null;
            }

            var returnValue = new KeyAssignment()
                                  {
                                      KeyName = value.KeyName
                                  };
            if (value.StartValueFields != null)
            {
                var fieldDatas = new List<FieldData>();
                foreach (var valueStartValueField in value.StartValueFields)
                {
                    // Each start value field is converted on its own, and the order of the source
                    // collection is kept.
                    fieldDatas.Add(DataContractConvert.ToFieldData(valueStartValueField));
                }

                returnValue.StartValueFields = fieldDatas;
            }

            return returnValue;
        }

        public virtual LookupInformation Convert(Data.Shared.ILookupInformation value)
        {
            if (value == null)
            {
                return null;
            }

            var result = new LookupInformation();
            this.FillLookupInformation(value, result);
            return result;
        }

        /// <summary>
        /// Shared by Convert and Convert201606. It writes through the ILookupInformation interface
        /// so both result types get the same base fields and key assignments.
        /// </summary>
        private void FillLookupInformation(Data.Shared.ILookupInformation value, DataContract.Common.BaseEngine.ILookupInformation result)
        {
            result.UsedDatamodelFileName = value.UsedDatamodelFileName;
            result.ExternalDataFileName = value.ExternalDataFileName;
            result.ReturnField = value.ReturnField;

            if (value.KeyAssignments != null)
            {
                var keyAssignments = new List<KeyAssignment>();
                foreach (var valueKeyAssignment in value.KeyAssignments)
                {
                    // Goes through the virtual Convert(IKeyAssignment), so a null entry in the
                    // source becomes a null entry here and an override also applies to nested key
                    // assignments.
                    keyAssignments.Add(this.Convert(valueKeyAssignment));
                }

                result.KeyAssignments = keyAssignments;
            }
        }

        /// <summary>
        /// Same as Convert(ILookupInformation) but returns the newer contract type, which
        /// additionally carries FieldFilter.
        /// </summary>
        public virtual LookupInformation201606 Convert201606(Data.Shared.ILookupInformation value)
        {
            if (value == null)
            {
                return null;
            }

            var result = new LookupInformation201606();
            this.FillLookupInformation(value, result);

            result.FieldFilter = value.FieldFilter;

            return result;
        }

        /// <summary>
        /// The fill answer value.
        /// </summary>
        /// <param name="rulesEngineValidatedField">
        /// The rules engine validated field.
        /// </param>
        /// <param name="basicFieldDefinition">
        /// The basic field definition.
        /// </param>
        /// <returns>
        /// The <see cref="BaseAnswerValue"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When rulesEngineValidatedField is null.
        /// </exception>
        public virtual BaseAnswerValue FillAnswerValue(IValidatedFieldData rulesEngineValidatedField, BasicFieldDefinition basicFieldDefinition)
        {
            if (rulesEngineValidatedField == null)
            {
                throw new ArgumentNullException("rulesEngineValidatedField");
            }

            if (basicFieldDefinition == null)
            {
                throw new ArgumentNullException("basicFieldDefinition");
            }

            // The answer type is chosen from the field definition's FieldType, not from the data
            // value itself, so the same raw value can produce different answer value types for
            // different fields.
            return DataContractConvert.DataValueToAnswerValue(rulesEngineValidatedField.Value, basicFieldDefinition.FieldType);
        }

        /// <summary>
        /// The convert to role text fills list.
        /// </summary>
        /// <param name="rulesEngineValidatedField">
        /// The rules engine validated field.
        /// </param>
        /// <returns>
        /// The <see cref="IList{RoleTextFills}"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When rulesEngineValidatedField is null.
        /// </exception>
        public virtual IList<RoleTextFills> ConvertToRoleTextFillsList(IValidatedFieldData rulesEngineValidatedField)
        {
            if (rulesEngineValidatedField == null)
            {
                throw new ArgumentNullException("rulesEngineValidatedField");
            }

            // A null VariableTexts is not caught here. ConvertToRoleTextFillList then throws an
            // ArgumentNullException that names variableTexts.
            return this.ConvertToRoleTextFillList(rulesEngineValidatedField.VariableTexts);
        }

        /// <summary>
        /// The convert to role text fill list.
        /// </summary>
        /// <param name="variableTexts">
        /// The variable texts.
        /// </param>
        /// <returns>
        /// The <see cref="IList{RoleTextFills}"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When variableTexts is null.
        /// </exception>
        public virtual IList<RoleTextFills> ConvertToRoleTextFillList(IVariableTextCollection variableTexts)
        {
            if (variableTexts == null)
            {
                throw new ArgumentNullException("variableTexts");
            }

            IList<RoleTextFills> result = new List<RoleTextFills>();

            RoleTextFills converttoRoleTextFills = null;
            // Produces one RoleTextFills per variable text, in enumeration order. An empty
            // collection gives an empty list, never null.
            foreach (var variableText in variableTexts)
            {
                converttoRoleTextFills = this.ConvertToRoleTextFills(variableText);
                result.Add(converttoRoleTextFills);
            }

            return result;
        }

        public virtual ValidatedRouteItem ConvertToValidatedRouteItem(IValidatedRouteItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // RouteStatus is mapped by member name, ignoring case. A source value with no named
            // member makes Enum.GetName return null and Enum.Parse throw ArgumentNullException,
            // and a name absent from the target enum makes Enum.Parse throw ArgumentException.
            return new ValidatedRouteItem
                    {
                        Name = item.Name, 
                        RouteStatus =
                            (RouteStatus)Enum.Parse(typeof(RouteStatus), Enum.GetName(typeof(Data.DataValues.RouteStatus), item.RouteStatus), true), 
                        Fills = this.ConvertToRoleTextFillList(item.VariableTexts)
                    };
        }

        /// <summary>
        /// Builds the same fields as ConvertToValidatedRouteItem and adds IsAllowed.
        /// </summary>
        public virtual ValidatedRouteItem2 ConvertToValidatedRouteItem2(IValidatedRouteItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            var returnValue = new ValidatedRouteItem2
                                  {
                                      Name = item.Name, 
                                      RouteStatus =
                                          (RouteStatus)
                                          Enum.Parse(
                                              typeof(RouteStatus), 
                                              Enum.GetName(typeof(Data.DataValues.RouteStatus), item.RouteStatus), 
                                              true), 
                                      Fills = this.ConvertToRoleTextFillList(item.VariableTexts)
                                  };
            // IsAllowed is copied only when the source has a value; otherwise the property keeps
            // its default.
            if (item.IsAllowed.HasValue)
            {
                returnValue.IsAllowed = item.IsAllowed.Value;
            }

            return returnValue;
        }

        /// <summary>
        /// The convert to text fill list.
        /// </summary>
        /// <param name="vartext">
        /// The variable text.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{TextFill}"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When vartext is null.
        /// </exception>
        public virtual IEnumerable<TextFill> ConvertToTextFillList(IFillInfoCollection vartext)
        {
            if (vartext == null)
            {
                throw new ArgumentNullException("vartext");
            }

            // The result is a fully built list even though it is returned as IEnumerable, so
            // callers can enumerate it more than once. Fill types that ConvertToTextFill does not
            // handle add null entries.
            IList<TextFill> result = new List<TextFill>();

            foreach (var fillItem in vartext)
            {
                result.Add(this.ConvertToTextFill(fillItem));
            }

            return result;
        }

        /// <summary>
        /// The convert to role text fills.
        /// </summary>
        /// <param name="vartext">
        /// The variable text.
        /// </param>
        /// <returns>
        /// The <see cref="RoleTextFills"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When vartext is null.
        /// </exception>
        public virtual RoleTextFills ConvertToRoleTextFills(IVariableText vartext)
        {
            if (vartext == null)
            {
                throw new ArgumentNullException("vartext");
            }

            var result = new RoleTextFills();

            // The variable text is itself enumerable as a collection of fill items, which are
            // converted in order below.
            result.Role = vartext.Role;

            IList<TextFill> textFills = new List<TextFill>();
            foreach (var fillitem in vartext)
            {
                textFills.Add(this.ConvertToTextFill(fillitem));
            }

            result.TextFills = textFills;

            return result;
        }

        /// <summary>
        /// The convert to variable text fill.
        /// </summary>
        /// <param name="fillInfo">
        /// The fill info.
        /// </param>
        /// <returns>
        /// The <see cref="VariableTextFill"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When fillInfo is null.
        /// </exception>
        public virtual VariableTextFill ConvertToVariableTextFill(IFillInfo fillInfo)
        {
            if (fillInfo == null)
            {
                throw new ArgumentNullException("fillInfo");
            }

            var result = new VariableTextFill();
            result.VariableName = fillInfo.VariableName;

            // The answer value type follows the fill's DataType, as worked out in
            // DataValueToAnswerValue.
            result.Value = this.DataValueToAnswerValue(fillInfo);

            return result;
        }

        /// <summary>
        /// The convert to enumeration text fill.
        /// </summary>
        /// <param name="fillInfo">
        /// The fill info.
        /// </param>
        /// <returns>
        /// The <see cref="EnumerationTextFill"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When fillInfo is null.
        /// </exception>
        public virtual EnumerationTextFill ConvertToEnumerationTextFill(IFillInfo fillInfo)
        {
            if (fillInfo == null)
            {
                throw new ArgumentNullException("fillInfo");
            }

            var result = new EnumerationTextFill();

            result.VariableName = fillInfo.VariableName;

            // Requires fillInfo to implement IEnumerationFillInfo. ConvertToTextFill routes only
            // FillType.Enumeration fills here; for any other object the as cast yields null and
            // the property access throws NullReferenceException.
            result.TypeName = (fillInfo as IEnumerationFillInfo).TypeName;
            result.FileName = (fillInfo as IEnumerationFillInfo).FileName;

            // If the conversion yields anything other than an IntegerAnswerValue, the as cast
            // leaves Value null rather than throwing.
            result.Value = this.DataValueToAnswerValue(fillInfo) as IntegerAnswerValue;

            IList<TextFill> textFills = new List<TextFill>();
            // Nested fills go back through ConvertToTextFill, so an enumeration fill can itself
            // contain variable or enumeration fills to any depth.
            foreach (var fillitem in (fillInfo as IEnumerationFillInfo).TextFills)
            {
                textFills.Add(this.ConvertToTextFill(fillitem));
            }

            result.TextFills = textFills;

            return result;
        }

        /// <summary>
        /// The convert to text fill.
        /// </summary>
        /// <param name="fillInfo">
        /// The fill info.
        /// </param>
        /// <returns>
        /// The <see cref="TextFill"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When fillInfo is null.
        /// </exception>
        public virtual TextFill ConvertToTextFill(IFillInfo fillInfo)
        {
            if (fillInfo == null)
            {
                throw new ArgumentNullException("fillInfo");
            }

            TextFill result = null;

            // Only Variable and Enumeration fill types are handled. Any other FillType leaves
            // result null, and null is returned without an exception.
            switch (fillInfo.FillType)
            {
                case Data.Shared.FillType.Variable:
                    result = this.ConvertToVariableTextFill(fillInfo);
                    break;
                case Data.Shared.FillType.Enumeration:
                    result = this.ConvertToEnumerationTextFill(fillInfo);
                    break;
            }

            return result;
        }

        /// <summary>
        /// The data value to answer value.
        /// </summary>
        /// <param name="fillInfo">
        /// The fill info.
        /// </param>
        /// <returns>
        /// The <see cref="BaseAnswerValue"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// When fillInfo is null.
        /// </exception>
        public virtual BaseAnswerValue DataValueToAnswerValue(IFillInfo fillInfo)
        {
            if (fillInfo == null)
            {
                throw new ArgumentNullException("fillInfo");
            }

            FieldDefinitionType fieldDefinition;
            // Boolean is mapped directly. Every other DataType is mapped by name, ignoring case,
            // to FieldDefinitionType, so a DataType name with no match there makes Enum.Parse
            // throw.
            if (fillInfo.DataType == DataType.Boolean)
            {
                fieldDefinition = FieldDefinitionType.Boolean;
            }
            else
            {
                fieldDefinition = (FieldDefinitionType)Enum.Parse(typeof(FieldDefinitionType), Enum.GetName(typeof(DataType), fillInfo.DataType), true);
            }

            return DataContractConvert.DataValueToAnswerValue(fillInfo.Value, fieldDefinition);
        }

        public virtual AnswerStatus ToAnswerStatus(Data.DataValues.AnswerStatus value)
        {
            // Maps by member name and, unlike the route status mapping, without ignoring case, so
            // names must match exactly in both enums.
            return (AnswerStatus)Enum.Parse(typeof(AnswerStatus), Enum.GetName(typeof(Data.DataValues.AnswerStatus), value));
        }
    }
}
