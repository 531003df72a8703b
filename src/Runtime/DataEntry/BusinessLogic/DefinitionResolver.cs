/*
 * Resolves the category and check definitions one instrument page needs with a single batched
 * request. The constructor walks validated fields, their category and check-error fills, block
 * fields, groups, parallels and data-model fills. It collects distinct enumeration fills and check
 * errors under case-insensitive string keys. It then calls GetDefinitions4 once and indexes the
 * returned definitions under keys built by the same helpers. GetCheckDefinition and
 * GetCategoryDefinition rebuild those keys from an error or fill value, so both sides of every
 * lookup must be formatted identically.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataContract.Rules.ValidationErrors;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    internal class DefinitionResolver
    {
        /// <summary>
        /// Both dictionaries stay null when nothing was requested or the response omitted that
        /// list; the lookup methods treat null as no match.
        /// </summary>
        private Dictionary<string, CategoryDefinition2> _categoryDefinitions;
        private Dictionary<string, CheckDefinition3> _checkDefinitions;

        /// <summary>
        /// Builds the check key as block type, a dot, then the local name, or the bare name when
        /// there is no block type; block TPerson and name AgeCheck give TPerson.AgeCheck.
        /// </summary>
        private static string GetCheckKey(string blockTypeName, string localName)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(blockTypeName))
            {
                sb.Append(blockTypeName);
                sb.Append('.');
            }
            sb.Append(localName);

            return sb.ToString();
        }

        /// <summary>
        /// Builds the category key as file name and '!', then type name, ':' and code, dropping the
        /// file part when it is empty; file lib, type TColor and code 2 give lib!TColor:2.
        /// </summary>
        private static string GetCategoryKey(string fileName, string typeName, int code)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(fileName))
            {
                sb.Append(fileName);
                sb.Append('!');
            }
            sb.Append(typeName);
            sb.Append(':');
            sb.Append(code);

            return sb.ToString();
        }

        /// <summary>
        /// Only answers with Normal status carry a code; any other status yields an empty key,
        /// which callers treat as nothing to add or find.
        /// </summary>
        private static string GetCategoryKey(string fileName, string typeName, IntegerAnswerValue value)
        {
            if (value.Status == AnswerStatus.Normal)
            {
                return GetCategoryKey(fileName, typeName, value.AnswerValue.Value);
            }
            return string.Empty;
        }

        private static string GetCategoryKey(EnumerationTextFill textFill)
        {
            return GetCategoryKey(textFill.FileName, textFill.TypeName, textFill.Value);
        }

        private static string GetCategoryKey(EnumerationFillValue fillValue)
        {
            return GetCategoryKey(fillValue.FileName, fillValue.TypeName, fillValue.Value);
        }

        /// <summary>
        /// Keys a returned definition by its own file, type and code so it lines up with the keys
        /// built from fills.
        /// </summary>
        private static string GetCategoryKey(ICategoryTypeDefinition category)
        {
            return GetCategoryKey(category.FileName, category.TypeName, category.GetDefinition().Code);
        }

        /// <summary>
        /// Keeps the text after the last dot and before the first bracket, so
        /// Household.Person[2].AgeCheck gives AgeCheck and Check[3] gives Check; null or empty
        /// input is returned unchanged.
        /// </summary>
        private static string ExtractDefinedName(string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return fullName;
            }

            int incontext = fullName.LastIndexOf('.');
            string withindefinition = fullName;
            if (incontext >= 0)
            {
                withindefinition = fullName.Substring(incontext + 1);
            }

            int arrayindex = withindefinition.IndexOf('[');
            if (arrayindex >= 0)
            {
                return withindefinition.Substring(0, arrayindex);
            }
            return withindefinition;
        }

        /// <summary>
        /// Feeds each item's role text fills into the category collector; a null sequence, item or
        /// fill list adds nothing.
        /// </summary>
        private void AddFills(IEnumerable<IHasRoleTextFills> textItems, Dictionary<string, CategoryName> categoryNames)
        {
            if (textItems != null)
            {
                foreach (IHasRoleTextFills textItem in textItems)
                {
                    AddFills(textItem, categoryNames);
                }
            }
        }

        private void AddFills(IHasRoleTextFills textItem, Dictionary<string, CategoryName> categoryNames)
        {
            if (textItem != null && textItem.Fills != null)
            {
                foreach (RoleTextFills fill in textItem.Fills)
                {
                    AddFills(categoryNames, fill.TextFills);
                }
            }
        }
    
        internal DefinitionResolver(
            Guid instrumentId, 
            IEnumerable<IValidatedField2> validatedFields, 
            IEnumerable<RoleTextFills> datamodeltextFills,
            IEnumerable<ValidatedRouteItem2> blockfields,
            IEnumerable<ValidatedRouteItem2> groups,
            string layoutSetGroupName,
            IEnumerable<ValidatedParallel2> parallels)
        {
            if (validatedFields == null)
            {
                throw new ArgumentNullException("validatedFields");
            }
            // Case-insensitive keys collapse duplicates, so each check or category is requested
            // once however many fields mention it.
            Dictionary<string, CheckName2> checkNames = new Dictionary<string, CheckName2>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, CategoryName> categoryNames = new Dictionary<string, CategoryName>(StringComparer.OrdinalIgnoreCase);
            foreach (IValidatedField2 validatedField in validatedFields)
            {
                if (validatedField.CategoryFills != null)
                {
                    foreach (CategoryRoleTextFills categoryFill in validatedField.CategoryFills)
                    {
                        AddFills(categoryNames, categoryFill.TextFills);
                    }
                }
                AddFills(validatedField, categoryNames);
                
                if (validatedField.Errors != null)
                {
                    foreach (ValidationError2 error in validatedField.Errors)
                    {
                        if (error.KindOfError == KindOfValidationError.Check)
                        {
                            CheckValidationError2 checkError = error as CheckValidationError2;
                            // Array indexes and context prefixes are stripped so every instance of
                            // one check shares a key; the first error seen for a key supplies the
                            // Index sent for it.
                            string errorLocalName = ExtractDefinedName(checkError.Name);
                            string checkKey = GetCheckKey(checkError.BlockTypeName, errorLocalName);
                            if (!checkNames.ContainsKey(checkKey))
                            {
                                checkNames.Add(checkKey, new CheckName2 {BlockTypeName = checkError.BlockTypeName, Index = checkError.Index, LocalName = errorLocalName});

                                // Fills are gathered only for the first error with a given key;
                                // later errors for the same check are skipped entirely.
                                if (checkError.Fills != null)
                                {
                                    foreach (RoleTextFills fill in checkError.Fills)
                                    {
                                        AddFills(categoryNames, fill.TextFills);
                                    }
                                }
                            }
                        }
                    }                    
                }
            }

            // Block fields and groups go through the same fill collector; null collections add
            // nothing.
            AddFills(blockfields, categoryNames);

            AddFills(groups, categoryNames);

            if (parallels != null)
            {
                foreach (ValidatedParallel2 parallel in parallels)
                {
                    if (parallel.TextFills != null)
                    {
                        foreach (RoleTextFills fill in parallel.TextFills)
                        {
                            AddFills(categoryNames, fill.TextFills);
                        }
                    }
                }
            }

			// Data-model fills are the last source; each source only adds keys not already
			// present.
			if (datamodeltextFills != null)
			{
				foreach (RoleTextFills fill in datamodeltextFills)
				{
					AddFills(categoryNames, fill.TextFills);
				}
			}

            // The service is called only when something was collected; otherwise both dictionaries
            // stay null and every lookup returns null.
            if (categoryNames.Count > 0 || checkNames.Count > 0)
            {
                DefinitionsRequest3 request = new DefinitionsRequest3
                                                  {
                                                      InstrumentId = instrumentId.ToString(),
                                                      ActiveMode = layoutSetGroupName
                                                  };
                if (categoryNames.Count > 0)
                {
                    request.CategoryNames = new ArrayOfCategoryName();
                    request.CategoryNames.AddRange(categoryNames.Values);
                }
                if (checkNames.Count > 0)
                {
                    request.CheckNames = new ArrayOfCheckName2();
                    request.CheckNames.AddRange(checkNames.Values);
                }
                
                // A new proxy is created for this one call, and the response is awaited
                // synchronously inside the constructor.
                IInstrumentDefinitionServiceNovember2015 proxy = ProxyManager.CreateInstrumentDefinitionServiceClientProxy();
                DefinitionsResponse3 definitionsResponse = proxy.GetDefinitions4(request); 
                if (definitionsResponse.CategoryDefinitions != null)
                {
                    // Dictionary.Add throws ArgumentException if the response holds two category
                    // definitions whose keys match case-insensitively.
                    _categoryDefinitions = new Dictionary<string, CategoryDefinition2>(StringComparer.OrdinalIgnoreCase);
                    foreach (CategoryTypeDefinition2 categoryDefinition in definitionsResponse.CategoryDefinitions)
                    {
                        _categoryDefinitions.Add(GetCategoryKey(categoryDefinition), categoryDefinition.Definition);
                    }
                }
                if (definitionsResponse.CheckDefinitions != null)
                {
                    // Returned checks are keyed by block type and local name, the same shape built
                    // from errors above, so lookups by error name match.
                    _checkDefinitions = new Dictionary<string, CheckDefinition3>(StringComparer.OrdinalIgnoreCase);
                    foreach (CheckDefinition3 checkDefinition in definitionsResponse.CheckDefinitions)
                    {
                        _checkDefinitions.Add(GetCheckKey(checkDefinition.BlockTypeName, checkDefinition.LocalName), checkDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// Only enumeration fills are collected; every other fill kind is ignored.
        /// </summary>
        private void AddFills(Dictionary<string, CategoryName> categoryNames, IEnumerable<TextFill> fills)
        {
            if (fills != null)
            {
                foreach (TextFill fill in fills)
                {
                    if (fill is EnumerationTextFill)
                    {
                        EnumerationTextFill enumFill = fill as EnumerationTextFill;
                        string fillKey = GetCategoryKey(enumFill);
                        // An empty key means a non-Normal value, so skipping it also keeps the
                        // code read on the next line to answers that carry one.
                        if (!string.IsNullOrEmpty(fillKey) && !categoryNames.ContainsKey(fillKey))
                        {
                            categoryNames.Add(fillKey, new CategoryName {FileName = enumFill.FileName, Code = enumFill.Value.AnswerValue.Value, TypeName = enumFill.TypeName});
                            // Nested fills inside an enumeration fill are walked only when its key
                            // is new, so a fill met again stops the recursion there.
                            AddFills(categoryNames, enumFill.TextFills);
                        }
                    }
                }
            }
        }

        public CheckDefinition3 GetCheckDefinition(CheckValidationError2 error)
        {
            if (_checkDefinitions != null)
            {
                // The key is rebuilt exactly as in the constructor, so an error from any array
                // instance of a check finds the shared definition.
                string checkKey = GetCheckKey(error.BlockTypeName, ExtractDefinedName(error.Name));
                if (!string.IsNullOrEmpty(checkKey) && _checkDefinitions.ContainsKey(checkKey))
                {
                    return _checkDefinitions[checkKey];
                }
            }
            return null;
        }

        public CategoryDefinition2 GetCategoryDefinition(EnumerationFillValue fill)
        {
            if (_categoryDefinitions != null)
            {
                // A non-Normal fill value yields an empty key, and the method then returns null.
                string categoryKey = GetCategoryKey(fill);
                if (!string.IsNullOrEmpty(categoryKey) && _categoryDefinitions.ContainsKey(categoryKey))
                {
                    return _categoryDefinitions[categoryKey];
                }
            }
            return null;
        }
    }
}
