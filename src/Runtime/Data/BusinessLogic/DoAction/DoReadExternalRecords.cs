/*
 * Searches an external data file by key and returns the matching rows together with a field
 * definition for each field name. The data and datamodel file names are taken from the action
 * through GetFileName. ExecuteAction checks the search key and calls SearchRecords with the result
 * limit, field filter and start index. It converts each returned row into a DataRow and sets the
 * field types from the data types of the first row's values. Provider exceptions become an Error
 * result; other exceptions propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Class for handling the dorecords action, used by <see cref="DataServiceBL"/>
    /// </summary>
    internal class DoReadExternalRecords : DoAction<ReadExternalRecordsAction, DataRecordsResponse>
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DoReadExternalRecords" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoReadExternalRecords(ReadExternalRecordsAction action)
            : base(action)
        {
        }

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets the external data file name. The file from which data is read.
		/// </summary>
		/// <returns></returns>
		protected override string DataFileName
		{
			get
			{
				return GetFileName(this.Action.DataFileName);
			}
		}

		/// <summary>
		/// Gets the external datamodel file name.
		/// </summary>
		/// <returns></returns>
		protected override string DatamodelFileName
		{
			get
			{
				return GetFileName(this.Action.DatamodelFileName);
			}
		}


		#endregion properties

		#region methods

		/// <summary>
		/// Executes the action.
		/// </summary>
		/// <returns></returns>
		public override DataRecordsResponse ExecuteAction()
        {
            // These checks run before the response exists, so invalid input reaches the caller as
            // an exception, not as an Error result.
            if (this.Action.SearchKey == null)
            {
                throw new ArgumentNullException("No SearchKey specified");
            }

            var keyName = this.Action.SearchKey.ActiveKeyName;
            if (string.IsNullOrEmpty(keyName))
            {
                throw new ArgumentException("Empty keyname not allowed");
            }
            
			var searchString = this.Action.SearchKey.KeyValue;
			if (string.IsNullOrEmpty(keyName))
			{
				throw new ArgumentException("Empty searchstring not allowed");
			}

            var dp = this.CreateDataProvider();
            var response = new DataRecordsResponse
                               {
                                   DataState = this.Action.State,
                                   Result = new ActionResult()
                               };
			try
			{
			    // The key value is taken straight from the search key; nothing here builds it from
			    // key fields.
			    var searchResult = dp.SearchRecords(this.Action.SearchKey.KeyValue, keyName, this.Action.MaxResults, this.Action.FieldFilter, this.Action.StartIndex);
				if (searchResult != null)
				{
					// With zero results, FieldDefinitions and DataRows stay unset but ResultCount
					// is still copied. A null searchResult leaves ResultCount at its default.
					if (searchResult.ResultCount > 0)
					{
						var fieldDefinitions = new List<BasicFieldDefinition>();
						// One definition per field name, in order. Each FieldType is filled in
						// later from the first row.
						foreach (var fieldname in searchResult.FieldNames)
						{
							fieldDefinitions.Add(
									new BasicFieldDefinition()
									{
										Name = fieldname
									});
						}

						var dataRows = new List<DataRow>();
						IDataRow firstdr = null;
						foreach (var r in searchResult.DataRows)
						{
							var row = new DataRow();
							row.DataValues = DataContractConvert.ToAnswerValueList(r);

							dataRows.Add(row);

							// The first row is kept so its values can supply the field types.
							if (firstdr == null)
							{
								firstdr = r;
							}
						}

						if (firstdr != null)
						{
							var i = 0;
							// Value i of the first row sets the type of definition i. For example,
							// names A, B and C with a two-value first row leave C's type at its
							// default. Three names with four values throw an ArgumentException,
							// which this method does not catch.
							foreach (IDataValue v in firstdr)
							{
								if (i >= fieldDefinitions.Count)
								{
									throw new ArgumentException("More datavalues than fieldnames");
								}

								fieldDefinitions[i].FieldType = DataContractConvert.ToFieldDefinitionType(v.DataType);
								i++;
							}
						}

						response.FieldDefinitions = fieldDefinitions.ToArray();
						response.DataRows = dataRows.ToArray();
						// A null start index from the search becomes 0.
						response.StartIndex = searchResult.StartIndex.GetValueOrDefault();
					}

					response.ResultCount = searchResult.ResultCount;
				}

				// Success is set even when the search returned null.
				response.Result.Result = ResultCode.Success;
            }
			catch (BlaiseDataProviderException dapex)
			{
				response.Result.Result = ResultCode.Error;
				response.Result.ErrorMessage = dapex.Message;
			}

			return response;
        }
		#endregion methods
	}
}
