namespace PritaNor.Blaise.Runtime.RenderInformation.Shared
{
    using System.Collections.Generic;
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.Classification;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;

    /// <summary>
    /// Helper class to possibly convert the result of movering to a DataEntry interview result (or the even more abstract IEditBlock result).
    /// </summary>
    public static class SearchResultConvert
    {
        /// <summary>
        /// Method that tries to extract an ISearchResult from a valid response. 
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>An ISearchResult or null if it cannot be extracted.</returns>
        public static ISearchResult ExtractSearchResult(DataRowsResponse response)
        {
            // Stays null when the response is null or its result code is not Ok, so callers must
            // handle a null result rather than an empty one.
            SearchResult result = null;

            if (response != null && response.Result.Result == ResultCode.Ok)
            {
                result = new SearchResult
                {
                    ResultCount = response.ResultCount,
                    StartIndex = response.StartIndex,
                };

                // Without field definitions FieldNames and DataRows are left null; rows are never
                // converted without definitions, because each value's type comes from its field
                // definition.
                if (response.FieldDefinitions != null)
                {
                    // Copied to a list so each value can be looked up by position as
                    // fieldDefs[counter].
                    List<BasicFieldDefinition> fieldDefs = new List<BasicFieldDefinition>(response.FieldDefinitions);
                    List<string> fieldNames = new List<string>();
                    foreach (var fieldDef in fieldDefs)
                    {
                        fieldNames.Add(fieldDef.Name);
                    }

                    result.FieldNames = fieldNames;

                    if (response.DataRows != null)
                    {
                        List<IDataRow> resultDataRows = new List<IDataRow>();

                        foreach (var row in response.DataRows)
                        {
                            var resultDataRow = new DataRow();

                            int counter = 0;
                            // Values are matched to field definitions by position: the value at
                            // index n is converted with the type of field n.
                            foreach (BaseAnswerValue answerValue in row.DataValues)
                            {
                                // A row with fewer values than fields is accepted, but one extra
                                // value aborts the whole extraction with an exception, not just
                                // that row.
                                if (counter >= fieldDefs.Count)
                                {
                                    // Sanity check
                                    throw new System.ArgumentException("More values than fieldnames");
                                }

                                resultDataRow.Add(RenderInformationConvert.ExtractDataValue(answerValue, fieldDefs[counter].FieldType));
                                counter++;
                            }

                            resultDataRows.Add(resultDataRow);
                        }

                        result.DataRows = resultDataRows;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Helper method to convert a list of fieldnames and dataValues to a list of fieldData
        /// </summary>
        /// <param name="fieldNames">The fieldnames.</param>
        /// <param name="dataValues">The values.</param>
        /// <returns>A list of fielddata.</returns>
        public static IEnumerable<IFieldData> ToFieldDataList(IEnumerable<string> fieldNames, IEnumerable<IDataValue> dataValues)
        {
            List<IFieldData> returnValue = new List<IFieldData>();

            // The enumerators are not disposed here.
            var fieldNameEnum = fieldNames.GetEnumerator();
            var dataValueEnum = dataValues.GetEnumerator();

            // Pairs by position and stops at the end of the field names; extra values are ignored.
            while (fieldNameEnum.MoveNext())
            {
                // Once values run out, the remaining field names are skipped, so 3 names and 2
                // values give 2 items.
                if (dataValueEnum.MoveNext())
                {
                    var fieldData = new FieldData
                    {
                        Name = fieldNameEnum.Current,
                        Value = dataValueEnum.Current
                    };

                    returnValue.Add(fieldData);
                }
            }

            return returnValue;
        }
    }
}
