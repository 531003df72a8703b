/*
 * Turns a parsed SQL SELECT into three things: a dictionary of selected items, a row filter string
 * and a sort order string. It then builds a Resultset whose columns are described before an
 * abstract FillData loads the rows. ExecuteReader walks the select list and the FROM and ORDER BY
 * clauses. ProcessWhereClause then recurses through ProcessComposedExpression,
 * ProcessSingleExpression, ProcessExpressionItem and ProcessItem, each appending text to the
 * shared rowFilter builder. A comparison against the search-argument name diverts the next
 * placeholder's value into searchArgument, which ProcessSearchCondition turns into key conditions
 * when the FROM table names a key. CreateResultset must run InitColumns, which uses FillColumn and
 * GetColumnAlias, before FillData.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;

using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.SQLParser;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Expression = PritaNor.Blaise.Data.SQLParser.Expression;
using FunctionTypeEnum = PritaNor.Blaise.Data.Shared.FunctionTypeEnum;
using Convert = System.Convert;
using IntegerValue = PritaNor.Blaise.Data.SQLParser.IntegerValue;
using StringValue = PritaNor.Blaise.Data.SQLParser.StringValue;

namespace PritaNor.Blaise.Data.Provider
{
	/// <summary>
	/// This class implements concrete database access to various data files.
	/// </summary>
	internal abstract class DataAccessor : IDataAccessor
	{
		/// <summary>
		/// Gets the Blaise connection.
		/// </summary>
		public BlaiseConnection BlaiseConnection
		{
			get { return _blaiseConnection; }
		}

		/// <summary>
		/// Read direction handed to FillData; CreateResultset never passes one, so it always gets
		/// the ReadNext default.
		/// </summary>
		protected enum ReadOrderEnum
		{
			ReadNext = 0,
			ReadPrevious = 1
		}

		/// <summary>
		/// Set once by the constructor. ExecuteReader and ProcessSearchCondition read its DataModel
		/// and DataInterface directly, so it must be non-null when they run; only GetCommandBuilder
		/// tests it for null.
		/// </summary>
		protected BlaiseConnection _blaiseConnection;
		protected bool _waitingForExecution;
		protected int _waitLimit;
		protected int _waitFormID;
		protected string _waitRowFilter;
		protected string _waitSortOrder;
		protected ReadOrderEnum _waitReadOrder;
		protected IStoredRecords _storedRecords;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="blaiseConnection"></param>
        protected internal DataAccessor(BlaiseConnection blaiseConnection)
        {
            _blaiseConnection = blaiseConnection;
        }

		/// <summary>
		/// Implemented by subclasses to load rows into a resultset whose Meta, ColumnNames and
		/// MetaDataDictionary InitColumns has already filled. CreateResultset passes its formID
		/// argument here, and ExecuteReader fills that argument with the computed offset, or -1
		/// when the query has none. A limit of -1 means no TOP or LAST was given.
		/// </summary>
		protected abstract void FillData(
			Resultset resultset, 
			int limit, 
			int formID, 
			string rowFilter, 
			string sortOrder, 
			SchemaTable schemaTable, 
			bool getCount, 
			IDataRecord dataRecord, 
			ReadOrderEnum readOrder = ReadOrderEnum.ReadNext);

		/// <summary>
		/// ExecuteReader calls this only for LAST queries, passing the built filter and the offset
		/// in the formID slot, to find how many rows precede the last block.
		/// </summary>
		public  abstract int GetRecordCount(string rowFilter, int formID = -1);

		/// <summary>
		/// Hook for subclasses; the base version stops at the blank check and changes nothing.
		/// </summary>
		protected virtual void	ApplyFilter(string rowFilter)
		{
			//skip empty filters
			if (String.IsNullOrWhiteSpace(rowFilter))
				return;
		}
		
		/// <summary>
		/// Process the expression tree. 
		/// NOTE: this method generates the rowFilter, and processes fields that should be in the select clause, but are present 
		/// in the where clause. PostQuerySettings contains information on how those additional fields should be processed.
		/// 
		/// This method is recursive. The entry conditions are:
		///   1. Expression tree has been fully parsed. That means that 'Left' and 'Right' always contain a valid expression.
		///   2. 'Left' and 'Right' can contain 'BracketedExpression' or 'Expression'
		///   3. 'ConditionOperator' indicate if expression is joined by an AND or an OR
		/// </summary>
		protected virtual void ProcessComposedExpression(Expression exp, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey,
			ref bool isBlaiseDataSet, System.Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems,
			StringBuilder rowFilter, StringBuilder sortOrder, ExpressionOperator conditionOperator,
			IDataRecord dataRecord, ref bool retrievingSearchArgument, ref string searchArgument, ref string searchOperator)
		{
			Expression expPart = null;
			
			// analyse left part of the expression
			if (exp.IsBracketed)
				rowFilter.Append("(");

			// When Left is not an Expression, nothing inside the brackets is processed; only the
			// brackets themselves, if any, are written.
			if (exp.Left is Expression)
			{
				expPart = exp.Left as Expression;

				// A composed left side recurses with its own operator. A leaf left side means exp
				// itself is one comparison, so exp (not expPart) is handed to
				// ProcessSingleExpression, which also consumes exp.Right.
				if (expPart.IsComposed)
				{
					ProcessComposedExpression(
                        expPart, 
                        parameters, 
                        ref paramIndex, searchKey, 
                        ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, 
                        expPart.Operator, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
				}
				else
				{
					ProcessSingleExpression(
                        exp, 
                        parameters, 
                        ref paramIndex, searchKey, 
                        ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, 
                        conditionOperator, 
                        dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
				}

				// analyse right part of expression
				expPart = exp.Right as Expression;

				// Only a composed right side needs its own recursion here; a plain right operand
				// was already written by ProcessSingleExpression.
				if ((expPart != null) && expPart.IsComposed)
				{
					// The joining keyword is written only when rowFilter already holds text, so
					// the filter never starts with AND or OR. The comparison ignores case, and any
					// operator other than AND or OR adds no connector.
					if (exp.Operator != null && exp.Operator.Value != null && !String.IsNullOrEmpty(rowFilter.ToString()))
					{
						if (String.Compare(exp.Operator.Value, "AND", true) == 0)
						{
							rowFilter.Append(" AND ");
						}
						else if (String.Compare(exp.Operator.Value, "OR", true) == 0)
						{
							rowFilter.Append(" OR ");
						}
					}

					ProcessComposedExpression(
                        expPart, 
                        parameters, 
                        ref paramIndex, searchKey, 
                        ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, 
                        expPart.Operator, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
				}
			}

			// Closes the bracket opened at the start, so nested bracketed expressions produce
			// matching parentheses in rowFilter.
			if (exp.IsBracketed)
				rowFilter.Append(")");
		}

		/// <summary>
		/// Unwraps the inner Expression and delegates to ProcessExpressionItem. It returns null
		/// when the inner node is not an Expression; ProcessSingleExpression treats a null left
		/// operand as the point where it stops.
		/// </summary>
		protected virtual object ProcessPatternExpression(
            PatternExpression exp, 
            BlaiseParameterCollection parameters, 
            ref int paramIndex, 
            bool searchKey,
			ref bool isBlaiseDataSet, System.Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems,
			StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord, ref bool retrievingSearchArgument, ref string searchArgument)
		{
			if (exp.Expression is Expression)
			{
				return ProcessExpressionItem(
                    exp.Expression as Expression, 
                    parameters, 
                    ref paramIndex,  
                    searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, 
                    rowFilter, sortOrder, 
                    dataRecord, ref retrievingSearchArgument, ref searchArgument);
			}
			return null;
		}

		/// <param name="postQuerySettings">parameters that are considered too advanced for the High Level Interface to process, but that can be passed to the provided. The provider will deal with these items</param>
		protected virtual object ProcessItem(
            string name, 
            SQLComposer.StatementPartEnum statementPart, 
            bool searchKey,
			ref bool isBlaiseDataSet, System.Guid guid, SchemaTable schemaTable, 
            PostQueryItems postQuerySettings,
			Dictionary<string, string> selectedItems, IDataRecord dataRecord, 
			StringBuilder rowFilter, StringBuilder sortOrder, 
			ref bool retrievingSearchArgument, ref string searchArgument)
		{
			string identifier = null;

			// Returns null in every branch. Only the Where and OrderBy parts produce output; any
			// other statement part leaves the builders and selectedItems untouched.
			switch (statementPart)
			{
				case SQLComposer.StatementPartEnum.Where:
					// The search-argument name is not a real column. Matching it (ignoring case)
					// clears any earlier argument and raises retrievingSearchArgument, so
					// ProcessSingleExpression keeps the operator and ProcessExpressionItem keeps
					// the next placeholder's value instead of writing either to rowFilter.
					if (String.Compare(name, AdditionalCommandText.SearchArgument, true) == 0)
					{
						retrievingSearchArgument = true;
						searchArgument = null;
						return null;
					}

					identifier = name;

					// remove quotes
					if (identifier.Contains("`"))
					{
						// Backticks are stripped wherever they occur, so `Person.Age` becomes
						// Person.Age before it is selected or written.
						identifier = identifier.Replace("`", null);
					}

                    // handle metadata stuff
                    if (identifier.StartsWith("["))
                    {
                        // The name is upper-cased, so bracketed metadata names match in any case.
                        // Only these three are recognised; any other bracketed name is neither
                        // selected nor written to the filter.
                        switch (identifier.ToUpper())
                        {
                            // Blaise internal meta data
                            case "[FORMID]":																	
								AddToSelectedItems(
									selectedItems, "FormID", name, FunctionTypeEnum.None);
								rowFilter.Append(String.Format(" {0} ", "FormID"));
                                break;
							case "[VALIDATIONSTATUS]":
									// Unlike the other two cases, the stored value is the
									// ValidationStatus constant rather than the name as written in
									// the query.
									AddToSelectedItems(selectedItems, "ValidationStatus", AdditionalCommandText.ValidationStatus, FunctionTypeEnum.None);
									rowFilter.Append(String.Format(" {0} ", "ValidationStatus"));
							    break;
							case "[KEYVALUE]":
									AddToSelectedItems(selectedItems, "KeyValue", name, FunctionTypeEnum.None);
									rowFilter.Append(String.Format(" {0} ", "KeyValue"));
							    break;
						}

						// Leaves the outer switch so the ordinary-column branch below is not also
						// applied to a metadata name.
						break;
					}
					else
					{
						// An ordinary column is selected under its own name and written padded
						// with spaces, e.g. " Age ".
						AddToSelectedItems(selectedItems, identifier, identifier, FunctionTypeEnum.None);
						rowFilter.Append(String.Format(" {0} ", identifier));
					}
					break;

				// Each ORDER BY item is selected as well as sorted on. Successive calls give " A ,
				// B " for A then B, because the comma goes in only when the builder already holds
				// text.
				case SQLComposer.StatementPartEnum.OrderBy:
					identifier = name;

					if (identifier.Contains("`"))
					{
						identifier = identifier.Replace("`", null);
					}

					AddToSelectedItems(selectedItems, identifier, identifier, FunctionTypeEnum.None);

					if (!String.IsNullOrEmpty(sortOrder.ToString()))
						sortOrder.Append(",");

					sortOrder.Append(String.Format(" {0} ", identifier));
					break;
			}

			return null;
		}
		/// <summary>
		/// Adds fieldnames to the collection of items that needs to be returned for the execution query. The added fieldnames refer to the database objects (columns in this case). If the caller of this method has knowledge of the field types and their mapping to the corresponding columns, the is a possibility to pass theis informtion to the method and prevent 'exhausive' scanning for the column name match.
		/// </summary>
		protected void AddToSelectedItems(Dictionary<string, string> selectedItems, IBlockField blockField, FunctionTypeEnum functionType = FunctionTypeEnum.None)
		{
			// Walks the block depth-first. Nested blocks recurse, DataField leaves are added by
			// FullName, and fields of any other kind are skipped.
			foreach (IField item in blockField.Fields)
			{
				if (item.Definition.FieldKind == FieldKind.DataField)
				{
					// add data field itself only if it is part of a block
					if (item is IBlockField)
					{
						AddToSelectedItems(selectedItems, item as IBlockField, functionType);
					} 
					else
					{
						// Key and value are both the full dotted name, which InitColumns later
						// resolves through dataRecord.GetField.
						AddToSelectedItems(selectedItems, item.FullName, item.FullName);
					}
				}
			}
		}

		protected void AddToSelectedItems(Dictionary<string, string> selectedItems, string key, string value, FunctionTypeEnum functionType = FunctionTypeEnum.None)
		{
			// Keys are upper-cased invariantly and the first insertion wins. Adding PERSON.AGE
			// after Person.Age leaves the earlier entry and its value unchanged, so each item is
			// selected at most once.
			string keyName = key.ToUpperInvariant();
			
			if (!selectedItems.ContainsKey(keyName))
			{
				selectedItems.Add(keyName, value);
			}
		}

		/// <summary>
		/// Gets .NET type for a Blaise type.
		/// </summary>
		/// <param name="blaiseType"></param>
		/// <returns></returns>
		protected virtual Type GetColumnDataType(IBaseTypeName blaiseType)
		{
			// Date and Time both map to DateTime, while enumerations and any unlisted structure
			// fall back to string.
			switch (blaiseType.TypeStructure)
			{
				case TypeStructure.Date:
					return typeof(DateTime);
				case TypeStructure.Time:
					return typeof(DateTime);
				case TypeStructure.Integer:
					return typeof(int);
				case TypeStructure.Real:
					return typeof(double);
				case TypeStructure.String:
					return typeof(string);
				case TypeStructure.Enumeration:
					return typeof(string);
				default:
					return typeof(string);
			}
		}

		protected virtual int GetColumnIndex(Resultset resultset, string name)
		{
			// FillColumn stores MetaDataDictionary keys upper-cased, so the name is upper-cased to
			// match; status columns sit under NAME_STATUS instead.
			return resultset.MetaDataDictionary[name.ToUpper()].Ordinal;
		}

		protected virtual void AddCount2Resultset(Resultset resultset, int recordCount)
		{
			// The count is written into row 0 only when a [COUNT] column was selected, so the
			// resultset must already hold at least one row by then.
			if (resultset.MetaDataDictionary.ContainsKey("[COUNT]"))
				resultset.Data[0, this.GetColumnIndex(resultset, "[COUNT]")] = Convert.ToInt32(recordCount);
		}

		protected virtual object ProcessExpressionItem(Expression exp, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet,
			System.Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems,
			StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord,
			ref bool retrievingSearchArgument, ref string searchArgument)
		{
			string identifier = null;
			object returnValue = null;
			string numberStr = null;

			// Dispatches on the node type of exp.Right. Each branch writes its text to rowFilter
			// and returns a DAL object. Column references return whatever ProcessItem returns,
			// which is null.
			if (exp.Right is DbObject)
			{
				//Handle 'standard' column names
				identifier = ((DbObject)exp.Right).Identifier.ID;
				return this.ProcessItem(identifier, SQLComposer.StatementPartEnum.Where, searchKey, ref isBlaiseDataSet,
					guid, null, postQueryItems, selectedItems, dataRecord, rowFilter, sortOrder, ref retrievingSearchArgument, ref searchArgument );
			}
			else if (exp.Right is StringValue)
			{
				StringValue value = (StringValue)exp.Right;
				// QuotedValue keeps the literal's quotes, so the filter receives it as a string
				// literal.
				rowFilter.Append(String.Format(" {0} ", value.QuotedValue));
				return new DAL.Literal(value.QuotedValue);
			}
			else if (exp.Right is IntegerValue)
			{
				if (exp.Operator != null)
				{
					// A sign operator is glued to the number, e.g. operator "-" with value 5 gives
					// " -5 ". Without an operator the number is written unpadded as "5".
					numberStr = String.Format(" {0}{1} ", exp.Operator.Value, (exp.Right as IntegerValue).Value);
				}
				else
				{
					numberStr = Convert.ToString((exp.Right as IntegerValue).Value);
				}

				rowFilter.Append(numberStr);
				return new DAL.Literal(numberStr);
			}
			else if (exp.Right is DoubleValue)
			{
				if (exp.Operator != null)
				{
					numberStr = String.Format(" {0}{1} ", exp.Operator.Value, (exp.Right as DoubleValue).Value);
				}
				else
				{
					numberStr = Convert.ToString((exp.Right as DoubleValue).Value);
				}

				rowFilter.Append(numberStr);
				return new DAL.Literal(numberStr);
			}
			else if (exp.Right is Placeholder)
			{
					// paramIndex starts at -1 in ExecuteReader and is incremented before use, so
					// placeholders consume parameters in the order they appear: the first one
					// reads parameters[0].
					paramIndex++;

				// Right after the search-argument name, the placeholder's value is captured as
				// text and nothing is written. Resetting the flag sends any later placeholders
				// back to the filter, and this path returns null.
				if (retrievingSearchArgument)
				{
					searchArgument = Convert.ToString(parameters[paramIndex].Value);
					retrievingSearchArgument = false;
				}
				else
				{
					// Ordinary placeholders are formatted for rowFilter according to the runtime
					// type of the parameter value.
					object value = parameters[paramIndex].Value;
					rowFilter.Append(
						String.Format(
							" {0} ",
							PritaNor.Blaise.Data.Common.Util.GetFormattedRowFilterValue(
								value, value.GetType(), false, false)));

					return new DAL.Constant(parameters[paramIndex].Value);
				}
			}
			else if (exp.Right is PatternExpression)
			{
				return ProcessPatternExpression(exp.Right as PatternExpression, parameters, ref paramIndex, searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
			}

			// Node types not handled above write nothing and yield null.
			return returnValue;
		}

		/// <summary>
		/// Processes fields 'left' and 'right' in one element of the expression
		/// </summary>
		protected virtual void ProcessSingleExpression(Expression exp, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, ref bool isBlaiseDataSet,
			System.Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems,
			StringBuilder rowFilter, StringBuilder sortOrder,
			ExpressionOperator conditionOperator, IDataRecord dataRecord, ref bool retrievingSearchArgument, 
			ref string searchArgument, ref string searchOperator)
		{
			// Writes left operand, operator and right operand into rowFilter in that order, e.g. "
			// Age >5" for Age > 5.
			object left = null;
			object right = null;

			if (exp.Left is PatternExpression)
			{
				left = ProcessPatternExpression(exp.Left as PatternExpression, parameters, ref paramIndex,searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
			}
			else
			{
				left = ProcessExpressionItem(exp.Left as Expression, parameters, ref paramIndex,searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord,  ref retrievingSearchArgument, ref searchArgument);
			}

			// For "SearchArgument >= ?" the left side raised retrievingSearchArgument, so ">="
			// goes to searchOperator instead of the filter. The right placeholder then fills
			// searchArgument, and the whole comparison adds nothing to rowFilter.
			if (!retrievingSearchArgument)
			{
				rowFilter.Append(exp.Operator.Value);
			}
			else
			{
				searchOperator = exp.Operator.Value;
			}

			if (exp.Right is PatternExpression)
			{
				right = ProcessPatternExpression(exp.Right as PatternExpression, parameters, ref paramIndex,searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
			}
			else
			{
				right = ProcessExpressionItem(exp.Right as Expression, parameters, ref paramIndex,searchKey,
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
			}

			// no statement construction from here. Left & right handling fully completed.
			if (left == null)
			{
				return;	// error.. can't continue
			}
		}

		/// <summary>
		/// Process where clause of a statement.
		/// </summary>
		protected virtual void ProcessWhereClause(IStatement astStatement, BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey, 
            ref bool isBlaiseDataSet, 
            System.Guid guid, PostQueryItems postQueryItems, Dictionary<string, string> selectedItems, 
			StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord,
			ref bool retrievingSearchArgument, ref string searchArgument, ref string searchOperator)
		{
			// Only SELECT and DELETE statements carry a WHERE clause. For any other statement, or
			// when WHERE is absent, the builders are left unchanged.
			Expression where = null;

			if (astStatement is SelectStatement)
			{
				where = (Expression)((SelectStatement)astStatement).SingleQueryExpression.Where;
			}
			else if (astStatement is DeleteStatement)
			{
				where = (Expression)((DeleteStatement)astStatement).Where;
			}

			if (where != null)
			{
				// The top-level call passes the root's own operator as the condition operator.
				ProcessComposedExpression(where, parameters, ref paramIndex, searchKey, 
					ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, where.Operator, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
			}
		}

		/// <summary>
		/// Apply search condition
		/// </summary>
		protected virtual void ProcessSearchCondition(
            IKeyDefinition searchKey, string searchArgument, string searchOperator, 
			StringBuilder rowFilter, StringBuilder sortOrder, IDataRecord dataRecord)
		{
			// Nothing is added when no search argument was captured. ExecuteReader only calls this
			// after checking the argument is not blank.
			if (!String.IsNullOrEmpty(searchArgument))
			{
				// Argument values are separated by ';' or ',', one per key field in key order,
				// e.g. "12;3" becomes "12" and "3".
				string[] arguments = searchArgument.Split(new char[] {';', ','});
				int nrOfFields = searchKey.Fields.Count;
				bool isLess = searchOperator.Contains("<");
				bool isGrEq = searchOperator.Contains(">");

				// operations[j] collects the AND-joined comparisons for group j. Each group is
				// later wrapped in parentheses and OR-ed with the others.
				Dictionary<int, StringBuilder> operations = new Dictionary<int, StringBuilder>(arguments.Length);

				for (int i = 0; i < arguments.Length; i++)
				{
					operations.Add(i, new StringBuilder());
				}

				for (int i = 0; i < arguments.Length; i++)
				{
					// The key field at position i is resolved against the record; if the record
					// yields no data field, that position adds nothing to sortOrder or to the
					// groups.
					IDataField field = dataRecord.GetField(searchKey.Fields[i].ToString()) as IDataField;

					if (field != null)
					{
						ItemMapping item = null;
						// The field name is mapped to its physical column through the data
						// interface; failing to find one aborts with an exception naming the
						// field.
						Column column = _blaiseConnection.DataInterface.FindBestColumn(field.Name, ColumnTypeEnum.BlaiseFieldColumn, ref item);

						if (column == null)
						{
							string msg = string.Format(
								"Error while processing search condition. Couldn't find column for field {0}", field.Name);
							throw new ArgumentNullException(msg);
						}

						if (!String.IsNullOrEmpty(sortOrder.ToString()))
							sortOrder.Append(",");

						// Each key column also joins the sort order, comma-separated, so rows come
						// back ordered by the key fields.
						sortOrder.Append(column.Name);

						int endEqualsOperationIndex = 0;

						for (int j = 0; j < arguments.Length; j++)
						{
							// endEqualsOperationIndex equals j whenever this test runs, so only
							// groups with j < arguments.Length - j receive text. For three
							// arguments that is groups 0 and 1.
							if (j < arguments.Length - endEqualsOperationIndex)
							{
								if (!String.IsNullOrEmpty(operations[j].ToString()))
								{
									operations[j].Append(" AND ");
								}

								operations[j].Append(column.Name);

								// The last group that receives text ends in a comparison and
								// earlier ones use "=". With one argument that comparison is the
								// caller's searchOperator. Otherwise it is ">" when the operator
								// contains '>' and "<" in every other case.
								if (j == arguments.Length - endEqualsOperationIndex - 1)
								{
									if (endEqualsOperationIndex == 0)
									{
										operations[j].Append(searchOperator);
									}
									else if (isGrEq)
									{
										operations[j].Append(">");
									}
									else
									{
										operations[j].Append("<");
									}
								}
								else
								{
									operations[j].Append("=");
								}

								// The value written is argument j, formatted for the column type
								// derived from the field's type definition.
								if (field.Value.DataType == DataType.Enumeration)
								{
									//need to handle derived enumerations...
									operations[j].Append(
										String.Format("{0}", 
                                        PritaNor.Blaise.Data.Common.Util.GetFormattedRowFilterValue(
                                        arguments[j], DataRecordHelper.GetColumnDataType(field.Definition.TypeName, false), 
										false, false)));
								}
								else
								{
									//handle other items, such as strings and float
									operations[j].Append(
										String.Format("{0}", 
                                        PritaNor.Blaise.Data.Common.Util.GetFormattedRowFilterValue(
                                        arguments[j], DataRecordHelper.GetColumnDataType(field.Definition.TypeName, false),
											false, false)));
								}
							}

							endEqualsOperationIndex++;
						}
					}
				}

				// The first group is AND-ed onto an existing filter, or starts the filter when it
				// is blank, and later groups follow with OR. For a filter " Age >5" and two groups
				// the result is " Age >5 AND (g0) OR (g1)".
				for (int i = 0; i < arguments.Length; i++)
				{
					if (i == 0)
					{
						if (!String.IsNullOrWhiteSpace(rowFilter.ToString()))
						{
							rowFilter.Append(" AND ");
						}
					}
					else
					{
						rowFilter.Append(" OR ");
					}

					rowFilter.Append("(");
					rowFilter.Append(operations[i]);
					rowFilter.Append(")");
				}
			}
		}

		/// <summary>
		/// Uses the connection's command builder, falling back to SQLiteCommandBuilder.Value when
		/// the connection has none; without a connection the result is null.
		/// </summary>
		private CommandBuilderBase GetCommandBuilder()
		{
			CommandBuilderBase commandBuilder = null;
			if (_blaiseConnection != null)
			{
				commandBuilder = _blaiseConnection.CommandBuilder;
				if (commandBuilder == null)
				{
					commandBuilder = SQLiteCommandBuilder.Value;
				}
			}
			return commandBuilder;
		}

		/// <summary>
		/// Builds a comma-separated list of identifiers for the key's fields, or an empty string
		/// for a null key.
		/// </summary>
		internal string GetOrderByForKey(IKeyDefinition keyDef)
		{
			StringBuilder sb = new StringBuilder();
          
			if (keyDef != null)
			{
				List<string> usedFieldNames = new List<string>();
				foreach (PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression nameExpr in keyDef.Fields)
				{
					if (!String.IsNullOrEmpty(sb.ToString()))
						sb.Append(",");

					string fldName = GetCommandBuilder().CreateIdentifierFromName(nameExpr.ToString());
					int idx = 1;
					string origFldName = fldName;
					// Duplicate identifiers get a counter suffix: two fields that both map to Name
					// yield "Name,Name1". An original shorter than MaxIdentifierSize-4 takes the
					// suffix; longer ones are replaced by Column1, Column2 and so on.
					while (usedFieldNames.Contains(fldName))
					{
						if (origFldName.Length < (GetCommandBuilder().MaxIdentifierSize-4))
						{
							fldName = origFldName + idx;
						}
						else
						{
							fldName = "Column" + idx;
						}
						idx++;
					}
					sb.Append(fldName);
					usedFieldNames.Add(fldName);
				}
			}
			return sb.ToString();
		}

        /// <summary>
        /// Processes DML statement into a ResultSet.
        /// </summary>
		public virtual Resultset ExecuteReader(IStatement statement, BlaiseParameterCollection parameters, ref bool isBlaiseDataSet, 
			ref System.Guid guid, SchemaTable schemaTable, IDataRecord dataRecord)
		{
			Resultset resultset = null; 
			bool getCount = false;
			int paramIndex = -1;
			string formName = null;
			IKeyDefinition key = null;
			bool retrievingSearchArgument = false;
			string searchArgument = null;
			string searchOperator = null;

			// Form-ID inclusion is reset for every statement and switched on only when the select
			// list names the FormID item.
			SetIncludeFormID(false);

			// Only SELECT statements are processed; for a null statement or any other kind the
			// method returns null.
			if (statement != null)
			{
				if ((statement is SelectStatement))
				{
					SelectStatement selectStatement = (SelectStatement) statement;

					Expression exp;
					AliasedItem aliasedItem = selectStatement.SingleQueryExpression.SelectItems;
					DbObject dbObject = null;
					string identifier = null;

					int columnCount = 0;

                    // The dictionary compares keys ignoring case, on top of the upper-casing
                    // AddToSelectedItems applies.
                    Dictionary<string, string> selectedItems = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                    StringBuilder filterStr = new StringBuilder();
                    StringBuilder sortStr = new StringBuilder();

					AliasedItem fromClause = selectStatement.SingleQueryExpression.From;

					if (fromClause != null)
					{
						// Extracts the table name of the FROM clause, this name is used to benefit from indexes of block fields
						dbObject = (DbObject)((PritaNor.Blaise.Data.SQLParser.Table)fromClause.Item).Source;

						// The quotes are removed from the FROM name. When it differs from the data
						// model's name, it is matched case-insensitively against the key names,
						// and a match turns the query into a key search below.
						formName = Util.RemoveQuotes(dbObject.Identifier.ID);

						// If the FORM name is NOT the dataset then it can be used as key, we do not check on the existence of the form, as the
						// query is already validated.
						if (!StringComparer.OrdinalIgnoreCase.Equals(formName, _blaiseConnection.DataModel.Name))
						{
							foreach (IKeyDefinition keyDef in _blaiseConnection.DataModel.Keys)
							{
								if (StringComparer.OrdinalIgnoreCase.Equals(formName, keyDef.Name))
								{
									key = keyDef;
									break;
								}
							}
						}
                    }

					// Walks the select list as a linked list through Next, counting the items
					// processed in columnCount.
					while (aliasedItem != null || columnCount == 0)
					{
						// "*" selects every DataField of the record, expanding blocks recursively;
						// columnCount here counts every field visited, whatever its kind.
						if (aliasedItem.Item is Wildcard)
						{
							// retrieve all the fields
                            foreach (IField field in dataRecord.Fields)
                            {
                                if (field.Definition.FieldKind == FieldKind.DataField)
                                {
                                    if (field is IBlockField)
                                    {
                                        AddToSelectedItems(
                                            selectedItems,
                                            field as IBlockField,
                                            FunctionTypeEnum.None);
                                    }
                                    else
                                    {
                                        AddToSelectedItems(
                                            selectedItems,
                                            field.FullName,
                                            field.FullName,
                                            FunctionTypeEnum.None);
                                    }
                                }

                                columnCount++;
                            }
                            
							aliasedItem = aliasedItem.Next;
							continue;
						}

						// Every other select item must be an Expression whose Right is either a
						// function call or a column reference.
						exp = (Expression)aliasedItem.Item;

						// Process possible functions
						if (exp.Right is FunctionCall)
						{
							// Extract function call type
							FunctionCall functionCall = (exp.Right as FunctionCall);
							string functionName = functionCall.Name.ToLowerInvariant();

							// Only status and codename are accepted, compared in lower case; any
							// other function name throws.
							if (functionName != "status" && functionName != "codename")
							{
								throw new NotImplementedException(String.Format("{0} function has not been implemented yet", functionName));
							}

							// Extract function arguments
							exp = (Expression) functionCall.ExpressionArguments.Expression;

							// Extract function fields
							dbObject = (DbObject)exp.Right;
							identifier = dbObject.Identifier.ID;

							string name = identifier;

							// remove quotes
							if (name.Contains("`"))
							{
								name = name.Replace("`", null);
							}

							// status(Age) is stored under key Age_status with value "status;Age";
							// InitColumns later splits that value on ';' into the function and the
							// field.
							AddToSelectedItems(
								selectedItems, 
								String.Format("{0}_{1}", name, functionName), 
								String.Format("{0};{1}", functionName, name),
								FunctionTypeEnum.None);
							aliasedItem = aliasedItem.Next;
						}
						else
						{
							// Extract field names
							dbObject = (DbObject)exp.Right;
							identifier = dbObject.Identifier.ID;

							// handle Blaise internal meta data
                            if (identifier.StartsWith("["))
                            {
                                // The identifier is upper-cased before the switch, so bracketed
                                // metadata names in the select list match regardless of how the
                                // query spells their case.
                                switch (identifier.ToUpper())
                                {
                                    case AdditionalCommandText.BlaiseDataset:

										// get first table of the data interface with TableType Dataset
										PritaNor.Blaise.Data.Interface.Table table = _blaiseConnection.DataInterface.GetFirstTableByType(PritaNor.Blaise.Data.Interface.Table.TableTypeEnum.Dataset);

										if (table == null)
										{
											// or with TableType Flat
											table = _blaiseConnection.DataInterface.GetFirstTableByType(PritaNor.Blaise.Data.Interface.Table.TableTypeEnum.FlatData);
											if (table == null)
											{
												throw new BlaiseDataProviderException(
													"Cannot create BlaiseDataSet for " +
													"this DataInterface. Flat data " +
													"table is missing in DataInterface");
											}
										}

										// retrieve all the columns belonging to the table
										foreach (Column column in table.Columns.Values)
                                        {
                                            // Field columns are selected by field name and
                                            // metadata columns map to their metadata items.
                                            // Primary, foreign and other column types add nothing.
                                            switch (column.ColumnType)
                                            {
                                                case ColumnTypeEnum.BlaiseFieldColumn:
                                                    AddToSelectedItems(
														selectedItems, column.FieldName, column.FieldName, FunctionTypeEnum.None);

													// Only for a JinMidas data source, fields with at
													// least one special answer setting also get a status
													// companion, stored in the same "status;field" form
													// a status() call produces.
													if (_blaiseConnection.DataInterface.ConnectionInfo.DataSource ==
						                                DataSourceTypeEnum.JinMidas
					                                    && ((dataRecord.GetField(column.FieldName) as IDataField).Definition.SpecialAnswerSettings).Count > 0)
													{
														// add status column as well
														AddToSelectedItems(
															selectedItems,
															String.Format(
															"{0}_{1}", column.FieldName, "status"), 
															String.Format("{0};{1}", "status", column.FieldName),
															FunctionTypeEnum.None);
													}

                                                    break;

                                                case ColumnTypeEnum.FormID:
                                                    AddToSelectedItems(
														selectedItems, "FormID", AdditionalCommandText.FormID, FunctionTypeEnum.None);
                                                    break;

                                                case ColumnTypeEnum.ValidationStatus:
                                                    AddToSelectedItems(
														selectedItems, "ValidationStatus", AdditionalCommandText.ValidationStatus, FunctionTypeEnum.None);
                                                    break;

                                                case ColumnTypeEnum.DataStream:
                                                    AddToSelectedItems(
														selectedItems, "DataStream", AdditionalCommandText.DataStream, FunctionTypeEnum.None);
                                                    break;

                                                case ColumnTypeEnum.Primary:
                                                    break;

                                                case ColumnTypeEnum.Foreign:
                                                    break;

                                                default:
                                                    break;
                                            }

                                        }

                                        break;

                                    // The data-stream structure expands to three items: FormID,
                                    // KeyValue and DataStream.
                                    case AdditionalCommandText.BlaiseMetaDataStreamStructure:
										AddToSelectedItems(
											selectedItems, "FormID", AdditionalCommandText.FormID, FunctionTypeEnum.None);
										AddToSelectedItems(
											selectedItems, "KeyValue", AdditionalCommandText.KeyValue, FunctionTypeEnum.None);
										AddToSelectedItems(
											selectedItems, "DataStream", AdditionalCommandText.DataStream, FunctionTypeEnum.None);
                                        break;

                                    case AdditionalCommandText.FormID:
										AddToSelectedItems(
											selectedItems, "FormID", identifier, FunctionTypeEnum.None);
										// Notifies the subclass through the virtual hook that the
										// form ID column is wanted for this statement.
										SetIncludeFormID(true);
                                        break;

                                    case AdditionalCommandText.ValidationStatus:
										AddToSelectedItems(
											selectedItems, "DataStream",
											AdditionalCommandText.DataStream, FunctionTypeEnum.None);
                                        break;

                                    case AdditionalCommandText.KeyValue:
                                        AddToSelectedItems(
											selectedItems, "KeyValue", identifier, FunctionTypeEnum.None);
                                        break;

                                    case AdditionalCommandText.DataStream:
                                        AddToSelectedItems(
											selectedItems, "DataStream", identifier, FunctionTypeEnum.None);
                                        break;

                                    case AdditionalCommandText.Count:
                                        AddToSelectedItems(
											selectedItems, AdditionalCommandText.Count, identifier, FunctionTypeEnum.None);
                                        // getCount travels through CreateResultset to FillData,
                                        // and the Count item becomes an int column in InitColumns.
                                        getCount = true;
                                        break;

                                    default:
                                        break;
                                }
							}
							else
							{
								// Plain column names lose any backticks and are selected under
								// their own name.
								string word = identifier;

								if (word.Contains("`"))
								{
									word = word.Replace("`", null);
								}

								AddToSelectedItems(
									selectedItems, word, word, FunctionTypeEnum.None);
							}
							aliasedItem = aliasedItem.Next;
						}

						columnCount++;
					}

					// Sort order is rebuilt from the ORDER BY clause only; ProcessWhereClause and
					// ProcessSearchCondition may append to it afterwards.
					sortStr.Clear();

					if (selectStatement.OrderBy != null)
					{
						StringBuilder orderByClause = new StringBuilder();
						exp = (Expression) selectStatement.OrderBy.Expression;
						dbObject = (DbObject)exp.Right;
						orderByClause.Append(dbObject.Identifier.ID);

						// Only the first ORDER BY expression is read. When it names a key, the
						// key's field list becomes the sort order; otherwise the identifier is
						// used as written, with " DESC" added for descending order.
						IKeyDefinition keyDef = Util.GetKey(_blaiseConnection.DataModel, dbObject.Identifier.ID);
					    if (keyDef != null)
						{
							sortStr.Append(Util.GetOrderByForKey(keyDef));
						}
						else
						{
							sortStr.Append(dbObject.Identifier.ID);
						}

						if (!selectStatement.OrderBy.Asc)
						{
							sortStr.Append(" DESC");
						}
					}
					
					// The WHERE clause fills filterStr and may capture searchArgument and
					// searchOperator, which the key search below needs.
					ProcessWhereClause(statement, parameters, ref paramIndex, true, ref isBlaiseDataSet, guid, null, selectedItems, 
						filterStr, sortStr, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);

					// A key search requires the FROM name to match a key. Trigram keys are
					// rejected, and a missing search argument (no "SearchArgument op ?" comparison
					// in WHERE) is an error.
					if (key != null)
					{
						KeyKind kind = key.Kind;

						if (kind == KeyKind.Trigram)
						{
							throw new NotSupportedException(
								"Trigram keys are not supported when using text or xml files");
						}
						
						if (String.IsNullOrWhiteSpace(searchArgument))
						{
							throw new BlaiseDataProviderException(
								"Search argument for key search has not been provided");
						}

						ProcessSearchCondition(key, searchArgument, searchOperator, filterStr, sortStr, dataRecord);
					}

					// A missing OFFSET is -1; the value is passed on in the formID position of
					// CreateResultset.
					int offset = selectStatement.SingleQueryExpression.Offset == null ? -1 : (int) selectStatement.SingleQueryExpression.Offset;

					if (selectStatement.SingleQueryExpression.Top != null)
					{
						resultset = CreateResultset(
							selectedItems, 
							null, offset, 
							(int)selectStatement.SingleQueryExpression.Top, 
							schemaTable, dataRecord,
							filterStr.ToString(), sortOrder: sortStr.ToString(), getCount: getCount);
					}
					else if (selectStatement.SingleQueryExpression.Last != null)
					{
						// LAST n asks for the filtered record count first and starts at count - 1
						// - n, clamped at 0. For 100 records and LAST 10 that gives offset 89 with
						// a limit of 10.
						int recordCount = GetRecordCount(filterStr.ToString(), offset);

						int limit = recordCount - 1 - (int) selectStatement.SingleQueryExpression.Last;

						offset = limit < 0 ? 0 : limit;

						resultset = CreateResultset(
							selectedItems, 
							null, offset, 
							(int) selectStatement.SingleQueryExpression.Last, 
							schemaTable, dataRecord,
							filterStr.ToString(), sortOrder: sortStr.ToString(), getCount: getCount);
					}
					else
					{
						// Without TOP or LAST the limit is -1.
						resultset = CreateResultset(
							selectedItems, 
							null, offset,
							-1, 
							schemaTable, dataRecord,
							filterStr.ToString(), sortOrder: sortStr.ToString(), getCount: getCount);
					}
				}
			}

			return resultset;
		}

		/// <summary>
		/// Maps each ';'- or ','-separated field name to its schema column name, skipping names
		/// with no column. Given "A;B" where only A is known, the result is A's column name alone.
		/// </summary>
		protected static string GetTranslatedColumnNames(string expression, SchemaTable schemaTable)
		{
			StringBuilder result = new StringBuilder();

			foreach (string item in expression.Split(new[] { ';', ',' }))
			{
				ColumnInfo columnInfo = schemaTable.GetColumnInfoForField(item, ColumnTypeEnum.BlaiseFieldColumn);

				if (columnInfo != null)
				{
					if (!String.IsNullOrEmpty(result.ToString()))
						result.Append(",");

					result.Append(columnInfo.ColumnName);
				}
			}
			
			return result.ToString();
		}

		protected virtual Resultset CreateResultset(
			Dictionary<string, string> selectedItems, string keyValue, int formID, 
			int limit, SchemaTable schemaTable, 
			IDataRecord dataRecord, 
			string rowFilter, string sortOrder, bool getCount)
		{
			// InitColumns must come before FillData, because FillData writes into the column
			// layout it creates.
			Resultset resultset = new Resultset();

			resultset.RecordsAffected = 0;

			InitColumns(resultset, selectedItems, schemaTable, dataRecord);

			FillData(resultset, limit, formID, rowFilter, sortOrder, schemaTable, getCount, dataRecord);

			return resultset;
		}

		protected virtual void InitColumns(Resultset resultset, Dictionary<string, string> selectedItems, SchemaTable schemaTable, IDataRecord dataRecord)
		{
			// One Meta slot is made per selected item, and nIdx advances once per item, so
			// ordinals follow the dictionary's enumeration order.
			int nCols = selectedItems.Count;

			// create column meta info
			resultset.Meta = new Resultset.MetaData[nCols];
			
			IField field = null;

			int nIdx = 0;

			foreach (string selItem in selectedItems.Values)
			{
				field = null;
				// get datatype and type
				Type type = typeof(string);

				string name = selItem;

				if (name.Contains("`"))
				{
					name = name.Replace("`", null);
				}

				// A value without ';' is a plain field or metadata name; a value with one has the
				// form "function;field" built in ExecuteReader.
				string[] names = name.Split(new[] {';'});

				if (names.Length == 1)
				{
					// handle metadata stuff
					switch (name.ToUpper())
					{
						case AdditionalCommandText.FormID:
							// fill in
							FillColumn(resultset, nIdx, AdditionalCommandText.FormID, "FormID", typeof(int), ColumnTypeEnum.FormID, -1, schemaTable);
							break;

						case AdditionalCommandText.ValidationStatus:
							// The ValidationStatus column is the only one given a fixed maximum
							// size, 7; the others use -1.
							FillColumn(resultset, nIdx, AdditionalCommandText.ValidationStatus, "ValidationStatus", typeof(string), ColumnTypeEnum.ValidationStatus, 7, schemaTable);
							break;

						case AdditionalCommandText.KeyValue:
							FillColumn(resultset, nIdx, AdditionalCommandText.KeyValue, "KeyValue", type, ColumnTypeEnum.KeyValue, -1, schemaTable);
							break;

						case AdditionalCommandText.DataStream:
							FillColumn(resultset, nIdx, AdditionalCommandText.DataStream, "DataStream", typeof(byte[]), ColumnTypeEnum.DataStream, -1, schemaTable);
							break;

						case AdditionalCommandText.Count:
							FillColumn(resultset, nIdx, AdditionalCommandText.Count, AdditionalCommandText.Count, typeof(int), ColumnTypeEnum.FunctionCount, -1, schemaTable);
							break;

                        case AdditionalCommandText.BlaiseMetaDataStreamStructure:
							// fill in
							FillColumn(resultset, nIdx, AdditionalCommandText.FormID, "FormID", typeof(int), ColumnTypeEnum.FormID, -1, schemaTable);
							FillColumn(resultset, nIdx, AdditionalCommandText.KeyValue, "KeyValue", type, ColumnTypeEnum.KeyValue, -1, schemaTable);
							FillColumn(resultset, nIdx, AdditionalCommandText.DataStream, "DataStream", typeof(byte[]), ColumnTypeEnum.DataStream, -1, schemaTable);
                            break;

						default:
							// Any other name must resolve to a data field of the record; its
							// column type comes from the field's type definition, and anything
							// else throws.
							field = dataRecord.GetField(name);

							if (field is IDataField)
							{
								type = DataRecordHelper.GetColumnDataType((field as IDataField).Definition.TypeName, false);

								FillColumn(resultset, nIdx, name, name, type, ColumnTypeEnum.BlaiseFieldColumn, -1, schemaTable);
							}
							else
							{
								throw new ArgumentException(
									String.Format("Cannot retrieve item {0}, because it isn't a data field", name));
							}
							field = null;
							break;
					}
				}
				else
				{
					// The function name is lower-cased for the switch and the field name is taken
					// as written; metadata items cannot be wrapped in a function.
					string column = names[0].ToLower();
					name = names[1];

					// poor coding.. preventing behaviour
					if (name.ToUpper() == AdditionalCommandText.FormID.ToUpper() ||
						name.ToUpper() == AdditionalCommandText.ValidationStatus.ToUpper() ||
						name.ToUpper() == AdditionalCommandText.KeyValue.ToUpper() ||
						name.ToUpper() == AdditionalCommandText.DataStream.ToUpper() ||
						name.ToUpper() == AdditionalCommandText.Count.ToUpper() ||
						name.ToUpper() == AdditionalCommandText.BlaiseMetaDataStreamStructure.ToUpper())
					{
						throw new ArgumentException(
							String.Format("Cannot use function call {0} on item {1}", column, name));
					}

					field = dataRecord.GetField(name);

					if (field is IDataField)
					{
						switch (column)
						{
							// A status column is typed string and flagged as
							// ColumnTypeEnum.Status, which makes FillColumn register it under
							// NAME_STATUS.
							case "status":
								type = typeof(string);
								FillColumn(resultset, nIdx, name, name, type, ColumnTypeEnum.Status, -1, schemaTable, FunctionTypeEnum.Status);
								break;

                            // A codename column keeps the field column type but carries
                            // FunctionTypeEnum.CodeName, so its alias gains a "_CodeName" suffix.
                            case "codename":
                                type = typeof(string);
                                FillColumn(resultset, nIdx, name, name, type, ColumnTypeEnum.BlaiseFieldColumn, -1, schemaTable, FunctionTypeEnum.CodeName);
                                break;

							default:
								throw new NotImplementedException(
									String.Format(
										"Function {0} has not been implemented (yet)",
										column));
						}
					}
					else
					{
						throw new ArgumentException(
							String.Format("Cannot retrieve item {0}, because it isn't a data field", name));
					}

                    field = null;
				}


				nIdx++;
			}
		}

        protected virtual void FillColumn(Resultset resultset, int nIdx, string name, string columnName, Type type, ColumnTypeEnum columnType, int maxSize, SchemaTable schemaTable, FunctionTypeEnum functionType = FunctionTypeEnum.None)
        {
			// The alias becomes the visible column name; ColumnNames gets it upper-cased, while
			// ColumnIndexes is keyed by the alias as returned.
			string alias = GetColumnAlias(columnName, schemaTable, functionType);

			resultset.Meta[nIdx].Name = alias;
			resultset.Meta[nIdx].Type = type;
			resultset.Meta[nIdx].MaxSize = maxSize;
			resultset.Meta[nIdx].Ordinal = nIdx;
			resultset.Meta[nIdx].IsStatus = false;
			resultset.ColumnNames.Add(alias.ToUpper());
			resultset.ColumnIndexes.Add(alias, nIdx);
			// MetaDataDictionary is keyed by the upper-cased field name. Status columns use
			// NAME_STATUS so they sit beside the plain column of the same field, which
			// GetColumnIndex relies on.
			if (columnType != ColumnTypeEnum.Status)
			{
				resultset.MetaDataDictionary.Add(name.ToUpper(), resultset.Meta[nIdx]);
			}
			else
			{
				resultset.Meta[nIdx].IsStatus = true;
				resultset.MetaDataDictionary.Add(name.ToUpper() + "_STATUS", resultset.Meta[nIdx]);
			}

			// The column is also recorded in the schema table, where later GetColumnAlias calls
			// see its alias as taken.
			ColumnInfo colInfo = new ColumnInfo();
			colInfo.ColumnName = alias;
			colInfo.FieldName = name;
			colInfo.ColumnType = columnType;
			schemaTable.Columns.Add(schemaTable.Columns.Count - 1, colInfo);
		}

		protected virtual string GetColumnAlias(string name, SchemaTable schemaTable, FunctionTypeEnum functionType)
		{
			// rewrite column name, because only last part of a dotted ID is a column name, 
			// unless it's [A].B, then name should be A_B.
			// unless it's tbl.status(A.B), then name should be A_B_status.

			string columnName = name;
			// Dotted names keep only their last part: "Person.Age" becomes "Age". A bracketed last
			// part just loses its brackets, so "[FORMID]" becomes "FORMID".
			string[] sections = columnName.Split(new[]{'.'});
			int nLength = sections.Length;
		
			//remove [] characters, and retrieve the names
			if (sections[nLength - 1].Contains("["))
			{
				columnName = sections[nLength - 1].Replace("[", null);
				columnName = columnName.Replace("]", null);
			}
			else if (nLength > 1)
			{
				// A bracketed part before the last joins it with an underscore: "[A].B" becomes
				// "A_B". Otherwise brackets are dropped and only the text after the final dot is
				// kept, so "[X].Y.Z" becomes "Z".
				if (sections[nLength - 2].Contains("["))
				{
					columnName = String.Format("{0}_{1}", sections[nLength - 2], sections[nLength - 1]);
					columnName = columnName.Replace("[", null);
					columnName = columnName.Replace("]", null);
				}
				else
				{
					columnName = columnName.Replace("[", null);
					columnName = columnName.Replace("]", null);
					
					// remove everything else in the name that is in front of the last [.]
					if (columnName.Contains("."))
					{
						int pos = columnName.LastIndexOf('.');
						columnName = columnName.Substring(pos + 1, columnName.Length - pos - 1);
					}
				}
			}

			// make sure there's no other field with the same name exists
			int idx = 0;
			// A function type adds its enum name, e.g. "Age" with Status becomes "Age_Status".
			if (functionType != FunctionTypeEnum.None)
			{
				columnName = String.Format("{0}_{1}", columnName, functionType.ToString());
			}

			string origColumnName = columnName;

			if (schemaTable != null)
			{
				// Clashes with existing schema columns get a counter: "Age" becomes "Age_1", then
				// "Age_2". Without a schema table the name is returned unchecked.
				while (schemaTable.IsExistingColumnName(columnName))
				{
					idx++;
					columnName = String.Format("{0}_{1}", origColumnName, idx);
				}
			}

			return columnName;
		}

		/// <summary>
		/// Base version does nothing; ExecuteReader calls it with false at the start of each
		/// statement and with true when FormID is selected.
		/// </summary>
		public virtual void SetIncludeFormID(bool value)
		{
			
		}

		/// <summary>
		/// Base version holds nothing to release.
		/// </summary>
		public virtual void Close()
        {
			
        }
    }

}
