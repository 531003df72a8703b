/*
 * Translates runtime engine objects into the layout render-information model: interview state,
 * base fields, answers, errors and lookup definitions. ExtractDataField is the main path. It first
 * derives a meta value type from the field's FieldDefinitionType, builds either a CategoryField
 * (for enumeration and set) or a plain DataField, then fills special answers, the current value,
 * role texts, edit mode and lookup information, and finally attaches converted errors. The two
 * error shapes, ErrorElement and ErrorElement2, each have their own FillErrors and Convert pair;
 * these differ in that check errors of the second shape carry role texts instead of a message.
 * Several conversions match enum members across namespaces by name, so a source member whose name
 * is absent from the target enum makes Enum.Parse throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using IHasRoleTexts = PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.IHasRoleTexts;
using InvolvedField = PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.InvolvedField;

namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using Data = PritaNor.Blaise.Data;

    internal partial class RenderInformationConvertStaticImplementation
    {
        /// <summary>
        /// This should be called when the state object has altered (questionnaire navigated backwards or forwards) to get a rendering information model
        /// </summary>
        /// <param name="source">interview state</param>
        /// <param name="layoutmodelState">target layout model state</param>
        public virtual void UpdateLayoutModelState(InterviewState source, LayoutModelState layoutmodelState)
        {
            // Copies seven identification and layout-selection values one to one; any other
            // property of the target model keeps whatever value it already had from earlier
            // navigation.
            layoutmodelState.ActiveFieldName = source.CurrentFieldName;
            layoutmodelState.InstrumentName = source.InstrumentName;
            layoutmodelState.InstrumentGuid = source.InstrumentId;
            layoutmodelState.LanguageName = source.LanguageName;
            layoutmodelState.LayoutSetGroupName = source.LayoutSetGroupName;
            layoutmodelState.ActualLayoutSetName = source.ActualLayoutSetName;
            layoutmodelState.ParallelName = source.ParallelName;
        }

        /// <summary>
        /// Converts a base field to a data field for render informatioin
        /// </summary>
        public DataField ExtractDataField(IBaseField baseField, IEnumerable<ErrorElement2> errors)
        {
            // Builds the field from its definition and current answer first, then appends each
            // converted ErrorElement2; a null errors sequence adds nothing.
            DataField retVal = ExtractDataField(baseField);

            FillErrors(retVal, errors);


            return retVal;
        }



        /// <summary>
        /// Converts a base field to a data field for render informatioin
        /// </summary>
        public DataField ExtractDataField(BaseField baseField, IEnumerable<ErrorElement> errors)
        {
            // The cast selects the single-argument IBaseField overload, which does the actual
            // conversion; errors are added afterwards through the ErrorElement overload of
            // FillErrors.
            DataField retVal = ExtractDataField((IBaseField)baseField);

            FillErrors(retVal, errors);


            return retVal;
        }

        /// <summary>
        /// Converts a base field to an DataField for render informatioin
        /// </summary>
        private DataField ExtractDataField(IBaseField baseField)
        {
            // The value type is resolved first because it decides below whether a CategoryField or
            // a plain DataField is created; an unknown FieldDefinitionType, or a field lacking the
            // matching interface, throws here before anything is built.
            Meta.ValueTypes.ValueType baseValueType = ExtractValueType(baseField);

            DataField retVal;

            // Fields that do not implement IHasOrigin are treated as route fields.
            Layout.RenderInformation.ObjectDefinitions.FieldOrigin fieldOrigin = Layout.RenderInformation.ObjectDefinitions.FieldOrigin.Route;
            if (baseField is IHasOrigin)
            {
                // The runtime origin is mapped onto the layout FieldOrigin by member name, so both
                // enums must define the same names; a name missing from the layout enum makes
                // Enum.Parse throw.
                fieldOrigin = (Layout.RenderInformation.ObjectDefinitions.FieldOrigin)Enum.Parse(typeof(Layout.RenderInformation.ObjectDefinitions.FieldOrigin), Enum.GetName(typeof(Runtime.DataContract.DataEntry.FieldOrigin), ((IHasOrigin)baseField).Origin));
            } 

            // The set test compares the meta DataType's integer value with the number of
            // FieldDefinitionType.Set, so it depends on both enums giving that member the same
            // underlying value.
            if (baseValueType.DataType == Meta.ValueTypes.DataType.Enumeration || (int)baseValueType.DataType == (int)FieldDefinitionType.Set)
            {
                CategoryField categoryfield = new CategoryField(baseField.Name, baseValueType, baseField.IsCritical, baseField.IsRequired, fieldOrigin);
                // These definitions supply display texts; the codes and names were already placed
                // in the value type by ExtractValueType.
                IEnumerable<IEnumerationCategory> categoryDefenitions = ExtractCategories(baseField);
                if (categoryDefenitions != null)
                {
                    foreach (IEnumerationCategory codeValue in categoryDefenitions)
                    {
                        // Only codes that already have an entry in Categories receive texts; a
                        // definition whose code has no entry is skipped, not added.
                        if (categoryfield.Categories.ContainsKey(codeValue.Code))
                        {
                            // Role texts take precedence when the category offers them; the single
                            // text from GetText is used only otherwise.
                            if (codeValue is IHasRoleTexts)
                            {
                                FillTextDictionary(((IHasRoleTexts)codeValue).RoleTexts, categoryfield.Categories[codeValue.Code].RoleTexts);
                            }
                            else
                            {
                                categoryfield.Categories[codeValue.Code].Text = codeValue.GetText();
                            }
                        }
                    }
                }

                retVal = categoryfield;
            }
            else
            {
                retVal = new DataField(baseField.Name, baseValueType, baseField.IsCritical, baseField.IsRequired, fieldOrigin);
            }


            // A null AllowedSpecialAnswers adds nothing; otherwise answers are appended in source
            // order without filtering duplicates.
            if (baseField.AllowedSpecialAnswers != null)
            {
                foreach (string answer in baseField.AllowedSpecialAnswers)
                {
                    retVal.SpecialAnswers.Add(answer);
                }
            }

            // The answer is converted according to the field's FieldType and copied into the
            // existing DataValue through Assign, not by replacing that object.
            retVal.DataValue.Assign( ExtractDataValue(baseField));
                
        

            // Field texts go through FillTextDictionary, so for a repeated role only the first
            // text is kept.
            if (baseField.Texts != null)
            {
                FillTextDictionary(baseField.Texts, retVal.RoleTexts);
            }

            // Edit-mode flags are translated bit by bit by the EditMode overload of Convert.
            retVal.EditMode = Convert(baseField.EditMode);

            // Lookup information is optional; when it is absent, LookupInformation keeps its
            // default.
            var temp = baseField.GetLookupInformation();

            if (temp != null)
                retVal.LookupInformation = Convert(temp);

            return retVal;
        }


        /// <summary>
        /// Appends one converted Error per element in sequence order; Convert throws for an unknown
        /// KindOfError, which stops the remaining elements from being added.
        /// </summary>
        private void FillErrors(DataField dataField,IEnumerable<ErrorElement> errors)
        {
            if (errors != null)
            {
                foreach (ErrorElement errorElement in errors)
                {
                    dataField.Errors.Add(Convert(errorElement));
                }
            }
        }
        /// <summary>
        /// Same as the ErrorElement version, but uses the ErrorElement2 overload of Convert, so
        /// check errors bring role texts instead of a single message.
        /// </summary>
        private void FillErrors(DataField dataField, IEnumerable<ErrorElement2> errors)
        {
            if (errors != null)
            {
                foreach (ErrorElement2 errorElement in errors)
                {
                    dataField.Errors.Add(Convert(errorElement));
                }
            }
        }


        /// <summary>
        /// Converts a base field to an DataField for render informatioin
        /// </summary>
        private DataField ExtractDataField(BaseField baseField, bool isQuestion, IEnumerable<ErrorElement> errors)
        {
            // Delegates to the public overload, so errors are already attached before the route
            // status is set.
            DataField retVal = ExtractDataField(baseField,errors);

            if (retVal != null)
            {
                // Questions are marked Ask and all other fields Show.
                retVal.RouteStatus = isQuestion ? Data.DataValues.RouteStatus.Ask : Data.DataValues.RouteStatus.Show;
            }

            return retVal;
        }

  
/// <summary>
/// Extracts the current data value of the field.
/// </summary>
        public IDataValue ExtractDataValue(IBaseField baseField)
        {
            // Reads the raw answer and converts it according to the field's FieldType.
            return ExtractDataValue( baseField.GetBaseAnswer(),baseField.FieldType);                        
        }


        internal FieldDefinitionType Convert(Meta.ValueTypes.DataType dataType)
        {
            // Real is mapped explicitly to Double instead of going through the name match below.
            if (dataType == Meta.ValueTypes.DataType.Real)
            {
                return FieldDefinitionType.Double;
            }
            // Every other DataType is matched to a FieldDefinitionType member by name, ignoring
            // case; Enum.Parse throws if no member of that name exists.
            return (PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.FieldDefinitionType)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.FieldDefinitionType), Enum.GetName(typeof(Meta.ValueTypes.DataType), dataType), true);
        }


        /// <summary>
        /// Gets the data value of an answer of the given data type
        /// </summary>
        public IDataValue ExtractDataValue(BaseAnswerValue answer, Meta.ValueTypes.DataType dataType)
        {
            // Translates the meta DataType to a FieldDefinitionType, so Real answers are extracted
            // as Double, then uses the overload that takes a FieldDefinitionType.
            return ExtractDataValue(answer, Convert(dataType));
                       
        } 
              


        /// <summary>
        /// Converts an IBaseField to a ValueType
        /// </summary>
        private Meta.ValueTypes.ValueType ExtractValueType(IBaseField baseField)
        {
            var fieldType = baseField.FieldType;


            // Each case casts to the matching field interface. If the cast fails, the case breaks
            // out and the method throws ArgumentException. An unhandled FieldDefinitionType throws
            // NotImplementedException from default.
            switch (fieldType)
            {
                case FieldDefinitionType.String:
                    IStringField stringField = baseField as IStringField;
                    if (stringField != null)
                    {
                        // MaxLength is copied only when the field specifies one; otherwise
                        // StringType keeps its own default.
                        StringType retVal = new StringType();

                        // string specific properties
                        if (stringField.MaxLength.HasValue)
                        {
                            ((IStringType)retVal).MaxLength = stringField.MaxLength.Value;
                        }
                        return retVal;
                    }
                    break;

                case FieldDefinitionType.Double:
                    IDoubleField doubleField = baseField as IDoubleField;
                    if (doubleField != null)
                    {
                        RealType retVal = new RealType();

                        // double specific properties
                        IRealType temp = retVal;

                        // Decimals and MaxLength are each copied only when present, through the
                        // IRealType view of the new type.
                        if (doubleField.Decimals.HasValue)
                        {
                            temp.Decimals = doubleField.Decimals.Value;
                        }

                        if (doubleField.MaxLength.HasValue)
                        {
                            temp.MaxLength = doubleField.MaxLength.Value;
                        }

                        // Ranges are created only when the field has at least one. Each runtime
                        // range becomes a meta NumberRange whose minimum and maximum are wrapped
                        // in RangeLimit, in source order. For example, ranges 1–5 and 10–20
                        // produce two NumberRange entries in that order.
                        if (doubleField.Ranges != null && doubleField.Ranges.Count() > 0)
                        {
                            retVal.Ranges = new List<Meta.ValueTypes.NumberRange>();

                            foreach (Runtime.DataContract.Common.Values.ObjectValues.NumberRange runtimeRange in doubleField.Ranges)
                            {
                                Meta.ValueTypes.NumberRange range = new Meta.ValueTypes.NumberRange();
                                range.MaxValue = new RangeLimit(runtimeRange.MaxValue);
                                range.MinValue = new RangeLimit(runtimeRange.MinValue);

                                retVal.Ranges.Add(range);
                            }
                        }
                        return retVal;
                    }
                    break;
                // Date and time carry no extra field settings, so no cast to a field interface is
                // needed.
                case FieldDefinitionType.Date:
                    {
                        return new DateType();
                    }
                case FieldDefinitionType.Time:
                    {
                        return new TimeType();
                    }
                case FieldDefinitionType.Enumeration:
                    IEnumerationField enumerationField = baseField as IEnumerationField;
                    if (enumerationField != null)
                    {
                        EnumerationType retVal = new EnumerationType();

                        // Only the code and name of each category go into the value type;
                        // ExtractDataField fills the texts later.
                        retVal.Categories = ExtractCategories(enumerationField.GetCategories());

                        return retVal;
                    }
                    break;

                case FieldDefinitionType.Classification:
                    IClassificationField classificationField = baseField as IClassificationField;
                    if (classificationField != null)
                    {
                        ClassificationPseudoType retVal = new ClassificationPseudoType();

                        retVal.TypeName = classificationField.MetaDefinitionName;
                        retVal.LibraryFileName = classificationField.LibraryFileName;
                        // Without a RequiredDepth the type's default depth stays in place. Only
                        // the Minimum kind also copies a depth value; Complete and Any copy the
                        // kind alone, and any other kind leaves the default.
                        if (classificationField.RequiredDepth != null)
                        {
                            switch (classificationField.RequiredDepth.Kind)
                            {
                                case Runtime.DataContract.Common.Classification.ClassificationDepthKind.Complete:
                                    retVal.RequiredDepth.Kind = Meta.ValueTypes.ClassificationDepthKind.Complete;
                                    break;
                                case Runtime.DataContract.Common.Classification.ClassificationDepthKind.Minimum:
                                    retVal.RequiredDepth.Kind = Meta.ValueTypes.ClassificationDepthKind.Minimum;
                                    retVal.RequiredDepth.Value = classificationField.RequiredDepth.Value;
                                    break;
                                case Runtime.DataContract.Common.Classification.ClassificationDepthKind.Any:
                                    retVal.RequiredDepth.Kind = Meta.ValueTypes.ClassificationDepthKind.Any;
                                    break;
                            }
                        }

                        return retVal;
                    }
                    break;

                case FieldDefinitionType.Set:
                    ISetField setField = baseField as ISetField;
                    if (setField != null)
                    {
                        SetType retVal = new SetType();

                        // Set members are described by an EnumerationType holding the same code
                        // and name list an enumeration field would get.
                        EnumerationType categories = new EnumerationType();

                        categories.Categories = ExtractCategories(setField.GetCategories());

                        retVal.MemberType = categories;
                        // Cardinality is copied only when the field specifies one.
                        if (setField.Cardinality.HasValue)
                        {
                            ((ISetType)retVal).Cardinality = setField.Cardinality.Value;
                        }
                        return retVal;
                    }
                    break;

                case FieldDefinitionType.Integer:
                    IIntegerField integerField = baseField as Runtime.DataContract.DataEntry.Fields.IIntegerField;
                    if (integerField != null)
                    {
                        IntegerType retVal = new IntegerType();

                        INumberType temp = retVal;

                        if (integerField.MaxLength.HasValue)
                        {
                            temp.MaxLength = integerField.MaxLength.Value;
                        }

                        // Integer ranges are converted in the same way as the double ranges above.
                        if (integerField.Ranges != null && integerField.Ranges.Count() > 0)
                        {
                            retVal.Ranges = new List<Meta.ValueTypes.NumberRange>();

                            foreach (Runtime.DataContract.Common.Values.ObjectValues.NumberRange runtimeRange in integerField.Ranges)
                            {
                                Meta.ValueTypes.NumberRange range = new Meta.ValueTypes.NumberRange();
                                range.MaxValue = new RangeLimit(runtimeRange.MaxValue);
                                range.MinValue = new RangeLimit(runtimeRange.MinValue);

                                retVal.Ranges.Add(range);
                            }
                        }
                        return retVal;
                    }
                    break;

                default:
                    throw new NotImplementedException("Unknown FieldDefinitionType: " + Enum.GetName(typeof(FieldDefinitionType), baseField.FieldType));

            }

            // Reached when a handled FieldDefinitionType's field does not implement the interface
            // its case casts to.
            throw new ArgumentException("Invalid baseField");
        }


        private IEnumerable<IEnumerationCategory> ExtractCategories(IBaseField baseField)
        {
            // Returns the category definitions of enumeration and set fields; any other type, or a
            // failed interface cast, yields null, which the caller checks for.
            var fieldType = baseField.FieldType;

			switch (fieldType)
            {
                case FieldDefinitionType.Enumeration:
                    IEnumerationField enumerationField = baseField as IEnumerationField;
                    if (enumerationField != null)
                    {
                        return enumerationField.GetCategories();
                    }
                    break;

                case FieldDefinitionType.Set:
                    ISetField setField = baseField as ISetField;
                    if (setField != null)
                    {
                        return setField.GetCategories();
                    }

                    break;
            }

            return null;
        }

        private List<Meta.ValueTypes.Category> ExtractCategories(IEnumerable<IEnumerationCategory> enumerationCategories)
        {
            // A null source gives a null list rather than an empty one, so the resulting type's
            // Categories is null.
            if (enumerationCategories == null)
            {
                return null;
            }

            List<Meta.ValueTypes.Category> retVal = new List<Meta.ValueTypes.Category>();

            foreach (IEnumerationCategory enumCategory in enumerationCategories)
            {
                // Each category keeps its code and name, in source order; texts are not copied
                // here.
                Meta.ValueTypes.Category item = new Meta.ValueTypes.Category();

                item.Code = enumCategory.Code;
                item.Name = enumCategory.Name;

                retVal.Add(item);
            }

            return retVal;

        }

        /// <summary>
        /// Adds the role texts to the target dictionary. Roles that are empty or already present are skipped.
        /// </summary>
        /// <param name="roleTexts">source</param>
        /// <param name="dic">target</param>
        private void FillTextDictionary(IEnumerable<RoleText> roleTexts, Dictionary<string, string> dic)
        {
            if (roleTexts != null)
            {
                foreach (RoleText roleText in roleTexts)
                {
                    // Null entries and empty roles are skipped, and the first text for a role
                    // wins. For example, entries with roles A, B, A fill only A and B, and A keeps
                    // its first text.
                    if (roleText != null && !string.IsNullOrEmpty(roleText.Role) && !dic.ContainsKey(roleText.Role))
                    {

                        dic.Add(roleText.Role, roleText.Text);
                    }
                }
            }
        }


        public Data.Shared.EditMode Convert(Runtime.DataContract.Common.BasicFieldDefinition.EditMode value)
        {
            // Starts from Default and ORs in each target flag only when all of its bits are set in
            // the source. ShowDefault together with StartDefault yields both flags; any other
            // source bits are dropped.
            Data.Shared.EditMode editMode = Data.Shared.EditMode.Default;

            if ((Runtime.DataContract.Common.BasicFieldDefinition.EditMode.ShowDefault & value) == Runtime.DataContract.Common.BasicFieldDefinition.EditMode.ShowDefault)
            {
                editMode |= Data.Shared.EditMode.ShowDefault;
            }
            if ((Runtime.DataContract.Common.BasicFieldDefinition.EditMode.StartDefault & value) == Runtime.DataContract.Common.BasicFieldDefinition.EditMode.StartDefault)
            {
                editMode |= Data.Shared.EditMode.StartDefault;
            }


            return editMode;
        }

        public Layout.RenderInformation.Error Convert(ErrorElement errorElement)
        {
            Error retVal = new Error();
            // Route and Runtime errors carry only a kind; Check and Range errors also copy
            // details. An unknown kind throws InvalidOperationException.
            switch (errorElement.KindOfError)
            {
                case KindOfError.Route:
                    retVal.ErrorKind = ErrorKind.Route;
                    break;
                case KindOfError.Runtime:
                    retVal.ErrorKind = ErrorKind.EngineError;
                    break;
                case KindOfError.Check:
                    var checkErrorElement = errorElement as CheckErrorElement;
                    // Check errors are reported as Signal, and their name, message and involved
                    // fields are copied.
                    if (checkErrorElement.Severity == CheckSeverity.InRange)
                    {
                        retVal.ErrorKind = ErrorKind.Signal;
                    }
                    else
                    {
                        retVal.ErrorKind = ErrorKind.Signal;
                    }
                    retVal.Name = checkErrorElement.Name;
                    retVal.Message = checkErrorElement.Message;
                    if (checkErrorElement.InvolvedFields != null)
                    {
                        foreach (InvolvedField field in checkErrorElement.InvolvedFields)
                        {
                            // InvolvedFields.Add returns the new entry, whose IsVisited is then
                            // set from the source field.
                            retVal.InvolvedFields.Add(field.Name).IsVisited = field.IsVisited;
                        }
                    }

                    break;
                case KindOfError.Range:
                    retVal.ErrorKind = ErrorKind.RangeCheck;

                    // The out-of-range value is turned into text; a null value appends nothing,
                    // leaving only the prefix.
                    retVal.Message = "A range error occurred: " + ExtractBaseObjectStringValue(((RangeErrorElement)errorElement).OutOfRangeValue);

                    break;
                default:
                    throw new InvalidOperationException("Unknown error type: " + Enum.GetName(typeof(KindOfError), errorElement.KindOfError));
            }
            return retVal;
        }

        /// <summary>
        /// Same mapping as the ErrorElement version, except that check errors copy role texts
        /// instead of a message.
        /// </summary>
        public Layout.RenderInformation.Error Convert(ErrorElement2 errorElement)
        {
            Error retVal = new Error();
            switch (errorElement.KindOfError)
            {
                case KindOfError.Route:
                    retVal.ErrorKind = ErrorKind.Route;
                    break;
                case KindOfError.Runtime:
                    retVal.ErrorKind = ErrorKind.EngineError;
                    break;
                case KindOfError.Check:
                    var checkErrorElement = errorElement as CheckErrorElement2;
                    if (checkErrorElement.Severity == CheckSeverity.InRange)
                    {
                        retVal.ErrorKind = ErrorKind.Signal;
                    }
                    else
                    {
                        retVal.ErrorKind = ErrorKind.Signal;
                    }
                    retVal.Name = checkErrorElement.Name;
                    if (checkErrorElement.RoleTexts != null)
                    {
                        foreach (RoleText roleText in checkErrorElement.RoleTexts)
                        {
                            // Entries with an empty role are skipped. The indexer overwrites, so
                            // for a repeated role the last text wins, unlike in
                            // FillTextDictionary.
                            if (!String.IsNullOrEmpty(roleText.Role))
                                retVal.RoleTexts[roleText.Role] = roleText.Text;
                        }
                    }
                    if (checkErrorElement.InvolvedFields != null)
                    {
                        foreach (InvolvedField field in checkErrorElement.InvolvedFields)
                        {
                            retVal.InvolvedFields.Add(field.Name).IsVisited = field.IsVisited;
                        }
                    }

                    break;
                case KindOfError.Range:
                    retVal.ErrorKind = ErrorKind.RangeCheck;

                    // Same range handling as the ErrorElement version, but the value is read from
                    // RangeErrorElement2.
                    retVal.Message = "A range error occurred: " + ExtractBaseObjectStringValue(((RangeErrorElement2)errorElement).OutOfRangeValue);

                    break;
                default:
                    throw new InvalidOperationException("Unknown error type: " + Enum.GetName(typeof(KindOfError), errorElement.KindOfError));
            }
            return retVal;
        }


        private string ExtractBaseObjectStringValue(BaseObjectValue baseObjectValue)
        {
            if (baseObjectValue == null)
            {
                return null;
            }

            // Formats each known value type with ToString, whose output follows the current
            // culture; dates use ToShortDateString. An unknown DataType throws.
            switch (baseObjectValue.DataType)
            {
                case ValueDataType.String:
                    return ((StringObjectValue)baseObjectValue).Value;
                case ValueDataType.Integer:
                    return ((IntegerObjectValue)baseObjectValue).Value.ToString();
                case ValueDataType.Decimal:
                    return ((DecimalObjectValue)baseObjectValue).Value.ToString();
                case ValueDataType.Date:
                    return ((DateObjectValue)baseObjectValue).Value.ToShortDateString();
                case ValueDataType.Time:
                    return ((TimeObjectValue)baseObjectValue).Value.ToString();
                case ValueDataType.ListOfIntegers:

                    // Appends each integer followed by a comma and space, then cuts the last two
                    // characters. For example, 3, 7, 12 become "3, 7, 12, " and then "3, 7, 12";
                    // an empty list stays an empty string.
                    string retVal = string.Empty;
                    List<int> ints = new List<int>(((ListOfIntegersObjectValue)baseObjectValue).Value);

                    ints.ForEach(i => retVal += i + ", ");

                    if (retVal.Length > 0)
                    {
                        retVal = retVal.Substring(0, retVal.Length - 2);
                    }

                    return retVal;
                default:
                    throw new InvalidOperationException("Unknown BaseObjectValue dataType: " + Enum.GetName(typeof(ValueDataType), baseObjectValue.DataType));
            }
        }

        /// <summary>
        /// Converts an ILookupInformation to ILookupInformation
        /// </summary>
        /// <param name="value">engine lookup information</param>
        public Data.Shared.ILookupInformation Convert(Runtime.DataContract.Common.BaseEngine.ILookupInformation value)
        {
            // A null source yields null, so the field's LookupInformation becomes null.
            if (value == null)
                return null;

            // The data model file, external data file and return field are copied directly; key
            // assignments and the field filter are added only when present.
            LookupInformation retVal = new LookupInformation() { UsedDatamodelFileName = value.UsedDatamodelFileName, ExternalDataFileName = value.ExternalDataFileName, ReturnField = value.ReturnField };

            // A null KeyAssignments leaves the target's default; otherwise each assignment is
            // converted in order.
            if (value.KeyAssignments != null)
            {
                List<IKeyAssignment> ass = new List<IKeyAssignment>();

                foreach (var k in value.KeyAssignments)
                {
                    ass.Add(Convert(k));
                }

                retVal.KeyAssignments = ass;
            }

            // The field filter is taken only when the engine object also implements
            // IHasFieldFilter.
            var withFilter = value as IHasFieldFilter;
            if (withFilter != null)
            {
                retVal.FieldFilter = withFilter.FieldFilter;
            }

            return retVal;
        }

        private IKeyAssignment Convert(Runtime.DataContract.Common.BaseEngine.KeyAssignment value)
        {
            // A null assignment converts to null and is still added to the caller's list.
            if (value == null)
                return null;

            KeyAssignment retVal = new KeyAssignment() { KeyName = value.KeyName };

            // Start-value fields are converted one by one, keeping their order.
            if (value.StartValueFields != null)
            {
                List<IFieldData> fields = new List<IFieldData>();

                foreach (var f in value.StartValueFields)
                {
                    fields.Add(Convert(f));
                }

                retVal.StartValueFields = fields;
            }

            return retVal;
        }

        private IFieldData Convert(Runtime.DataContract.Common.BaseEngine.FieldData value)
        {


            // Takes the name from the field definition and converts the answer with that
            // definition's FieldType, the same conversion ExtractDataValue applies to a field's
            // own answer.
            return new FieldData() { Name = value.BasicFieldDefinition.Name, Value = ExtractDataValue(value.Answer, value.BasicFieldDefinition.FieldType) };
        }
    }
}
