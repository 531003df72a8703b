/*
 * Runs a paged, filtered SELECT against the daybatch file on behalf of a query action and fills an
 * IQueryResponse with the rows, the total count and paging figures. ExecuteAction builds two
 * statements from the subclass's QuerySettings: a data query with columns, order and paging, and a
 * COUNT(*) query with the same filters. Both are also limited to the instruments returned by
 * GetAllowedInstruments. ParseSimpleFilter turns "column op value" strings into conditions. After
 * both queries run, CalculatePagedResponse derives the page count and record range. Any query
 * error is traced and logged, and the response is marked Failed.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PritaNor.Blaise.Data.DAL;
using System.Data.Common;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.QueryResponseDoActions
{
    /// <summary>
    /// Base for query actions: a subclass supplies only QuerySettings and may override the table
    /// name or the allowed-instrument list.
    /// </summary>
    internal abstract class DoQueryResponseAction<T> : DoResponseAction<T, IQueryResponse> where T : IQueryResponseAction
    {
        #region Abstract

        /// <summary>
        /// Called by ExecuteAction and, by default, again by GetTableName, so an implementation
        /// should return consistent settings on each call.
        /// </summary>
        protected abstract QuerySettings GetQuerySettings();

        #endregion

        #region Constructors

        protected DoQueryResponseAction(T action) :
            base(action)
        {}

        protected DoQueryResponseAction()
        {}

        #endregion

        #region Public Methods

        /// <summary>
        /// Query actions are not written to the events table on success; failures are still
        /// recorded explicitly in ExecuteAction.
        /// </summary>
        public override bool LogToEvents()
        {
            return false;
        }

        #endregion

        protected virtual string GetTableName()
        {
            return GetQuerySettings().TableName;
        }

        #region Public Methods

        /// <summary>
        /// Without a daybatch file nothing is queried and the response gets a Failed result with a
        /// message.
        /// </summary>
        public override void ExecuteAction(IQueryResponse response)
        {
            if (DaybatchFile != null)
            {
                QuerySettings querySettings = GetQuerySettings();
                string tableName = GetTableName();

                // The connection is disposed when the block ends, including on the early return
                // from the catch.
                using (ConnectionBase connection = DaybatchFile.CreateConnection())
                {
                    SelectStatementBase selectStatement = connection.CommandBuilder.CreateSelect();
                    // The count statement receives the same WHERE conditions as the select but no
                    // paging or ordering, so TotalRecords counts every matching row, not just one
                    // page.
                    SelectStatementBase countStatement = connection.CommandBuilder.CreateSelect();
 
                    if (querySettings.Columns != null && querySettings.Columns.Count() > 0)
                    {
                        querySettings.Columns.ToList().ForEach(col => selectStatement.Select.Add(col));
                    }
                    else
                    {
                        // With no explicit column list, all columns of the table are selected.
                        selectStatement.Select.AddAsterisk(tableName);
                    }

                    selectStatement.From.Add(tableName);

                    // Limit is taken from PageSize even when PageNumber is null, so a size alone
                    // caps the rows without an offset.
                    selectStatement.Limit = querySettings.PageSize;

                    if (querySettings.PageNumber != null && querySettings.PageSize != null)
                    {
                        // Pages are 1-based: PageNumber 3 with PageSize 10 gives offset 20, so
                        // rows 21 to 30 are returned.
                        selectStatement.Offset = (querySettings.PageNumber - 1) * querySettings.PageSize;
                    }

                    if (!string.IsNullOrEmpty(querySettings.OrderBy))
                    {
                        selectStatement.OrderBy.Add(querySettings.OrderBy, querySettings.OrderByDescending);
                    }

                    // create AND filters
                    if (querySettings.AndFilters != null && querySettings.AndFilters.Count() > 0)
                    {
                        foreach (string filter in querySettings.AndFilters)
                        {
                            string[] parsedFilter = ParseSimpleFilter(filter);
                            // ParseSimpleFilter always returns three elements, so the null check
                            // is what skips a filter in which no operator was found.
                            if (parsedFilter.Length == 3 && !parsedFilter.Any(f => f == null)) // make sure there are 3 elements in the array and they are not null
                            {
                                if (parsedFilter[1] == " LIKE ")
                                {
                                    // LIKE values are wrapped in % on both sides, so "Name LIKE
                                    // Ann" matches any Name containing Ann. The value is not run
                                    // through GetFilterConstant.
                                    selectStatement.Where.And(new ConditionLike(parsedFilter[0], new Constant(string.Format("%{0}%", parsedFilter[2]))));
                                    countStatement.Where.And(new ConditionLike(parsedFilter[0], new Constant(string.Format("%{0}%", parsedFilter[2]))));
                                }
                                else
                                {
                                    string tempLiteral = parsedFilter[0];
                                    selectStatement.Where.And(new ConditionCompare(new Identifier(tempLiteral), parsedFilter[1], GetFilterConstant(parsedFilter[2])));
                                    countStatement.Where.And(new ConditionCompare(new Identifier(tempLiteral), parsedFilter[1], GetFilterConstant(parsedFilter[2])));
                                }
                            }
                        }
                    }
                    
                    // create OR filters and if already existing add with AND operator
                    if (querySettings.OrFilters != null && querySettings.OrFilters.Count() > 0)
                    {
                        // One grouping object is built and then added to both statements. All
                        // parsed OR filters go inside a single pair of parentheses, which is ANDed
                        // with the other conditions.
                        ConditionBase orGrouping = new ConditionBase();
                        int i = 0;
                        foreach (string filter in querySettings.OrFilters)
                        {
                            string[] parsedFilter = ParseSimpleFilter(filter);
                            if (parsedFilter.Length == 3 && !parsedFilter.Any(f => f == null)) // make sure there are 3 elements in the array and they are not null
                            {
                                string tempLiteral = parsedFilter[0];

                                if (i == 0)
                                {
                                    orGrouping.AddLPar();
                                    orGrouping.Add(new ConditionCompare(new Identifier(tempLiteral), parsedFilter[1], GetFilterConstant(parsedFilter[2])));
                                    if (querySettings.OrFilters.Count() == 1)
                                    {
                                        orGrouping.AddRPar();
                                    }
                                }
                                else if(i == querySettings.OrFilters.Count() - 1)
                                {
                                    orGrouping.Or(new ConditionCompare(new Identifier(tempLiteral), parsedFilter[1], GetFilterConstant(parsedFilter[2])));
                                    orGrouping.AddRPar();
                                }
                                else
                                {
                                    orGrouping.Or(new ConditionCompare(new Identifier(tempLiteral), parsedFilter[1], GetFilterConstant(parsedFilter[2])));
                                }
                            }
                            // The counter advances for skipped filters too, so its position still
                            // matches the index compared with OrFilters.Count() - 1.
                            i++;
                        }
                        selectStatement.Where.And(orGrouping);
                        countStatement.Where.And(orGrouping);
                    }

                    // The table is created before the queries run, so the response carries an
                    // empty table named tableName even if they fail.
                    response.Table = new DataTable(tableName);

                    // Count statement only needs table name, where condition (filter) and count statement
                    countStatement.From.Add(querySettings.TableName);
                    // The count query reads from querySettings.TableName directly rather than
                    // GetTableName().
                    countStatement.Select.Add(new Literal("COUNT(*)"));

                    // Get all allowed instrument filter
                    var allowedInstruments = GetAllowedInstruments();
                    ExpressionList listOfAllowedInstruments = new ExpressionList();
                    // GetAllowedInstruments returns an empty list when no instruments are
                    // configured or the configuration lookup throws.
                    allowedInstruments.ForEach(i => listOfAllowedInstruments.Add(new Constant(i)));

                    selectStatement.Where.And(new ConditionIn("InstrumentId", listOfAllowedInstruments));
                    countStatement.Where.And(new ConditionIn("InstrumentId", listOfAllowedInstruments));

                    try 
                    { 
                        // Get the total amount of records
                        object countObject = connection.ExecuteScalar(countStatement);
                        // A null scalar converts to 0; any conversion error lands in the catch
                        // below.
                        response.TotalRecords = Convert.ToInt32(countObject);

                        // execute the main SELECT query for the data retrieval
                        DataTable selectTable = connection.ExecuteDataTable(selectStatement);

                        if (selectTable != null)
                        {
                            // The result is renamed to the settings' table name before Merge
                            // copies its schema and rows into response.Table.
                            selectTable.TableName = querySettings.TableName;
                            response.Table.Merge(selectTable);
                        }
                    }
                    catch(Exception ex)
                    {
                        Trace.TraceError("Error in DoQueryResponseAction: " + ex.ToString());

                        // The full exception goes to trace and the events record, while the
                        // response gets only a generic message.
                        DaybatchFile.AddEventsRecord(EventType.Error, String.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, "Error while executing select query: " + ex.ToString());
                        response.GetResult().SetResult(ResultCode.Failed);
                        response.GetResult().ErrorMessage = "Error while executing select query.";
                        return;
                    }

                    // Paging figures are computed only after both queries succeeded, and they rely
                    // on TotalRecords set above.
                    CalculatePagedResponse(response, querySettings);
                    response.GetResult().SetResult(ResultCode.Success);
                }
            }
            else
            {
                // Reached only when DaybatchFile is null.
                response.GetResult().SetResult(ResultCode.Failed);
                response.GetResult().ErrorMessage = "No daybatch file instance available to retrieve data from.";
            }
        }

        //Note, only works for direct equality match (no functions)
        protected ConditionBase GetGroupOrCondition(string columnName, List<object> values)
        {
            // Builds "(col = v1 OR col = v2 ...)" from the values. Each value's ToString() text is
            // inserted as a literal, not as a parameter, so strings must already carry their own
            // quotes.
            ConditionBase baseCondition = new ConditionBase();

            int i = 0;
            foreach (object condition in values)
            {
                if (i == 0)
                {
                    baseCondition.AddLPar();
                    baseCondition.Add(new ConditionCompare(new Literal(columnName), "=", new Literal(values[i].ToString())));
                    // A single value opens and closes the parenthesis in the same step; an empty
                    // list returns an empty condition.
                    if (values.Count == 1)
                    {
                        baseCondition.AddRPar();
                    }
                }
                else if (i == values.Count - 1)
                {
                    baseCondition.Or(new ConditionCompare(new Literal(columnName), "=", new Literal(values[i].ToString())));
                    baseCondition.AddRPar();
                }
                else
                {
                    baseCondition.Or(new ConditionCompare(new Literal(columnName), "=", new Literal(values[i].ToString())));
                }
                i++;
            }
            return baseCondition;
        }

        protected virtual List<string> GetAllowedInstruments()
        {
            var allowedInstruments = new List<string>();

            try
            {
                // Only instruments whose CaseManagementMode is InDaybatch qualify; the rest are
                // excluded from every query result.
                var ci = new ConfigurationLogic();
                var instrumentConfiguration = ci.GetAllInstruments().ToList();

                if (instrumentConfiguration.Any())
                {
                    allowedInstruments = instrumentConfiguration.Where(ir => ir.CaseManagementMode == CaseManagementMode.InDaybatch).Select(x => x.InstrumentId).ToList();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Could not get list of allowed instruments: " + ex.ToString());
            }

            return allowedInstruments;
        }

        protected void CalculatePagedResponse(IQueryResponse response, QuerySettings settings)
        {
            // An empty result leaves TotalPages, RecordFrom and RecordTo unchanged.
            if (response.Table.Rows.Count > 0)
            {
                if (!settings.PageSize.HasValue || !settings.PageNumber.HasValue)
                {
                    // Without full paging settings, the whole result counts as one page.
                    response.TotalPages = 1;
                    response.RecordFrom = 1;
                    response.RecordTo = response.Table.Rows.Count;
                }
                else
                {
                    // Rounds up: 45 records at PageSize 10 gives (45 + 9) / 10 = 5 pages.
                    response.TotalPages = (response.TotalRecords + settings.PageSize.Value - 1) / settings.PageSize.Value;
                    // Page 3 of size 10 starts at record 21. With 10 rows returned, RecordTo is 21
                    // + 10 - 1 = 30, and a short last page ends earlier.
                    response.RecordFrom = ((settings.PageSize.Value * (settings.PageNumber.Value - 1)) + 1);
                    response.RecordTo = (response.RecordFrom + response.Table.Rows.Count - 1);
                }
            }
        }

        #endregion

        /// <summary>
        /// Splits "Age &gt;= 18" into ["Age", "&gt;=", "18"], trimming both sides. The first
        /// operator in the list that occurs anywhere in the input wins, not the first by position
        /// in the string. If none occurs, all three elements stay null.
        /// </summary>
        public static string[] ParseSimpleFilter(string input)
        {
            // this should be always an ordered list (longest first!)
            string[] operators = { "<>", ">=", "<=", "<", ">", "=", " LIKE " };
            string[] output = new string[3];

            foreach (var op in operators)
            {
                // Checking two-character operators first keeps ">=" from being split as ">" with a
                // value of "=18".
                if (input.Contains(op))
                {
                    var index = input.IndexOf(op);

                    output[0] = input.Substring(0, index).Trim();
                    output[1] = op;
                    output[2] = input.Substring(index + op.Length).Trim();
                    break;
                }
            }

            return output;
        }

        /// <summary>
        /// A filter value is written as an SQL literal, e.g. 'Ann' or 5; it is sent as a parameter,
        /// a quoted string read as the SQL parser reads a string literal.
        /// </summary>
        private static Constant GetFilterConstant(string value)
        {
            // A value not ending in a quote, such as 5, is passed through unchanged as the
            // parameter text.
            return new Constant(value.EndsWith("'") ? new PritaNor.Blaise.Data.SQLParser.StringValue(value).Value : value);
        }
    }
}
