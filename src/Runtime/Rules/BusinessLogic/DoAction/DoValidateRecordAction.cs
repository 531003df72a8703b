/*
 * Validates a record through a rules-engine route engine and converts the engine's validated
 * record into one of several response contract shapes. ExecuteAction(IValidatedFieldsResponse)
 * first obtains the route engine and registers field, block and group filters taken from the
 * action. Then, while holding the engine's lock object, it fetches the validated record and fills
 * status, checks, route items and fields. Which field filler runs depends on the response's
 * runtime type and interfaces: FillFieldResponse21606, FillFieldResponse or FillFieldResponse2,
 * each of which builds per-field objects through FillValidatedField. Most type conversions are
 * forwarded to a shared, replaceable static Implementation object.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using System;
using System.Collections.Generic;
using BlaiseData = PritaNor.Blaise.Data;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	using System.Linq;
	using System.Text;
	using PritaNor.Blaise.Data.Shared;
	using DataContract = Runtime.DataContract;
	using RulesEngine = PritaNor.Blaise.Runtime.RulesEngine;
	using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
	using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
	using PritaNor.Blaise.Runtime.DataContract.Rules;
	using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
	using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
	using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;	
	using PritaNor.Blaise.Runtime.DataConversion;
	using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using ILookupInformation = PritaNor.Blaise.Data.Shared.ILookupInformation;
    using CheckKind = PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.CheckKind;

    /// <summary>
    /// Runs an IValidateRecordAction. Members used here but not declared here, such as Action,
    /// TryCreateDataDataValidator and IsSucceeded, come from the inherited DoAction type, because
    /// the class declares no static imports.
    /// </summary>
    public class DoValidateRecordAction : DoAction<IValidateRecordAction, ValidatedFieldsResponse>, IDoAction2<IValidatedFieldsResponse>, IHasDisalllowLocalservices, IHasUserNamePassword
	{
        /// <summary>
        /// Backing field for Implementation. It is null until the property is first read or
        /// assigned, and because it is static it is shared by every instance of the action.
        /// </summary>
        private static DoValidateRecordActionStaticImplementation _implementation;

        /// <summary>
        /// Creates a default DoValidateRecordActionStaticImplementation lazily on first read. The
        /// internal setter lets code in the assembly swap in another instance, and assigning null
        /// makes the next read create a fresh default. The static conversion wrappers below read
        /// this property on every call, so a replacement affects all later conversions routed
        /// through them.
        /// </summary>
        internal static DoValidateRecordActionStaticImplementation Implementation
        {
            get
            {
                if (_implementation == null)
                {
                    _implementation = new DoValidateRecordActionStaticImplementation();
                }
                return _implementation;
            }
            set
            {
                _implementation = value;
            }
        }

        /// <summary>
        /// Internal, so instances are only created from inside the assembly. The action is handed
        /// to the base, which exposes it as Action.
        /// </summary>
        internal DoValidateRecordAction(IValidateRecordAction action) : base(action) { }

        #region IDoAction2 Members

        /// <summary>
        /// Parameterless entry point: creates a plain ValidatedFieldsResponse, fills it through the
        /// IValidatedFieldsResponse overload and returns it. A failure to create the validator is
        /// reported in the response's result rather than as a missing response.
        /// </summary>
        public override ValidatedFieldsResponse ExecuteAction()
        {
            ValidatedFieldsResponse response = new ValidatedFieldsResponse();
            this.ExecuteAction(response);
            return response;
        }

        /// <summary>
        /// Builds the ValidatedField list for the plain ValidatedFieldsResponse. When
        /// nameToBasicFieldDef is null, every non-null field gets a definition built from its own
        /// name and data type. Otherwise only fields whose name is in the dictionary are kept,
        /// matched case-insensitively because of how ExecuteAction builds it. Example: with
        /// definitions for Age and Name, an engine field AGE is kept with the Age definition, and a
        /// field Income is skipped.
        /// </summary>
        private void FillFieldResponse(RulesEngine.IValidatedRecord validatedRecord, Dictionary<string, BasicFieldDefinition> nameToBasicFieldDef, ValidatedFieldsResponse response)
        {
            ValidatedField currentValidatedField;
            List<ValidatedField> validatedFields = new List<ValidatedField>();
            List<ValidatedParallel> validatedParallels = new List<ValidatedParallel>();

            if (validatedRecord != null)
            {
                BasicFieldDefinition basicFieldDefinition;

                foreach (RulesEngine.IValidatedFieldData rulesEngineValidatedField in validatedRecord.Fields)
                {
                    if (rulesEngineValidatedField != null)
                    {
                        basicFieldDefinition = null;
                        if (nameToBasicFieldDef == null)
                        {
                            basicFieldDefinition = new BasicFieldDefinition(rulesEngineValidatedField.Name, rulesEngineValidatedField.Value.DataType);
                        }
                        else
                        {
                            nameToBasicFieldDef.TryGetValue(rulesEngineValidatedField.Name, out basicFieldDefinition);
                        }

                        if (basicFieldDefinition != null)
                        {
                            currentValidatedField = this.FillValidatedField(rulesEngineValidatedField, validatedRecord, this.Action.State, basicFieldDefinition);
                            validatedFields.Add(currentValidatedField);
                        }
                    }
                }

                // The record's single VariableText collection becomes the response's TextFills.
                // When it is null, TextFills is left untouched.
                if (validatedRecord.VariableText != null)
                {
                    response.TextFills = ConvertToTextFillList(validatedRecord.VariableText);
                }

                // Parallels are copied with name and activity flags only. Unlike FillNonFields,
                // this older shape carries no text fills per parallel.
                foreach (var parallel in validatedRecord.Parallels)
                {
                    var currentValidatedParallel = new ValidatedParallel
                                                       {
                                                           Name = parallel.Name, 
                                                           IsActive = parallel.IsActive, 
                                                           CanBeActive = parallel.CanBeActive
                                                       };

                    validatedParallels.Add(currentValidatedParallel);
                }
            }

            // Both lists are assigned even when the record is null, so the caller then sees empty
            // lists rather than null.
            response.ValidatedFields = validatedFields;
            response.Parallels = validatedParallels;
        }

        /// <summary>
        /// Uses the same field selection as FillFieldResponse, but creates ValidatedField201606
        /// objects and fills them through the interface overload of FillValidatedField, so the
        /// 201606 lookup format can apply. ValidatedFields is assigned only for a non-null record.
        /// Text fills and parallels come from FillNonFields.
        /// </summary>
        private void FillFieldResponse21606(RulesEngine.IValidatedRecord validatedRecord, Dictionary<string, BasicFieldDefinition> nameToBasicFieldDef, ValidatedFieldsResponse201606 response)
        {
            ValidatedField201606 currentValidatedField;
            List<ValidatedField201606> validatedFields = new List<ValidatedField201606>();

            if (validatedRecord != null)
            {
                BasicFieldDefinition basicFieldDefinition;

                foreach (RulesEngine.IValidatedFieldData rulesEngineValidatedField in validatedRecord.Fields)
                {
                    if (rulesEngineValidatedField != null)
                    {
                        basicFieldDefinition = null;
                        if (nameToBasicFieldDef == null)
                        {
                            basicFieldDefinition = new BasicFieldDefinition(rulesEngineValidatedField.Name, rulesEngineValidatedField.Value.DataType);
                        }
                        else
                        {
                            nameToBasicFieldDef.TryGetValue(rulesEngineValidatedField.Name, out basicFieldDefinition);
                        }

                        if (basicFieldDefinition != null)
                        {
                            currentValidatedField = new ValidatedField201606();
                            this.FillValidatedField(rulesEngineValidatedField, validatedRecord, this.Action.State, basicFieldDefinition, currentValidatedField);
                            validatedFields.Add(currentValidatedField);
                        }
                    }
                }

                response.ValidatedFields = validatedFields;
            }

            // This also runs for a null record, so parallels are still set, as an empty list, when
            // the response supports them.
            this.FillNonFields(validatedRecord, response);
        }

        /// <summary>
        /// Fallback filler for responses that are neither ValidatedFieldsResponse201606 nor
        /// ValidatedFieldsResponse. Fields are built as ValidatedField2, but they reach the
        /// response only if it implements IHasValidatedFields2. Otherwise the list is built and not
        /// stored, while FillNonFields still runs.
        /// </summary>
        private void FillFieldResponse2(RulesEngine.IValidatedRecord validatedRecord, Dictionary<string, BasicFieldDefinition> nameToBasicFieldDef, IValidatedFieldsResponse response)
        {
            ValidatedField2 currentValidatedField;
            List<ValidatedField2> validatedFields = new List<ValidatedField2>();

            if (validatedRecord != null)
            {
                BasicFieldDefinition basicFieldDefinition;

                foreach (RulesEngine.IValidatedFieldData rulesEngineValidatedField in validatedRecord.Fields)
                {
                    if (rulesEngineValidatedField != null)
                    {
                        basicFieldDefinition = null;
                        if (nameToBasicFieldDef == null)
                        {
                            basicFieldDefinition = new BasicFieldDefinition(rulesEngineValidatedField.Name, rulesEngineValidatedField.Value.DataType);
                        }
                        else
                        {
                            nameToBasicFieldDef.TryGetValue(rulesEngineValidatedField.Name, out basicFieldDefinition);
                        }

                        if (basicFieldDefinition != null)
                        {
                            currentValidatedField = new ValidatedField2();
                            this.FillValidatedField(rulesEngineValidatedField, validatedRecord, this.Action.State, basicFieldDefinition, currentValidatedField);
                            validatedFields.Add(currentValidatedField);
                        }
                    }
                }

                IHasValidatedFields2 hasValidatedFields2 = response as IHasValidatedFields2;
                if (hasValidatedFields2 != null)
                {
                    hasValidatedFields2.ValidatedFields = validatedFields;
                }
            }

            this.FillNonFields(validatedRecord, response);
        }

        /// <summary>
        /// Fills the non-field parts shared by the 201606 and fallback shapes. These are role-based
        /// text fills for the whole record and, for each parallel, a ValidatedParallel2 with its
        /// own role text fills. Each part is written only if the response implements the matching
        /// interface.
        /// </summary>
        private void FillNonFields(RulesEngine.IValidatedRecord validatedRecord, IValidatedFieldsResponse response)
        {
            List<ValidatedParallel2> validatedParallels = new List<ValidatedParallel2>();

            if (validatedRecord != null)
            {
                // Count is read without a null check. An empty collection leaves the response's
                // TextFills unset.
                if (validatedRecord.VariableTexts.Count > 0)
                {
                    IHasTextFills2 hasTextFills2 = response as IHasTextFills2;

                    if (hasTextFills2 != null)
                    {
                        hasTextFills2.TextFills = Implementation.ConvertToRoleTextFillList(validatedRecord.VariableTexts);
                    }
                }

                foreach (var parallel in validatedRecord.Parallels)
                {
                    var currentValidatedParallel = new ValidatedParallel2
                                                       {
                                                           Name = parallel.Name, 
                                                           IsActive = parallel.IsActive, 
                                                           CanBeActive = parallel.CanBeActive
                                                       };

                    // A parallel whose VariableTexts is null keeps TextFills unset rather than
                    // getting an empty list.
                    if (parallel.VariableTexts != null)
                    {
                        currentValidatedParallel.TextFills = Implementation.ConvertToRoleTextFillList(parallel.VariableTexts);
                    }

                    validatedParallels.Add(currentValidatedParallel);
                }
            }

            // This assignment sits outside the null check on the record, so a null record still
            // yields an empty parallel list.
            IHasParallels2 hasParallels2 = response as IHasParallels2;
            if (hasParallels2 != null)
            {
                hasParallels2.Parallels = validatedParallels;
            }
        }

        /// <summary>
        /// Sets the record-level parts common to all response shapes: compressed data, validation
        /// status, optional checks, rules state with the engine's session id, and an OK result.
        /// Checks stays null unless the action asked for checks and the engine returned a non-null
        /// collection.
        /// </summary>
        private void FillValidatedFieldResponse(RulesEngine.IValidatedRecord validatedRecord, string rulesSessionID, IValidatedFieldsResponse response)
        {
            List<CheckData> checks = null;

            if (validatedRecord != null)
            {
                if (this.Action.IncludeChecks && validatedRecord.Checks != null)
                {
                    checks = DataContractConvert.ToCheckDataList(validatedRecord.Checks);
                }

                response.CompressedData = validatedRecord.CompressedData;
                // Maps between the two ValidationStatus enums by member name. The engine's value
                // is turned into its name and parsed, case-sensitively, into the contract enum, so
                // both enums must declare the same names. A value with no name passes null to
                // Enum.Parse, which throws ArgumentNullException, and an unmatched name throws
                // ArgumentException.
                response.ValidationStatus = (DataContract.Common.BaseEngine.ValidationStatus)Enum.Parse(typeof(DataContract.Common.BaseEngine.ValidationStatus), Enum.GetName(typeof(BlaiseData.Shared.ValidationStatus), validatedRecord.ValidationStatus));
            }

            response.Checks = checks;
            // The engine's session id is written onto the RulesState object now assigned to the
            // response, so the state returned to the client carries the session the engine used.
            response.RulesState = this.Action.State;
            response.RulesState.RuleSessionId = rulesSessionID;
            // OK is set even when the record is null. Failures to create the engine never reach
            // this method; ExecuteAction handles them separately.
            response.GetResult().SetResult(ResultCode.OK);
        }

        /// <summary>
        /// Converts the record's block fields and groups into ValidatedRouteItem lists, each only
        /// when its flag is set. A list that was not requested is assigned as null, not empty.
        /// Nothing is assigned for a null record. ExecuteAction sets each flag from whether the
        /// engine's matching filter has any entries.
        /// </summary>
        private void FillValidatedRouteItems(RulesEngine.IValidatedRecord validatedRecord, bool addBlockFields, bool addGroups, IHasValidatedRouteItems response)
        {
            if (validatedRecord != null)
            {
                List<ValidatedRouteItem> blockFields = null;
                if(addBlockFields)
                {
                    blockFields = new List<ValidatedRouteItem>();
                    foreach (var blockField in validatedRecord.BlockFields)
                    {
                        blockFields.Add(ConvertToValidatedRouteItem(blockField));
                    }
                }

                List<ValidatedRouteItem> groups = null;
                if (addGroups)
                {
                    groups = new List<ValidatedRouteItem>();
                    foreach (var group in validatedRecord.Groups)
                    {
                        groups.Add(ConvertToValidatedRouteItem(group));
                    }
                }

                response.BlockFields = blockFields;
                response.Groups = groups;
            }
        }

        /// <summary>
        /// Twin of FillValidatedRouteItems for the IHasValidatedRouteItems2 shape. It produces
        /// ValidatedRouteItem2 objects and follows the same null rules.
        /// </summary>
        private void FillValidatedRouteItems2(RulesEngine.IValidatedRecord validatedRecord, bool addBlockFields, bool addGroups, IHasValidatedRouteItems2 response)
        {
            if (validatedRecord != null)
            {
                List<ValidatedRouteItem2> blockFields = null;
                if (addBlockFields)
                {
                    blockFields = new List<ValidatedRouteItem2>();
                    foreach (var blockField in validatedRecord.BlockFields)
                    {
                        blockFields.Add(ConvertToValidatedRouteItem2(blockField));
                    }
                }

                List<ValidatedRouteItem2> groups = null;
                if (addGroups)
                {
                    groups = new List<ValidatedRouteItem2>();
                    foreach (var group in validatedRecord.Groups)
                    {
                        groups.Add(ConvertToValidatedRouteItem2(group));
                    }
                }

                response.BlockFields = blockFields;
                response.Groups = groups;
            }
        }

        /// <summary>
        /// Core per-field converter shared by all fillers. It always sets the definition, route
        /// status, edit mode and answer, but sets text fills, category fills and errors only when
        /// the engine has some. The shape of category fills and errors depends on the target type.
        /// An IValidatedField2 gets role-based category fills and ValidationError2 items. A
        /// ValidatedField gets the older CategoryTextFills and ValidationError items. Any other
        /// IValidatedField gets neither.
        /// </summary>
        internal virtual void FillValidatedField(RulesEngine.IValidatedFieldData rulesEngineValidatedField, RulesEngine.IValidatedRecord record, RulesState state, BasicFieldDefinition basicFieldDefinition, IValidatedField currentValidatedField)
        {
            currentValidatedField.FieldDefinition = basicFieldDefinition;

            // Fills stays unset, not empty, when the field has no variable texts.
            if (rulesEngineValidatedField.VariableTexts.Count > 0)
            {
                IList<RoleTextFills> fills = ConvertToRoleTextFillsList(rulesEngineValidatedField);
                currentValidatedField.Fills = fills;
            }

            // This test comes first, so a type that is both IValidatedField2 and ValidatedField
            // takes the newer path.
            var validatedField2 = currentValidatedField as IValidatedField2;
            if (validatedField2 != null)
            {
                if (rulesEngineValidatedField.CategoryTexts.Count > 0)
                {
                    IList<CategoryRoleTextFills> localCategory = new List<CategoryRoleTextFills>();
                    CategoryRoleTextFills localCategoryTextFills = null;

                    foreach (RulesEngine.ICategoryText item in rulesEngineValidatedField.CategoryTexts)
                    {
                        localCategoryTextFills = new CategoryRoleTextFills();
                        localCategoryTextFills.Code = item.Code;
                        localCategoryTextFills.Role = item.Role;
                        localCategoryTextFills.TextFills = ConvertToTextFillList(item);
                        localCategory.Add(localCategoryTextFills);
                    }
                    validatedField2.CategoryFills = localCategory;
                }

                // convert error information
                if (rulesEngineValidatedField.Errors.Count > 0)
                {
                    IList<DataContract.Rules.ValidationErrors.ValidationError2> validationErrors = new List<ValidationError2>();

                    // Errors whose kind GetRunTimeError2 does not map come back as null and are
                    // skipped. The list can therefore be shorter than the engine's error count,
                    // and it can even be empty.
                    foreach (RulesEngine.IFieldError error in rulesEngineValidatedField.Errors)
                    {
                        ValidationError2 validationError = this.GetRunTimeError2(error, record, state);
                        if (validationError != null)
                        {
                            validationErrors.Add(validationError);
                        }
                    }

                    validatedField2.Errors = validationErrors;
                }
            }
            else if (currentValidatedField is ValidatedField)
            {
                if (rulesEngineValidatedField.CategoryTexts.Count > 0)
                {
                    IList<CategoryTextFills> localCategory = new List<CategoryTextFills>();
                    CategoryTextFills localCategoryTextFills = null;

                    foreach (RulesEngine.ICategoryText item in rulesEngineValidatedField.CategoryTexts)
                    {
                        localCategoryTextFills = new CategoryTextFills();
                        localCategoryTextFills.Code = item.Code;
                        localCategoryTextFills.TextFills = ConvertToTextFillList(item);
                        localCategory.Add(localCategoryTextFills);
                    }
                    ((ValidatedField)currentValidatedField).CategoryFills = localCategory;
                }

                // convert error information
                if (rulesEngineValidatedField.Errors.Count > 0)
                {
                    IList<DataContract.Rules.ValidationErrors.ValidationError> validationErrors = new List<ValidationError>();

                    foreach (RulesEngine.IFieldError error in rulesEngineValidatedField.Errors)
                    {
                        ValidationError validationError = this.GetRunTimeError(error, record, state);
                        if (validationError != null)
                        {
                            validationErrors.Add(validationError);
                        }
                    }

                    ((ValidatedField)currentValidatedField).Errors = validationErrors;
                }
            }

            // Route status is mapped by name like ValidationStatus, but with ignoreCase set to
            // true, so names that differ only in case still match. A value with no name still
            // throws.
            currentValidatedField.RouteStatus = (DataContract.Rules.RouteStatus)Enum.Parse(typeof(DataContract.Rules.RouteStatus), Enum.GetName(typeof(BlaiseData.DataValues.RouteStatus), rulesEngineValidatedField.RouteStatus), true);

            currentValidatedField.EditMode = Convert(rulesEngineValidatedField.EditMode);

            if (rulesEngineValidatedField.LookupInformation != null)
            {
                // validatedField2 is null for targets that are not IValidatedField2, and the as
                // operator on null yields null, so those targets fall through to the older
                // IHasLookupInformation format. A target that supports neither interface gets no
                // lookup information.
                IHasLookupInformation201606 hasLookupInformation201606 = validatedField2 as IHasLookupInformation201606;
                if (hasLookupInformation201606 != null)
                {
                    hasLookupInformation201606.LookupInformation = Convert201606(rulesEngineValidatedField.LookupInformation);
                }
                else
                {
                    IHasLookupInformation hasLookupInformation = currentValidatedField as IHasLookupInformation;
                    if (hasLookupInformation != null)
                    {
                        hasLookupInformation.LookupInformation = Convert(rulesEngineValidatedField.LookupInformation);
                    }
                }
            }

            // The answer is built by Implementation from both the engine field and the definition
            // chosen by the calling filler.
            BaseAnswerValue answer = FillAnswerValue(rulesEngineValidatedField, basicFieldDefinition);
            currentValidatedField.Answer = answer;

            // Each property keeps its name. Its value is converted using a field-definition type
            // derived from that value's own data type. When PropertyValues is null,
            // FieldPropertyValues is left unset.
            if (rulesEngineValidatedField.PropertyValues != null)
            {
                var propertyValues = new List<FieldPropertyData>();
                foreach (IPropertyData item in rulesEngineValidatedField.PropertyValues)
                {
                    var propertyDataIn = new FieldPropertyData { Name = item.Name };
                    propertyDataIn.Value = DataContractConvert.DataValueToAnswerValue(item.Value, DataContractConvert.ToFieldDefinitionType(item.Value.DataType));
                    propertyValues.Add(propertyDataIn);
                }

                currentValidatedField.FieldPropertyValues = (propertyValues);
            }
        }

        /// <summary>
        /// Convenience overload that returns a ValidatedField. It rejects a null engine field or
        /// record with ArgumentNullException, then fills a new ValidatedField through the interface
        /// overload, whose type tests decide which category and error shapes it receives.
        /// </summary>
        internal virtual ValidatedField FillValidatedField(RulesEngine.IValidatedFieldData rulesEngineValidatedField, RulesEngine.IValidatedRecord record, RulesState state, BasicFieldDefinition basicFieldDefinition)
        {
            if (rulesEngineValidatedField == null) throw new ArgumentNullException("rulesEngineValidatedField");
            if (record == null) throw new ArgumentNullException("record");

            var pubValidatedField = new ValidatedField();
            this.FillValidatedField(rulesEngineValidatedField, record, state, basicFieldDefinition, pubValidatedField);
            return pubValidatedField;
        }

        /// <summary>
        /// The static wrappers from here down only forward to the current Implementation instance,
        /// so replacing Implementation changes every conversion routed through them.
        /// </summary>
        private static DataContract.Common.BasicFieldDefinition.EditMode Convert(BlaiseData.Shared.EditMode value)
        {
            return Implementation.Convert(value);
        }

        private static LookupInformation Convert(ILookupInformation value)
        {
            return Implementation.Convert(value);
        }

        private static LookupInformation201606 Convert201606(ILookupInformation value)
        {
            return Implementation.Convert201606(value);
        }

        private static BaseAnswerValue FillAnswerValue(RulesEngine.IValidatedFieldData rulesEngineValidatedField, BasicFieldDefinition basicFieldDefinition)
        {
            return Implementation.FillAnswerValue(rulesEngineValidatedField, basicFieldDefinition);
        }

        private static IList<RoleTextFills> ConvertToRoleTextFillsList(RulesEngine.IValidatedFieldData rulesEngineValidatedField)
        {
            return Implementation.ConvertToRoleTextFillsList(rulesEngineValidatedField);
        }

        private static ValidatedRouteItem ConvertToValidatedRouteItem(RulesEngine.IValidatedRouteItem item)
        {
            return Implementation.ConvertToValidatedRouteItem(item);
        }

        private static ValidatedRouteItem2 ConvertToValidatedRouteItem2(RulesEngine.IValidatedRouteItem item)
        {
            return Implementation.ConvertToValidatedRouteItem2(item);
        }

        private static IList<RoleTextFills> ConvertToRoleTextFills(RulesEngine.IVariableTextCollection variableTexts)
        {
            return Implementation.ConvertToRoleTextFillList(variableTexts);
        }

        private static IEnumerable<TextFill> ConvertToTextFillList(RulesEngine.IFillInfoCollection vartext)
        {
            return Implementation.ConvertToTextFillList(vartext);
        }

        /// <summary>
        /// Converts one engine error into the older ValidationError contract. Check errors get full
        /// detail from the record's check, looked up by the error's ErrorIdent. Route and
        /// RangeCheck errors become empty marker objects. Any other kind returns null, which
        /// FillValidatedField drops. The method is virtual, so a subclass can change the mapping.
        /// </summary>
        internal virtual ValidationError GetRunTimeError(RulesEngine.IFieldError error, RulesEngine.IValidatedRecord record, RulesState state)
        {
            // convert error from rule engine to run time
            ValidationError validationError = null;
            switch (error.Kind)
            {
                case RulesEngine.ErrorKind.Check:
                    {
                        CheckValidationError checkValidationError = new CheckValidationError();

                        // CheckName
                        RulesEngine.IValidatedCheck checkData = record.GetCheck(error.ErrorIdent);
                        checkValidationError.BlockTypeName = checkData.BlockTypeName;
                        checkValidationError.Index = checkData.CheckIndex;
                        checkValidationError.Name = checkData.ErrorIdent;

                        // CheckLevel
                        switch (checkData.CheckLevel)
                        {
                            case RulesEngine.CheckLevel.Hard:
                                {
                                    checkValidationError.Kind = CheckKind.Hard;
                                    break;
                                }
                            case RulesEngine.CheckLevel.Soft:
                                {
                                    checkValidationError.Kind = CheckKind.Soft;
                                    break;
                                }
                        }

                        // CheckMessage
                        if (checkData.VariableText != null)
                        {
                            checkValidationError.Message = ConvertToTextFillList(checkData.VariableText);
                        }
                        else
                        {
                            IList<TextFill> textFill = new List<TextFill>();
                            checkValidationError.Message = textFill;
                        }

                        // CheckReference
                        List<string> checkReference = new List<string>();
                        InvolvedField[] involvedFields = new InvolvedField[error.InvolvedFields.Count];
                        for (int i = 0; i < error.InvolvedFields.Count; i++)
                        {
                            RulesEngine.IInvolvedField item = error.InvolvedFields[i];
                            checkReference.Add(item.Name);
                            involvedFields[i] = new InvolvedField() { Name = item.Name, IsVisited = item.IsVisited };
                        }
                        checkValidationError.CheckReference = checkReference;
                        checkValidationError.InvolvedFields = involvedFields;
                        validationError = checkValidationError;
                    }
                    break;
                case RulesEngine.ErrorKind.Route:
                    validationError = new RouteValidationError();
                    break;
                case RulesEngine.ErrorKind.RangeCheck:
                    validationError = new RangeValidationError();
                    break;
            }

            return validationError;
        }

        /// <summary>
        /// Counterpart of GetRunTimeError for the ValidationError2 contract. Here the check is
        /// looked up by the error's CheckName, its Name comes from the check's Name, and the
        /// message is wrapped as role text fills instead of a plain text-fill list. Kinds other
        /// than Check, Route and RangeCheck again return null.
        /// </summary>
        internal virtual ValidationError2 GetRunTimeError2(RulesEngine.IFieldError error, RulesEngine.IValidatedRecord record, RulesState state)
        {
            // convert error from rule engine to run time
            ValidationError2 validationError = null;
            switch (error.Kind)
            {
                case RulesEngine.ErrorKind.Check:
                    {
                        CheckValidationError2 checkValidationError = new CheckValidationError2();

                        // CheckName
                        RulesEngine.IValidatedCheck checkData = record.GetCheck(error.CheckName);
                        checkValidationError.BlockTypeName = checkData.BlockTypeName;
                        checkValidationError.Index = checkData.CheckIndex;
                        checkValidationError.Name = checkData.Name;

                        // CheckLevel
                        switch (checkData.CheckLevel)
                        {
                            case RulesEngine.CheckLevel.Hard:
                                {
                                    checkValidationError.Kind = CheckKind.Hard;
                                    break;
                                }
                            case RulesEngine.CheckLevel.Soft:
                                {
                                    checkValidationError.Kind = CheckKind.Soft;
                                    break;
                                }
                        }

                        // CheckMessage
                        IList<RoleTextFills> checkMessage = new List<RoleTextFills>();
                        if (checkData.VariableText != null)
                        {
                            RoleTextFills fill = new RoleTextFills() { TextFills = ConvertToTextFillList(checkData.VariableText), Role = "Message" };
                            checkMessage.Add(fill);
                        }
                        checkValidationError.Fills = checkMessage;

                        // CheckReference
                        List<string> checkReference = new List<string>();
                        InvolvedField[] involvedFields = new InvolvedField[error.InvolvedFields.Count];
                        for (int i = 0; i < error.InvolvedFields.Count; i++)
                        {
                            RulesEngine.IInvolvedField item = error.InvolvedFields[i];
                            checkReference.Add(item.Name);
                            involvedFields[i] = new InvolvedField() { Name = item.Name, IsVisited = item.IsVisited };
                        }
                        checkValidationError.InvolvedFields = involvedFields;
                        validationError = checkValidationError;
                    }
                    break;
                case RulesEngine.ErrorKind.Route:
                    validationError = new RouteValidationError2();
                    break;
                case RulesEngine.ErrorKind.RangeCheck:
                    validationError = new RangeValidationError2();
                    break;
            }

            return validationError;
        }

        #endregion

        #region IDoAction Members

        /// <summary>
        /// Main flow: obtain the route engine, register filters, then validate and fill the
        /// response while holding the engine's lock. If the engine cannot be created, only the
        /// result code and message are set, and the rest of the response is not touched.
        /// </summary>
        public void ExecuteAction(IValidatedFieldsResponse response)
        {
            RulesEngine.IRouteEngine routeEngine;
            string errorMessage;
            // On success, routeEngine is used for everything below. On failure, only errorCode and
            // errorMessage are read.
            int errorCode = TryCreateDataDataValidator(out routeEngine, out errorMessage, true, true, true);
            if (IsSucceeded(errorCode))
            {
                // create a field filter so we get the fields back we need
                Dictionary<string, BasicFieldDefinition> nameToBasicFieldDef = null;
                // Every non-null definition name is added to the engine's field filter, while the
                // lookup dictionary ignores case and keeps the first definition for each name.
                // Example: Age, AGE and null give two FieldFilter.Add calls but one dictionary
                // entry, Age with its first definition. With no FieldDefinitions the dictionary
                // stays null, which the fillers read as keeping every field.
                if (this.Action.FieldDefinitions != null)
                {
                    nameToBasicFieldDef = new Dictionary<string, BasicFieldDefinition>(StringComparer.OrdinalIgnoreCase);
                    foreach (BasicFieldDefinition item in this.Action.FieldDefinitions)
                    {
                        if (item != null)
                        {
                            routeEngine.FieldFilter.Add(item.Name);

                            if (!nameToBasicFieldDef.ContainsKey(item.Name))
                            {
                                nameToBasicFieldDef.Add(item.Name, item);
                            }
                        }
                    }
                }

                // add filters for blocks and groups
                int blockFiltersCount = 0;
                int groupFiltersCount = 0;

                // Rich filters from IHasRouteItemFilters take precedence over plain names from
                // IHasRouteItemNames, so an action that implements both has only its rich filters
                // applied. The GetIsAllowed setting is copied only when the engine returns a
                // filter object from Add.
                IHasRouteItemFilters hasRouteItemFilters = this.Action as IHasRouteItemFilters;
                if (hasRouteItemFilters != null)
                {
                    if (hasRouteItemFilters.BlockFieldFilter != null)
                    {
                        foreach (RouteItemFilter item in hasRouteItemFilters.BlockFieldFilter)
                        {
                            if (item != null)
                            {
                                RulesEngine.IRouteItemFilter blockFilter = routeEngine.BlockFieldFilter.Add(item.Name);
                                if (blockFilter != null)
                                {
                                    blockFilter.GetIsAllowed = item.GetIsAllowed;
                                }
                            }
                        }
                        // The count is the engine filter's size after the adds. This value, not
                        // the request's size, later decides whether block fields are returned.
                        blockFiltersCount = routeEngine.BlockFieldFilter.Count;
                    }

                    if (hasRouteItemFilters.GroupFilter != null)
                    {
                        foreach (RouteItemFilter item in hasRouteItemFilters.GroupFilter)
                        {
                            if (item != null)
                            {
                                RulesEngine.IRouteItemFilter groupFilter = routeEngine.GroupFilter.Add(item.Name);
                                if (groupFilter != null)
                                {
                                    groupFilter.GetIsAllowed = item.GetIsAllowed;
                                }
                            }
                        }
                        groupFiltersCount = routeEngine.GroupFilter.Count;
                    }
                }
                else
                {
                    // Plain names register filters without any GetIsAllowed setting.
                    IHasRouteItemNames hasRouteItemNames = this.Action as IHasRouteItemNames;
                    if (hasRouteItemNames != null)
                    {
                        if (hasRouteItemNames.BlockFieldNames != null)
                        {
                            foreach (string name in hasRouteItemNames.BlockFieldNames)
                            {
                                routeEngine.BlockFieldFilter.Add(name);
                            }
                            blockFiltersCount = routeEngine.BlockFieldFilter.Count;
                        }

                        if (hasRouteItemNames.GroupNames != null)
                        {
                            foreach (string name in hasRouteItemNames.GroupNames)
                            {
                                routeEngine.GroupFilter.Add(name);
                            }
                            groupFiltersCount = routeEngine.GroupFilter.Count;
                        }
                    }
                }

                // GetValidatedRecord and every read of its result happen under the engine's
                // LockObject, so other code locking the same object cannot run during this span.
                // The filters above are added before the lock is taken.
                lock (routeEngine.LockObject)
                {
                    // The action's DataFormat is mapped by name into the engine enum,
                    // case-sensitively, and throws the same exceptions as the status mapping when
                    // a name is missing.
                    RulesEngine.IValidatedRecord validatedRecord = routeEngine.GetValidatedRecord(this.Action.IncludeChecks,
                        (RulesEngine.DataFormat)Enum.Parse(typeof(RulesEngine.DataFormat), Enum.GetName(typeof(DataFormat), this.Action.DataFormat))
                        );
                    // Record-level parts, including the response's RulesState and result, are
                    // filled before route items and fields.
                    this.FillValidatedFieldResponse(validatedRecord, routeEngine.SessionID, response);

                    // Active mode filtered fields
                    DoGetPrimaryKeyValueAction.SetActiveMode(response, routeEngine);

                    // Route items are produced only when at least one block or group filter
                    // exists. IHasValidatedRouteItems is preferred over IHasValidatedRouteItems2
                    // when a response implements both. Example: starting from empty filters, two
                    // block names and no groups give blockFiltersCount 2 and groupFiltersCount 0,
                    // so BlockFields is filled and Groups is set to null.
                    if(blockFiltersCount > 0 || groupFiltersCount > 0)
                    {
                        IHasValidatedRouteItems validatedRouteItemsResult = response as IHasValidatedRouteItems;
                        IHasValidatedRouteItems2 validatedRouteItems2Result = response as IHasValidatedRouteItems2;
                        if (validatedRouteItemsResult != null)
                        {
                            this.FillValidatedRouteItems(validatedRecord, blockFiltersCount > 0, groupFiltersCount > 0, validatedRouteItemsResult);
                        }
                        else if(validatedRouteItems2Result != null)
                        {
                            this.FillValidatedRouteItems2(validatedRecord, blockFiltersCount > 0, groupFiltersCount > 0, validatedRouteItems2Result);
                        }
                    }

                    // fill the response with the found validated fields
                    if (response is ValidatedFieldsResponse201606)
                    {
                        // The 201606 type is tested before ValidatedFieldsResponse, so a response
                        // of that type always takes this path. Each branch returns, so only one
                        // field filler runs.
                        this.FillFieldResponse21606(validatedRecord, nameToBasicFieldDef, response as ValidatedFieldsResponse201606);
                        return;
                    }
                    if (response is ValidatedFieldsResponse)
                    {
                        this.FillFieldResponse(validatedRecord, nameToBasicFieldDef, response as ValidatedFieldsResponse);
                        return;
                    }

                    // Any other response shape is filled through the interface-based path, where
                    // fields and parallels are set only if the response implements the matching
                    // interfaces.
                    this.FillFieldResponse2(validatedRecord, nameToBasicFieldDef, response);
                }
            }
            else
            {
				// Failure path: the error code and message from creating the validator are copied
				// into the result. Fields, checks and state keep whatever values they already had.
				response.GetResult().SetResult(errorCode);
				response.GetResult().ErrorMessage = errorMessage;
            }
        }

        #endregion
	}
}
