/*
 * Builds the data-contract view of a page's route from its render definitions, and converts
 * validation errors into layout error objects. Each ExtractRouteItems* method walks a sequence of
 * route item definitions and hands each one to the matching ExtractRouteItem* method. That method
 * turns a group into a group contract, recursing into the group's children, and turns a field into
 * a rich field built from the render state and the validated field with the same name. The
 * families differ only in the contract types they produce, the field factory they call, and
 * whether a null validated-field dictionary is allowed. The same renderState, validated-field
 * dictionary, resolver and culture are passed unchanged through every level of the recursion.
 * AddErrors stands apart from the route methods here and appends one layout Error per validation
 * error to a target collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Data.DataValues;

using PritaNor.Blaise.Runtime.DataContract.Common.State;


namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    public static partial class InterviewPageHelper
    {
        #region Error elements

		/// <summary>
		/// Translates each validation error into an Error and appends it to targetErrors, resolving
		/// check texts through definitionResolver in languageName. A null errors sequence adds
		/// nothing. An empty sequence also adds nothing. valueType and ci are used only for
		/// out-of-range errors, and ci is also used to format check role texts.
		/// </summary>
		private static void AddErrors(IEnumerable<PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.ValidationError2> errors, string languageName, DefinitionResolver definitionResolver, ErrorCollection targetErrors, System.Globalization.CultureInfo ci, PritaNor.Blaise.Meta.ValueTypes.ValueType valueType)
        {
            if (errors != null)
            {
                foreach (PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.ValidationError2 error in errors)
                {
                    // A new Error is created for each input error and added at the end even if no
                    // case below matches its kind, so unmatched kinds still add an Error with only
                    // its default values.
                    Error e = new Error();
                    switch (error.KindOfError)
                    {
                        // An unresolved error is shown as a route error whose message is a fixed
                        // text-key markup string, not resolved text.
                        case PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.KindOfValidationError.Unresolved:
                            e.ErrorKind = ErrorKind.Route;
                            e.Message = "<text key=txtAnswerRequired>";
                            break;
                        case PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.KindOfValidationError.Check:
                            // Check errors carry extra data (name, involved fields, fills, block
                            // type and index) that the base error type does not expose, so the
                            // cast is needed to reach it.
                            PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.CheckValidationError2 checkError = error as PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.CheckValidationError2;
                            // A check whose Kind is Check becomes a Check error, and any other
                            // Kind becomes a Signal.
                            e.ErrorKind = checkError.Kind == PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.CheckKind.Check ? PritaNor.Blaise.Layout.RenderInformation.ErrorKind.Check : PritaNor.Blaise.Layout.RenderInformation.ErrorKind.Signal;
                            e.Name = checkError.Name;
                            
							// Involved fields are copied only when the array is non-null and
							// non-empty, and each keeps its visited flag.
							if (checkError.InvolvedFields != null && checkError.InvolvedFields.Length > 0)
							{
								foreach(PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.InvolvedField involvedField in checkError.InvolvedFields)
								{
									// Add returns the new entry, so the visited flag is set on the
									// entry that was just created for this field name.
									e.InvolvedFields.Add(involvedField.Name).IsVisited = involvedField.IsVisited;
								}
							}

                            // The check definition supplies the role texts. When it cannot be
                            // resolved, the error gets a placeholder message instead of texts.
                            PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.CheckDefinition3 checkDefinition = definitionResolver.GetCheckDefinition(checkError);
                            if (checkDefinition != null)
                            {
                                // Fills are grouped so that each role's text can be given only the
                                // fill values that belong to that role, looked up by role name
                                // below.
                                Dictionary<string, FillValueDictionary> fillDictionary = CreateSearchDictionary(checkError.Fills);
								
								if (checkDefinition.RoleTexts != null)
								{
									foreach (PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.RoleTextDefinition2 roleTextProduct in checkDefinition.RoleTexts)
									{
										// Role texts with a null or empty role are skipped,
										// because the role is both the lookup key for fills and
										// the key in e.RoleTexts.
										if (!string.IsNullOrEmpty(roleTextProduct.Role))
										{
											
											// Stays null when no fills exist for this role, so the
											// text is resolved without fill values.
											FillValueDictionary fillDictionaryProduct = null;
												
											if (fillDictionary.ContainsKey(roleTextProduct.Role))
											{
												fillDictionaryProduct = fillDictionary[roleTextProduct.Role];
											}
											
											string roleTextString = GetTextFromLanguageTexts(roleTextProduct.LanguageTexts, languageName, fillDictionaryProduct, definitionResolver, ci);
											// A null result leaves the role out of e.RoleTexts
											// entirely, rather than storing a null text.
											if (roleTextString != null)
											{
												// The indexer assignment means that if two role
												// texts share a role, the later one overwrites the
												// earlier one.
												e.RoleTexts[roleTextProduct.Role] = roleTextString;
											}
										}
									}
								}
                            }
                            else
                            {
                                // With no definition, the message names the check's block type and
                                // index, for example BlockTypeName "Person" and Index 3 give
                                // "?Person<3>?".
                                e.Message = string.Format("?{0}<{1}>?", checkError.BlockTypeName, checkError.Index);
                            }
                            break;
                        case PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors.KindOfValidationError.FieldOutOfRange:
                            e.ErrorKind = PritaNor.Blaise.Layout.RenderInformation.ErrorKind.RangeCheck;
                            // The range message comes from the system text that describes the
                            // allowed answers for valueType in culture ci. When that text is null,
                            // a fixed English message is used instead.
                            PritaNor.Blaise.Layout.TextMarkup.SystemText systemText = PritaNor.Blaise.Layout.Controls.SystemTexts.GetAnswerInfoSystemText(valueType, ci);
                            e.Message = systemText != null ? systemText.ToString() : "Answer out of range";
                            break;
                    }

                    targetErrors.Add(e);
                }
            }
        }

		#endregion
		
		#region
		
        /// <summary>
        /// Converts a sequence of route item definitions into an array of RouteItem contracts,
        /// keeping their order. A null input returns null and an empty input returns an empty
        /// array. Any lookup failure in ExtractRouteItem propagates as an ArgumentException.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem[] ExtractRouteItems(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem>();
            foreach (var routeItem in routeItems)
            {
                // Null results would be dropped, so the output can be shorter than the input,
                // though the shown ExtractRouteItem either returns an item or throws.
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem processedRouteItem = ExtractRouteItem(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Maps one definition to a Group or a RichField. Groups recurse through ExtractRouteItems
        /// with the same arguments, so nested groups build a matching tree. Fields require an entry
        /// both in renderState.Fields and in validatedFieldDictionary, and the dictionary must not
        /// be null here.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem ExtractRouteItem(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            int index;
            if (routeItem is PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition)
            {
                // The group's runtime state, including its route status, is found by name in
                // renderState.Groups. A definition without a matching group is treated as an
                // error.
                index = renderState.Groups.IndexOf(routeItem.Name);
                if (index < 0)
                    throw new System.ArgumentException("Cannot find group " + routeItem.Name);

                PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems((routeItem as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition).RouteItems, renderState, validatedFieldDictionary, definitionResolver, ci)
                };
                // The two RouteStatus enums are different types, so the value is converted by
                // name: the name of the data-layer value is parsed into the contract enum. This
                // works only while both enums share member names. If the value has no name,
                // GetName returns null and Enum.Parse throws.
                ret.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), renderState.Groups[index].RouteStatus));
                return ret;
            }
            else
            {
                index = renderState.Fields.IndexOf(routeItem.Name);
                // Both lookups must succeed. A field that was rendered but not validated, or
                // validated but not rendered, fails the whole extraction.
                if (index < 0 || !validatedFieldDictionary.ContainsKey(routeItem.Name))
                    throw new System.ArgumentException("Cannot find field " + routeItem.Name);

                var validatedField = validatedFieldDictionary[routeItem.Name];
                // The base field is built without role texts (last argument false), and the errors
                // come from the validated field's errors in the page language.
                var richField = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.RichField
                {
                    BaseField = CreateField(renderState.Fields[index], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, false),
                    Errors = ConvertToErrorElementList(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci)
                };
                // The route status is copied directly from the validated field. Only groups need
                // the enum conversion.
                richField.RouteStatus = validatedField.RouteStatus;
                return richField;
            }
        }

		#endregion

		#region
		
        /// <summary>
        /// Same walk as ExtractRouteItems but produces RouteItem2 contracts and threads
        /// addRoleTexts down through every nested group, so one flag controls role texts for the
        /// whole subtree.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem2[] ExtractRouteItems2(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci, bool addRoleTexts)
        {
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem2> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem2>();
            foreach (var routeItem in routeItems)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem2 processedRouteItem = ExtractRouteItem2(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci, addRoleTexts);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Same walk producing RouteItem3 contracts. Unlike the first two families,
        /// validatedFieldDictionary may be null here, and ExtractRouteItem3 then builds fields
        /// without validation data.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem3[] ExtractRouteItems3(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
		{
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem3> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem3>();
            foreach (var routeItem in routeItems)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem3 processedRouteItem = ExtractRouteItem3(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Same walk producing RouteItem201511 contracts, one per definition, in input order. A
        /// null input returns null.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201511[] ExtractRouteItems201511(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201511> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201511>();
            foreach (var routeItem in routeItems)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201511 processedRouteItem = ExtractRouteItem201511(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Same walk producing RouteItem201603 contracts, one per definition, in input order. A
        /// null input returns null.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201603[] ExtractRouteItems201603(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201603> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201603>();
            foreach (var routeItem in routeItems)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201603 processedRouteItem = ExtractRouteItem201603(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Same walk producing RouteItem201606 contracts, delegating each item to
        /// ExtractRouteItem201606.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201606[] ExtractRouteItems201606(IEnumerable<PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition> routeItems, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            if (routeItems == null)
                return null;

            List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201606> processedRouteItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201606>();
            foreach (var routeItem in routeItems)
            {
                PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201606 processedRouteItem = ExtractRouteItem201606(routeItem, renderState, validatedFieldDictionary, definitionResolver, ci);
                if (processedRouteItem != null)
                    processedRouteItems.Add(processedRouteItem);
            }

            return processedRouteItems.ToArray();
        }

        /// <summary>
        /// Like ExtractRouteItem but builds Group2 and RichField2. The caller's addRoleTexts
        /// decides whether CreateField includes role texts, and field errors go through
        /// ConvertToErrorElementList2. A null validatedFieldDictionary is not allowed here.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem2 ExtractRouteItem2(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci, bool addRoleTexts)
        {
            int index;
            if (routeItem is PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition)
            {
                index = renderState.Groups.IndexOf(routeItem.Name);
                if (index < 0)
                    throw new System.ArgumentException("Cannot find group " + routeItem.Name);

                PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group2 ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group2
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems2((routeItem as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition).RouteItems, renderState, validatedFieldDictionary, definitionResolver, ci, addRoleTexts)
                };
                // The status is converted by name between the data-layer and contract RouteStatus
                // enums, as in ExtractRouteItem.
                ret.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), renderState.Groups[index].RouteStatus));
                return ret;
            }
            else
            {
                index = renderState.Fields.IndexOf(routeItem.Name);
                // The field must exist in both renderState.Fields and validatedFieldDictionary,
                // otherwise an ArgumentException names the field.
                if (index < 0 || !validatedFieldDictionary.ContainsKey(routeItem.Name))
                    throw new System.ArgumentException("Cannot find field " + routeItem.Name);

                var validatedField = validatedFieldDictionary[routeItem.Name];
                var richField = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.RichField2
                {
                    BaseField = CreateField(renderState.Fields[index], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, addRoleTexts),
                    Errors = ConvertToErrorElementList2(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci)
                };
                richField.RouteStatus = validatedField.RouteStatus;
                return richField;
            }
        }

		#endregion
		
		#region
		
        /// <summary>
        /// Builds Group3 or RichField3. Role texts are always requested (CreateField2 gets true).
        /// When validatedFieldDictionary is null, a field only has to exist in renderState.Fields,
        /// and its Errors and RouteStatus keep their defaults.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem3 ExtractRouteItem3(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            int index;
            if (routeItem is PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition)
            {
                index = renderState.Groups.IndexOf(routeItem.Name);
                if (index < 0)
                    throw new System.ArgumentException("Cannot find group " + routeItem.Name);

                PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group3 ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group3
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems3((routeItem as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition).RouteItems, renderState, validatedFieldDictionary, definitionResolver, ci)
                };
                // The status is converted by name between the data-layer and contract RouteStatus
                // enums, as in the other families.
                ret.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), renderState.Groups[index].RouteStatus));
                return ret;
            }
            else
            {
                index = renderState.Fields.IndexOf(routeItem.Name);
                // The dictionary lookup is checked only when a dictionary was supplied. A null
                // dictionary means no validation data, not a missing field.
                if (index < 0 || (validatedFieldDictionary != null && !validatedFieldDictionary.ContainsKey(routeItem.Name)))
                    throw new System.ArgumentException("Cannot find field " + routeItem.Name);

                // A null dictionary yields a null validated field, which is passed on to
                // CreateField2 as it is.
                var validatedField = validatedFieldDictionary != null ? validatedFieldDictionary[routeItem.Name] : null;

                var richField = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.RichField3()
                {
                    BaseField = CreateField2(renderState.Fields[index], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, true)
                };
                // Errors and route status are set only when validation data exists for the field.
                if(validatedField != null)
                {
                    richField.Errors = ConvertToErrorElementList2(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci);
                    richField.RouteStatus = validatedField.RouteStatus;
                }
                return richField;
            }
        }

		#endregion		

		#region
		
        /// <summary>
        /// Same rules as ExtractRouteItem3 but builds Group201511 and RichField201511, with the
        /// base field from CreateField201511 with role texts requested.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201511 ExtractRouteItem201511(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            int index;
            if (routeItem is PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition)
            {
                index = renderState.Groups.IndexOf(routeItem.Name);
                if (index < 0)
                    throw new System.ArgumentException("Cannot find group " + routeItem.Name);

                PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group201511 ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group201511
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems201511((routeItem as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition).RouteItems, renderState, validatedFieldDictionary, definitionResolver, ci)
                };
                // The status is converted by name between the two RouteStatus enums, so both must
                // keep matching member names.
                ret.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), renderState.Groups[index].RouteStatus));
                return ret;
            }
            else
            {
                index = renderState.Fields.IndexOf(routeItem.Name);
                // The dictionary lookup is enforced only when a dictionary is given. Otherwise the
                // field only has to be present in the render state.
                if (index < 0 || (validatedFieldDictionary != null && !validatedFieldDictionary.ContainsKey(routeItem.Name)))
                    throw new System.ArgumentException("Cannot find field " + routeItem.Name);

                var validatedField = validatedFieldDictionary != null ? validatedFieldDictionary[routeItem.Name] : null;

                var richField = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.RichField201511()
                {
                    BaseField = CreateField201511(renderState.Fields[index], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, true)
                };
                // Without validation data, the field keeps its default Errors and RouteStatus.
                if(validatedField != null)
                {
                    richField.Errors = ConvertToErrorElementList2(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci);
                    richField.RouteStatus = validatedField.RouteStatus;
                }
                return richField;
            }
        }

		#endregion		

		#region
		
        /// <summary>
        /// Same rules as ExtractRouteItem3 but builds Group201603 and RichField201603, with the
        /// base field from CreateField201603 with role texts requested.
        /// </summary>
        private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem201603 ExtractRouteItem201603(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RouteItemDefinition routeItem, RenderState renderState, Dictionary<string, PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> validatedFieldDictionary, DefinitionResolver definitionResolver, System.Globalization.CultureInfo ci)
        {
            int index;
            if (routeItem is PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition)
            {
                index = renderState.Groups.IndexOf(routeItem.Name);
                if (index < 0)
                    throw new System.ArgumentException("Cannot find group " + routeItem.Name);

                PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group201603 ret = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group201603
                {
                    Name = routeItem.Name,
                    RouteItems = ExtractRouteItems201603((routeItem as PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.GroupDefinition).RouteItems, renderState, validatedFieldDictionary, definitionResolver, ci)
                };
                // The status is converted by name between the two RouteStatus enums, so both must
                // keep matching member names.
                ret.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), renderState.Groups[index].RouteStatus));
                return ret;
            }
            else
            {
                index = renderState.Fields.IndexOf(routeItem.Name);
                // The dictionary lookup is enforced only when a dictionary is given. Otherwise the
                // field only has to be present in the render state.
                if (index < 0 || (validatedFieldDictionary != null && !validatedFieldDictionary.ContainsKey(routeItem.Name)))
                    throw new System.ArgumentException("Cannot find field " + routeItem.Name);

                var validatedField = validatedFieldDictionary != null ? validatedFieldDictionary[routeItem.Name] : null;

                var richField = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.RichField201603()
                {
                    BaseField = CreateField201603(renderState.Fields[index], validatedField, renderState.LayoutModelState.LanguageName, definitionResolver, true)
                };
                // Errors use the second error converter, like the other later families, and are
                // set only when validation data exists.
                if(validatedField != null)
                {
                    richField.Errors = ConvertToErrorElementList2(validatedField.Errors, renderState.LayoutModelState.InstrumentGuid, renderState.LayoutModelState.LanguageName, definitionResolver, ci);
                    richField.RouteStatus = validatedField.RouteStatus;
                }
                return richField;
            }
        }

		#endregion		
    }	
}
