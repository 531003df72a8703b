/*
 * Builds the per-field data objects of an interview page and resolves the texts shown with them.
 * CreateField201606 picks a concrete field class from the definition's data type, fills in the
 * answer and any categories, then passes the result to FillField and SetLookupInformation and
 * copies the field origin. Texts are built from definitions made of constant and variable
 * elements. Fill values are first grouped into FillValueDictionary lookups keyed by role, by
 * category code plus role, or by category code, and each variable element is then resolved through
 * GetVariableText. Where a text has several language versions, the requested language is preferred
 * and the first entry is the fallback.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Shared.Collections;
using Expressions = PritaNor.Blaise.Layout.Expressions;
using Rules = PritaNor.Blaise.Layout.Rules;
using VariableTextDefinition = PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.VariableTextDefinition;
using ConstantTextDefinition = PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.ConstantTextDefinition;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    /// <summary>
    /// This helper class populates a data transfer object for an interview page, based on the given render definition and validated field objects.
    /// If the parameter addRoleTexts is set to true, also populates all contained fields with those texts from the given render definition that are applicable
    /// for the current edit state and the given validated field objects (which reflect the values of the answers provided).
    /// </summary>
    public static partial class InterviewPageHelper
    {
        /// <summary>
        /// Returns null when the data type has no case below, or when the value type is not of the
        /// kind that case expects. Origin and lookup information are set only on a field that was
        /// actually created.
        /// </summary>
        private static BaseField201606 CreateField201606(DataField baseFieldDefinition, IValidatedField2 validatedField
            , string language, DefinitionResolver definitionResolver, bool addRoleTexts)
        {
            // The guard is needed because DataValue and ValueType are read from the definition
            // straight away.
            if (baseFieldDefinition == null)
            {
                throw new ArgumentNullException("baseFieldDefinition");
            }

            BaseField201606 baseField = null;

            // The switch is chosen by DataValue.DataType, but each case also checks ValueType, so
            // both must agree for a field to be created.
            DataType dataType = baseFieldDefinition.DataValue.DataType;
            switch (dataType)
            {
                case DataType.String:
                    if (baseFieldDefinition.ValueType is IStringType)
                    {
                        baseField = new StringField201606();
                        FillStringField(baseFieldDefinition.ValueType as IStringType, validatedField, baseField as IStringField);
                    }
                    break;
                case DataType.Real:
                    if (baseFieldDefinition.ValueType is IRealType)
                    {
                        baseField = new DoubleField201606();
                        FillRealField(baseFieldDefinition.ValueType as IRealType, validatedField, baseField as IDoubleField);
                    }
                    break;
                case DataType.Date:
                    if (baseFieldDefinition.ValueType is IDateType)
                    {
                        baseField = new DateField201606();
                        (baseField as IDateField).Answer = (validatedField == null ? new DateAnswerValue { Status = AnswerStatus.Empty } : validatedField.Answer as DateAnswerValue);
                    }
                    break;
                case DataType.Time:
                    if (baseFieldDefinition.ValueType is ITimeType)
                    {
                        baseField = new TimeField201606();
                        (baseField as ITimeField).Answer = (validatedField == null ? new TimeAnswerValue { Status = AnswerStatus.Empty } : validatedField.Answer as TimeAnswerValue);
                    }
                    break;
                case DataType.Enumeration:
                    if (baseFieldDefinition.ValueType is EnumerationType)
                    {
                        baseField = new EnumerationField201606();
                        (baseField as IEnumerationField).Answer = (validatedField == null ? new IntegerAnswerValue { Status = AnswerStatus.Empty } : validatedField.Answer as IntegerAnswerValue);
                        (baseField as IHasCategories2).Categories = GetCategories2(baseFieldDefinition as CategoryField, (baseFieldDefinition.ValueType as EnumerationType).Categories);
                    }
                    break;
                case DataType.Classification:
                    if (baseFieldDefinition.ValueType is IClassificationPseudoType)
                    {
                        baseField = new ClassificationField201606();
                        FillClassificationField(baseFieldDefinition.ValueType as IClassificationPseudoType, validatedField, baseField as IClassificationField);
                    }
                    break;
                case DataType.Set:
                    if (baseFieldDefinition.ValueType is SetType)
                    {
                        baseField = new SetField201606();
                        FillSetField(baseFieldDefinition.ValueType as SetType, validatedField, baseField as ISetField);
                        (baseField as IHasCategories2).Categories = GetCategories2(baseFieldDefinition as CategoryField, (baseFieldDefinition.ValueType as SetType).MemberType.Categories);
                    }
                    break;
                case DataType.Integer:
                    if (baseFieldDefinition.ValueType is IIntegerType)
                    {
                        baseField = new IntegerField201606();
                        FillIntegerField(baseFieldDefinition.ValueType as IIntegerType, validatedField, baseField as IIntegerField);
                    }
                    break;
            }

            // FillField runs whatever the switch produced, including the case where no field was
            // created.
            FillField(baseFieldDefinition, validatedField, baseField, addRoleTexts);

            if (baseField != null)
            {
                SetLookupInformation(validatedField, baseField);
                // The two FieldOrigin enums are bridged by member name, so every layout origin
                // name must also exist in the data contract enum. Enum.Parse throws on an unknown
                // name, and also on a null name, which Enum.GetName returns for an undefined
                // value.
                baseField.Origin = (DataContract.DataEntry.FieldOrigin)Enum.Parse(typeof(DataContract.DataEntry.FieldOrigin),
                                                           Enum.GetName(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldOrigin), 
                                                           baseFieldDefinition.Origin));
            }

            return baseField;
        }

        /// <summary>
        /// Produces one entry per category definition, in definition order; the list must not be
        /// null because it is enumerated directly. Text is copied only when the category field has
        /// an entry for that code, so categories without layout information keep their default
        /// Text.
        /// </summary>
        private static IEnumerable<EnumerationCategory> GetCategories(CategoryField categoryField, IEnumerable<PritaNor.Blaise.Meta.ValueTypes.Category> categoryDefinitionList)
        {
            var categoryList = new List<EnumerationCategory>();
            foreach (var catDef in categoryDefinitionList)
            {
                var entityCategory = new EnumerationCategory();

                entityCategory.Code = catDef.Code;
                entityCategory.Name = catDef.Name;
                if (categoryField != null && categoryField.Categories.ContainsKey(catDef.Code))
                {
                    entityCategory.Text = (categoryField.Categories[catDef.Code] as PritaNor.Blaise.Layout.RenderInformation.Category).Text;
                }
                categoryList.Add(entityCategory);
            }

            return categoryList;
        }

        /// <summary>
        /// Same walk as GetCategories, but the layout entry for a code is converted to role texts
        /// through ConvertRoleTexts instead of a single Text.
        /// </summary>
        private static IEnumerable<EnumerationCategory2> GetCategories2(CategoryField categoryField, IEnumerable<PritaNor.Blaise.Meta.ValueTypes.Category> categoryDefinitionList)
        {
            var categoryList = new List<EnumerationCategory2>();
            foreach (var catDef in categoryDefinitionList)
            {
                var entityCategory = new EnumerationCategory2();

                entityCategory.Code = catDef.Code;
                entityCategory.Name = catDef.Name;
                if (categoryField != null && categoryField.Categories.ContainsKey(catDef.Code))
                {
                    entityCategory.RoleTexts = ConvertRoleTexts(categoryField.Categories[catDef.Code]);
                }
                categoryList.Add(entityCategory);
            }

            return categoryList;
        }

        /// <summary>
        /// Writes one resolved text per role into targetTexts using the indexer, so an existing
        /// entry for a role is overwritten and a later definition with the same role wins. Fills
        /// are matched to roles case-insensitively through the role dictionary.
        /// </summary>
        private static void SetTexts(Dictionary<string, string> targetTexts, RoleTextDefinitionCollection roleTextDefinitionList, IEnumerable<RoleTextFills> roleTextFillsList
            , string language, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            if (roleTextDefinitionList == null)
            {
                return;
            }

            var fillsDictionary = CreateSearchDictionary(roleTextFillsList);

            foreach (var definition in roleTextDefinitionList)
            {
                FillValueDictionary fills = null;
                // A role with no fills leaves fills null, and GetText still runs for it.
                fillsDictionary.TryGetValue(definition.Role, out fills);

                targetTexts[definition.Role] = GetText(definition, fills, language, definitionResolver, ci);
            }
        }

        /// <summary>
        /// Concatenates the elements in order: constant elements add their text as it stands, and
        /// every other element is treated as a variable and resolved with the given fill values.
        /// For example, the elements "Age: " and the variable AGE with fill 42 give "Age: "
        /// followed by GetVariableText's rendering of 42.
        /// </summary>
        private static string GetText(BaseTextDefinition textDefinition, FillValueDictionary textFillsDict, string languageName, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            var sb = new StringBuilder();
            foreach (var varTextElemDef in textDefinition.Elements)
            {
                if (varTextElemDef is ConstantTextDefinition)
                {
                    sb.Append((varTextElemDef as ConstantTextDefinition).Text);
                }
                else
                {
                    sb.Append(GetVariableText(varTextElemDef as VariableTextDefinition, textFillsDict, languageName, definitionResolver, ci));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// A null definition list gives null, while an empty list gives an empty list. Null items
        /// are skipped. An item without LanguageTexts still appears in the output, with its Role
        /// set and its Text left null.
        /// </summary>
        private static IEnumerable<RoleText> GetTexts(IEnumerable<PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions.RoleTextDefinition> roleTextDefinitionList, IEnumerable<RoleTextFills> roleTextFillsList
            , string language, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            if (roleTextDefinitionList == null)
            {
                return null;
            }

            var fillsDictionary = CreateSearchDictionary(roleTextFillsList);

            List<RoleText> output = new List<RoleText>();
            RoleText roleText = null;
            foreach (var item in roleTextDefinitionList)
            {
                if (item == null)
                {
                    continue;
                }
                roleText = new RoleText();
                roleText.Role = item.Role;
                if (item.LanguageTexts != null)
                {
                    FillValueDictionary fills = null;
                    fillsDictionary.TryGetValue(item.Role, out fills);
                    roleText.Text = GetTextFromLanguageTexts(item.LanguageTexts, language, fills, definitionResolver, ci);
                }
                output.Add(roleText);
            }

            return output;
        }

        /// <summary>
        /// The first non-null entry whose Language equals the request, ignoring case, wins. For
        /// example, "nl" matches "NL" in [en, NL]. If nothing matches, as for "nl" in [en, de], the
        /// first entry ("en") is used, even if that entry is null. A null list gives null.
        /// </summary>
        private static ILanguageTextDefinition GetChosenLanguageTextDef(IArrayOfLanguageTextDefinition list, string language)
        {
            ILanguageTextDefinition chosenLanguageTextDef = null;

            if (list != null)
            {
                chosenLanguageTextDef = list.FirstOrDefault(textDef => textDef != null && StringComparer.OrdinalIgnoreCase.Compare(textDef.Language, language) == 0);

                if (chosenLanguageTextDef == null)
                {
                    chosenLanguageTextDef = list.FirstOrDefault();
                }
            }

            return chosenLanguageTextDef;
        }

        private static string GetTextFromLanguageTexts(IArrayOfLanguageTextDefinition languageTextList, string language, FillValueDictionary variableToValueObjectDict
            , DefinitionResolver definitionResolver, CultureInfo ci)
        {
            // Null and empty lists both give null. A chosen definition that has no text elements
            // gives an empty string instead.
            if (languageTextList == null)
            {
                return null;
            }
            // Count() is the LINQ extension, so the list is enumerated here and again when a
            // definition is chosen.
            if (languageTextList.Count() == 0)
            {
                return null;
            }

            var sb = new StringBuilder();
            var languageTextDef = GetChosenLanguageTextDef(languageTextList, language);

            if (languageTextDef != null && languageTextDef.GetTextElements() != null)
            {
                foreach (ITextElementDefinition textElementDef in languageTextDef.GetTextElements())
                {
                    // Unlike GetText, elements that are neither constant nor variable definitions
                    // contribute nothing.
                    if (textElementDef is IConstantTextDefinition)
                    {
                        var constTextElemDef = textElementDef as IConstantTextDefinition;
                        if (constTextElemDef != null)
                        {
                            sb.Append(constTextElemDef.Text);
                        }
                    }
                    else if (textElementDef is IVariableTextDefinition)
                    {
                        var varTextElemDef = textElementDef as IVariableTextDefinition;
                        if (varTextElemDef != null)
                        {
                            // The requested language string is passed on as the language name for
                            // resolving the variable.
                            sb.Append(GetVariableText(varTextElemDef, variableToValueObjectDict, language, definitionResolver, ci));
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds a fresh fill lookup from a flat fill list; a null list yields an empty
        /// dictionary.
        /// </summary>
        private static FillValueDictionary CreateSearchDictionary(IEnumerable<TextFill> textFillList)
        {
            var dict = new FillValueDictionary();
            AddFillsToSearchDictionary(dict, textFillList);
            return dict;
        }

        /// <summary>
        /// Does nothing when either argument is null, so callers can pass optional fill lists
        /// straight through.
        /// </summary>
        private static void AddFillsToSearchDictionary(FillValueDictionary dict, IEnumerable<TextFill> textFillList)
        {
            if (dict != null && textFillList != null)
            {
                foreach (var fill in textFillList)
                {
                    dict.Add(fill);
                }
            }
        }

        /// <summary>
        /// Merges all fill groups that share a role into one lookup, comparing roles
        /// case-insensitively, so fills for "Question" and "question" end up together. Role must
        /// not be null, because Dictionary rejects null keys.
        /// </summary>
        private static Dictionary<string, FillValueDictionary> CreateSearchDictionary(IEnumerable<RoleTextFills> roleTextFillsList)
        {
            var dict = new Dictionary<string, FillValueDictionary>(StringComparer.OrdinalIgnoreCase);
            if (roleTextFillsList != null)
            {
                foreach (var roleTextFills in roleTextFillsList)
                {
                    FillValueDictionary fillsDict;
                    if (!dict.TryGetValue(roleTextFills.Role, out fillsDict))
                    {
                        fillsDict = new FillValueDictionary();
                    }
                    if (fillsDict != null)
                    {
                        AddFillsToSearchDictionary(fillsDict, roleTextFills.TextFills);
                        dict[roleTextFills.Role] = fillsDict;
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Combines the code's decimal text with the role, for example code 12 and role "Help" give
        /// "12Help".
        /// </summary>
        private static string GetSearchKey(int code, string role)
        {
            return code.ToString() + role;
        }

        /// <summary>
        /// Fills are keyed by code plus role using the default comparer, so unlike the role-only
        /// lookup, role matching here is case-sensitive. The new lookup is stored at once, and
        /// later groups with the same key add to it.
        /// </summary>
        private static Dictionary<string, FillValueDictionary> CreateSearchDictionary(IEnumerable<CategoryRoleTextFills> categoryTextFillsList)
        {
            var dict = new Dictionary<string, FillValueDictionary>();
            if (categoryTextFillsList != null)
            {
                foreach (var categoryTextFills in categoryTextFillsList)
                {
                    var key = GetSearchKey(categoryTextFills.Code, categoryTextFills.Role);
                    FillValueDictionary fillsDict;
                    if (!dict.TryGetValue(key, out fillsDict))
                    {
                        fillsDict = new FillValueDictionary();
                        dict.Add(key, fillsDict);
                    }
                    if (fillsDict != null)
                    {
                        AddFillsToSearchDictionary(fillsDict, categoryTextFills.TextFills);
                        dict[key] = fillsDict;
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Groups fills by category code only, merging every group that shares a code into one
        /// lookup regardless of role.
        /// </summary>
        private static Dictionary<int, FillValueDictionary> CreateSearchDictionary(IEnumerable<CategoryTextFills> categoryTextFillsList)
        {
            var dict = new Dictionary<int, FillValueDictionary>();
            if (categoryTextFillsList != null)
            {
                foreach (var categoryTextFills in categoryTextFillsList)
                {
                    FillValueDictionary fillsDict;
                    if (!dict.TryGetValue(categoryTextFills.Code, out fillsDict))
                    {
                        fillsDict = new FillValueDictionary();
                        dict.Add(categoryTextFills.Code, fillsDict);
                    }
                    if (fillsDict != null)
                    {
                        AddFillsToSearchDictionary(fillsDict, categoryTextFills.TextFills);
                        dict[categoryTextFills.Code] = fillsDict;
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// The layout variable definition already carries the data type, number of decimals and
        /// rich-text flag, so they are forwarded unchanged.
        /// </summary>
        private static string GetVariableText(VariableTextDefinition varTextElemDef, FillValueDictionary variableToValueDict, string languageName, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            return GetVariableText(varTextElemDef.VariableName, variableToValueDict, languageName, definitionResolver, varTextElemDef.DataType, ci, varTextElemDef.NumberOfDecimals, varTextElemDef.IsRichText);
        }

        /// <summary>
        /// Real is mapped explicitly. Every other value is mapped to the DataType member with the
        /// same name, and Enum.Parse throws if no such member exists. An undefined value has no
        /// name and falls back to String.
        /// </summary>
        private static DataType ToDataType(FieldDefinitionType value)
        {
            if (value == FieldDefinitionType.Real)
            {
                return DataType.Real;
            }
            var typeName = Enum.GetName(typeof(FieldDefinitionType), value);
            if (!string.IsNullOrEmpty(typeName))
            {
                return (DataType)Enum.Parse(typeof(DataType), typeName);
            }

            return DataType.String;
        }

        /// <summary>
        /// The contract interface exposes only the variable name and data type. Decimals and the
        /// rich-text flag are read only from a VariableTextDefinition2; otherwise they default to 0
        /// and false.
        /// </summary>
        private static string GetVariableText(IVariableTextDefinition varTextElemDef, FillValueDictionary variableToValueDict, string languageName, DefinitionResolver definitionResolver, CultureInfo ci)
        {
            int numberOfDecimals = 0;
            bool isRichText = false;
            var varDef2 = varTextElemDef as VariableTextDefinition2;
            if (varDef2 != null)
            {
                numberOfDecimals = varDef2.NumberOfDecimals;
                isRichText = varDef2.IsRichText;
            }
            return GetVariableText(varTextElemDef.VariableName, variableToValueDict, languageName, definitionResolver, ToDataType(varTextElemDef.DataType), ci, numberOfDecimals, isRichText);
        }

        /// <summary>
        /// Puts a backslash before each &lt;, &gt;, backslash, double quote and single quote, and
        /// leaves all other characters as they are. For example, a&lt;"b becomes a\&lt;\"b. Null
        /// and empty input are returned unchanged.
        /// </summary>
        private static string GetEscapedText(string data)
        {
            if(string.IsNullOrEmpty(data))
            {
                return data;
            }
            var sb = new StringBuilder();
            for (var i = 0; i < data.Length; i++)
            {
                var c = data[i];
                switch (c)
                {
                    case '<':
                    case '>':
                    case '\\':
                    case '"':
                    case '\'':
                        sb.Append('\\');
                        break;
                    default:
                        break;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
