using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.InstrumentDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    /// <summary>
    /// FieldDataHelper extracts and ignores certain fields from Blaise Field Info.
    /// </summary>
    internal static class FieldDataHelper
    {
        #region Public Methods

        /// <summary>
        /// Method to extract answers(FieldDataEx) from interview data.
        /// For this method, the structure of interviewData - instrument's interview fields containers are structured as query.
        /// The order of the resulted field list is the same as PageElementDefinitionList.
        /// </summary>
        /// <param name="interviewData">InterviewData</param>
        /// <param name="pageElementDefinitionList">List of RouteItemDefinition</param>
        /// <returns>List of FieldDataEx</returns>
        public static FieldDataExCollection ExtractFieldDataList(InterviewData interviewData, List<RouteItemDefinition> pageElementDefinitionList)
        {
            if (null == interviewData)
                throw new System.ArgumentNullException("interviewData");
            if (null == pageElementDefinitionList)
                throw new System.ArgumentNullException("pageElementDefinitionList");

            List<FieldDataEx> fieldDataList = null;
            // A null Fields or one that holds no data yields a null result, not an empty
            // collection.
            if ((null != interviewData.Fields) && (true == interviewData.Fields.ContainsData))
            {
                fieldDataList = new List<FieldDataEx>();
                // Names are matched case-insensitively; when several fields share a name (in any
                // casing) only the first one in FieldData is kept.
                var fieldDictionary = new Dictionary<string, FieldDataEx>(System.StringComparer.OrdinalIgnoreCase);
                foreach (FieldDataEx fieldData in interviewData.Fields.FieldData)
                {
                    if (fieldDictionary.ContainsKey(fieldData.BasicFieldDefinition.Name) == false)
                    {
                        fieldDictionary.Add(fieldData.BasicFieldDefinition.Name, fieldData);
                    }
                }
                //pageElementDefinitionList is structured as instrument layout structure
                foreach (RouteItemDefinition pageElementDef in pageElementDefinitionList)
                {
                    // A field placed on the page more than once is added once per placement.
                    fieldDataList.AddRange(ExtractFieldDataListRecursive(pageElementDef, fieldDictionary));
                }
            }
            if (null != fieldDataList)
            {
                // FieldPropertyDefinitions is passed on as is, so the result shares it with
                // interviewData.Fields.
                return new FieldDataExCollection
                {
                    FieldData = fieldDataList,
                    FieldPropertyDefinitions = interviewData.Fields.FieldPropertyDefinitions
                };
            }

            return null;
        }

        /// <summary>
        /// Recursive method to extract answers(FieldDataExs) from interview data.
        /// For this method, the structure of interviewData - instrument's interview fields containers are structured as query.
        /// </summary>
        /// <param name="elementDef">RouteItemDefinition</param>
        /// <param name="fieldDictionary">Dictionary of FieldDataEx by field name</param>
        /// <returns>List of FieldDataEx found for the element and its children.</returns>
        static List<FieldDataEx> ExtractFieldDataListRecursive(RouteItemDefinition elementDef, Dictionary<string, FieldDataEx> fieldDictionary)
        {
            // Returns an empty list, never null, so callers can always AddRange the result.
            List<FieldDataEx> fieldDataList = new List<FieldDataEx>();

            // Route items that are neither fields nor groups add nothing.
            if (elementDef is FieldDefinition)
            {
                //process fields
                var fieldProperty = elementDef as FieldDefinition;
                FieldDataEx fieldData;
                // A field in the layout with no matching data entry is skipped rather than
                // reported.
                if ((null != fieldProperty) && (fieldDictionary.TryGetValue(fieldProperty.Name, out fieldData)) && (null != fieldData))
                {
                    fieldDataList.Add(fieldData);
                }
            }
            else if (elementDef is GroupDefinition)
            {
                //process group's children
                var groupDef = elementDef as GroupDefinition;
                if ((null != groupDef) && (null != groupDef.RouteItems))
                {
                    foreach (var pageElementDef in groupDef.RouteItems)
                    {
                        // Depth-first walk, so a group's fields stay in their layout order
                        // relative to the items around the group.
                        fieldDataList.AddRange(ExtractFieldDataListRecursive(pageElementDef, fieldDictionary));
                    }
                }
            }
            return fieldDataList;
        }

        /// <summary>
        /// Method to extract field data to field data list from Blaise Engine's field info.
        /// </summary>
        /// <param name="baseField">BaseField</param>
        /// <returns>FieldData</returns>
        static FieldData ExtractFieldData(BaseField baseField)
        {
            if (baseField == null)
                throw new System.ArgumentNullException("baseField");

            FieldData fieldData = null;
            // A field with no answer gives null, not an empty FieldData.
            if (baseField.GetBaseAnswer() != null)
            {
                fieldData = new FieldData();
                fieldData.BasicFieldDefinition = baseField.BasicFieldDefinition;
                fieldData.Answer = baseField.GetBaseAnswer();
            }
            return fieldData;
        }

        /// <summary>
        /// Method to extract field data to field data list from validated fields.
        /// </summary>
        /// <param name="fields">IEnumerable of ValidatedField2</param>
        /// <returns>List of FieldData</returns>
        public static List<FieldData> ExtractFieldDataList(IEnumerable<PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2> fields)
        {
            List<FieldData> fieldDataList = null;
            if (null != fields)
            {
                fieldDataList = new List<FieldData>();
                foreach (var field in fields)
                {
                    // Fields without an answer or definition add a null entry, so the list keeps
                    // one slot per input field and callers must handle nulls; a null element makes
                    // ExtractFieldData throw.
                    fieldDataList.Add(ExtractFieldData(field));
                }
            }
            return fieldDataList;
        }

        /// <summary>
        /// Method to extract field data to field data list from Blaise Engine's field info.
        /// </summary>
        /// <param name="fields">IEnumerable of BaseField</param>
        /// <returns>List of FieldData</returns>
        public static List<FieldData> ExtractFieldDataList(IEnumerable<BaseField> fields)
        {
            // Null input gives null rather than an empty list, matching the overload above.
            if (null == fields)
                return null;

            var fieldDataList = new List<FieldData>();
            foreach (var field in fields)
            {
                // Unanswered fields add null entries, and a null element throws
                // ArgumentNullException.
                fieldDataList.Add(ExtractFieldData(field));
            }
            return fieldDataList;
        }

        /// <summary>
        /// Method to extract field data from a validated field.
        /// </summary>
        /// <param name="field">ValidatedField2</param>
        /// <returns>FieldData</returns>
        static FieldData ExtractFieldData(PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces.IValidatedField2 field)
        {
            if (field == null)
                throw new System.ArgumentNullException("field");

            FieldData fieldData = null;
            // Both an answer and a field definition are required; otherwise null is returned.
            if ((field.Answer != null) && (null != field.FieldDefinition))
            {
                fieldData = new FieldData();
                fieldData.Answer = field.Answer;
                fieldData.BasicFieldDefinition = field.FieldDefinition;
            }
            return fieldData;
        }
        #endregion
    }
}
