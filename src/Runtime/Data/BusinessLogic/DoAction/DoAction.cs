namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	using IntCheckSeverity = PritaNor.Blaise.Data.Shared.CheckKind;
	using IntFieldDef = PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.FieldDefinitionType;

	using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
	using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;
	using PritaNor.Blaise.Data.Provider;
	using PritaNor.Blaise.Data.Shared;
	using PritaNor.Blaise.Meta.Runtime.Expressions;
	using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
	using PritaNor.Blaise.Constants;
	using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
	using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
	using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
	using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
	using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
	using PritaNor.Blaise.Runtime.DataContract.Data;
	using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
	using PritaNor.Blaise.Runtime.DataConversion;
	using PritaNor.Blaise.Runtime.Routing;
	using PritaNor.Blaise.Runtime.RulesEngine;
	using PritaNor.Blaise.Shared.Util;
	using PritaNor.Blaise.Data.Common;
	using PritaNor.Blaise.Meta.ValueTypes;
	using PritaNor.Blaise.Meta.Runtime;
	using PritaNor.Blaise.Data.DataValues;

	/// <summary>
	/// Base class for the Do-actions. Each action must override ExecuteAction().
	/// </summary>
	public abstract class DoAction<T, S> : IDoAction<S>
		where T : IBaseAction
		where S : IDataServiceResponse
	{

		private T _action;

		/// <summary>
		/// Implementation of the action.
		/// Execute this after calling Init();
		/// </summary>
		public abstract S ExecuteAction();

		/// <summary>
		/// Initialize a DoAction. This will make an internal copy of the parameters.
		/// </summary>
		/// <param name="action">BaseState containing data keys for read and write actions</param>
		internal DoAction(T action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			if (action.State == null)
			{
				throw new ArgumentException("The state for the action cannot be null");
			}
			_action = action;
		}

		/// <summary>
		/// Original action bound to this object
		/// </summary>
		protected virtual T Action
		{
			get { return _action; }
		}

		/// <summary>
		/// Returns the file name of the data file relating the the action
		/// </summary>
		protected virtual string DataFileName		
		{
			get 
			{
				IInstrumentConfiguration config = new ConfigurationLogic().GetInstrumentConfiguration(Action.State.InstrumentId.ToString());
				if (config != null)
				{
					return config.DataFileName;
				}
				throw new ArgumentException("No instrument configuration found for " + Action.State.InstrumentName + " (" + Action.State.InstrumentId.ToString() + ")");
			}
		}

		/// <summary>
		/// Returns the file name of the datamodel file relating to the action
		/// </summary>
		protected virtual string DatamodelFileName
		{
			get { return this.MainDatamodelFileName; }
		}

		/// <summary>
		/// Returns the file name of the main datamodel file relating to the action
		/// </summary>
		protected virtual string MainDatamodelFileName
		{
			get
			{
				IInstrumentConfiguration config = new ConfigurationLogic().GetInstrumentConfiguration(Action.State.InstrumentId.ToString());
				if (config != null)
				{
					return config.MetaFileName;
				}
				throw new ArgumentException("No instrument configuration found for " + Action.State.InstrumentName + " (" + Action.State.InstrumentId.ToString() + ")");
			}
		}

		/// <summary>
		/// Return the filename for a data file
		/// </summary>
		/// <param name="instrumentId">InstrumentId</param>
		/// <param name="localName">local file name relative to the configuration file</param>
		/// <returns>full path to file</returns>
		protected string GetDataFileName(string instrumentId, string localName)
		{
			IInstrumentConfiguration config = new ConfigurationLogic().GetInstrumentConfiguration(instrumentId);
			if (config != null)
			{
				string fileName = config.DataFileName;
				if (!string.IsNullOrEmpty(localName))
				{
					string basePath = Path.GetDirectoryName(fileName);
					fileName = SearchPath.SearchFile(localName, basePath);
				}
				return fileName;
			}
			throw new ArgumentException("No instrument configuration found for " + instrumentId);
		}

		/// <summary>
		/// Return the filename for a file related to the datamodel file
		/// </summary>
		/// <param name="localname">local file name relative to the datamodel file</param>
		/// <returns>full path to file</returns>
		protected string GetFileName(string localname)
		{
			string basePath = Path.GetDirectoryName(this.MainDatamodelFileName);
			return SearchPath.SearchFile(localname, basePath);
		}

		/// <summary>
		/// Return a data provider connected to the data file of the action.
		/// </summary>
		/// <returns>opened data provider</returns>
		protected IDataProvider CreateDataProvider()
		{
			// CreateDataProvider follows relative data files until it reaches one that holds its
			// own data; each hop is resolved through that instrument's configuration.
			RecordAccessor dbAccessor = DataProviderCache.Instance.GetDataProvider(DataFileName) as RecordAccessor;
			List<string> relFiles = new List<string>();
			// The chain may be several hops long, and every hop must resolve on this machine, or a
			// NotSupportedException is thrown.
			while (dbAccessor.Connection.DataInterface.IsRelative)
			{
				BlaiseConnectionStringBuilder csb = new BlaiseConnectionStringBuilder(dbAccessor.Connection.DataInterface.ConnectionInfo.GetConnectionString(PritaNor.Blaise.Data.Factory.Util.GetInternalPWD()));
				string host = csb.Host;
				if (!string.IsNullOrEmpty(host) && !Network.IsLocalmachine(host))
				{
					throw new NotSupportedException("DataServer cannot access data on other data server yet");
				}
				// An empty ExternalFileName yields the configured data file of the referenced
				// instrument; otherwise the name is searched for relative to that file's folder.
				string fileName = GetDataFileName(csb.InstrumentID, csb.ExternalFileName);
				// relFiles is kept sorted so BinarySearch works; a hit means the chain came back
				// to a file already visited, and without this check the loop would not end.
				int index = relFiles.BinarySearch(fileName, StringComparer.OrdinalIgnoreCase);	// quick check for relatives referring to itself
				if (index >= 0)
				{
					throw new Exception(string.Format("Relative data file {0} refers to itself", fileName));
				}
				// ~index is the insertion point that BinarySearch returns on a miss, so inserting
				// there keeps the list sorted.
				relFiles.Insert(~index, fileName);
				dbAccessor = DataProviderCache.Instance.GetDataProvider(fileName) as RecordAccessor;
			}
			return dbAccessor;
		}

		/// <summary>
		/// Fill the UpdateRecord of a RouteEngine/DataValidator with data
		/// </summary>
		protected static void FillUpdateRecord(IRouteEngine dataValidator, IEnumerable<FieldData> fields)
		{
			if (fields != null)
			{
				foreach (FieldData item in fields)
				{
					FillFieldData(item, dataValidator.UpdateRecord);
				}
			}
		}

		/// <summary>
		/// Fill any updaterecord
		/// </summary>
		protected static void FillUpdateRecord(IUpdateRecord updateRecord, IEnumerable<FieldData> fields)
		{
			FillUpdateRecord(updateRecord, fields, null);
		}

		/// <summary>
		/// Fill any updaterecord
		/// </summary>
		protected static void FillUpdateRecord(IUpdateRecord updateRecord, IEnumerable<FieldData> fields, IEnumerable<CheckData> checks)
		{
			if (fields != null)
			{
				foreach (FieldData item in fields)
				{
					FillFieldData(item, updateRecord);
				}
			}
			if (checks != null)
			{
				foreach (CheckData item in checks)
				{
					// Checks without a value are skipped and not added to the record.
					if (item.Value != null)
					{
						// The check kind is mapped between the two enums by member name, so both
						// enums must define the same names or Enum.Parse throws.
						IntCheckSeverity kind = (IntCheckSeverity)Enum.Parse(typeof(IntCheckSeverity), Enum.GetName(typeof(CheckSeverity), item.Value.Kind));
						updateRecord.Checks.Add(item.Name, kind, item.Value.Value).Value.IsSuppressed = item.Value.IsSuppressed;
					}
				}
			}
		}

		protected VoidResponse CreateVoidResponse()
		{
			VoidResponse voidResponse = new VoidResponse();
			voidResponse.DataState = Action.State;
			voidResponse.Result = new DataContract.Common.ActionResult.ActionResult();
			voidResponse.Result.Result = ResultCode.Success;
			return voidResponse;
		}

		private static void FillFieldData(FieldData fieldData, IUpdateRecord iUpdateRecord)
		{
			// Validations
			if (fieldData == null)
			{
				throw new ArgumentNullException("fieldData");
			}
			if (iUpdateRecord == null)
			{
				throw new ArgumentNullException("iUpdateRecord");
			}
			if (fieldData.BasicFieldDefinition == null)
			{
				throw new ArgumentException("fieldData.BasicFieldDefinition is null");
			}

			BaseAnswerValue baseAnswerValue = fieldData.Answer;

			// Create instance of IFieldData
			IFieldData iFieldData = iUpdateRecord.Fields.Add(fieldData.BasicFieldDefinition.Name, ConvertToType(fieldData.BasicFieldDefinition.FieldType));

			// Fill value of IFiedlData
			FillUpdateField(iFieldData, baseAnswerValue);
		}

		private static void FillUpdateField(IFieldData updateField, BaseAnswerValue baseAnswerValue)
		{
			if (baseAnswerValue == null)
			{
				throw new ArgumentNullException("baseAnswerValue");
			}
			if (updateField == null)
			{
				throw new ArgumentNullException("updateField");
			}

			// A normal answer with no BaseValue leaves the added field without a value; statuses
			// other than Normal and SpecialAnswer also set no value.
			if (baseAnswerValue.Status == AnswerStatus.Normal)
			{
				if (baseAnswerValue.BaseValue != null)
				{
					FillUpdateField(updateField.Value, baseAnswerValue.BaseValue);
				}
			}
			else if (baseAnswerValue.Status == AnswerStatus.SpecialAnswer)
			{
				updateField.Value.SpecialAnswer = baseAnswerValue.SpecialAnswer;
			}
		}

		/// <summary>
		/// When the object value does not match the field's data type, the switch breaks and
		/// nothing is assigned, with no error; only an unknown DataType throws.
		/// </summary>
		private static void FillUpdateField(IDataValue iDataValue, BaseObjectValue baseObjectValue)
		{
			// assignment statements
			switch (iDataValue.DataType)
			{
				case DataType.String:
					StringObjectValue stringObjectValue = baseObjectValue as StringObjectValue;
					StringValue stringValue = iDataValue as StringValue;
					if ((stringObjectValue != null) && (stringValue != null))
					{
						stringValue.Value = stringObjectValue.Value;
						return;
					}
					break;
				case DataType.Integer:
					// This marker is the most negative decimal, which is used to mean that no
					// decimal value was found; an answer with exactly this value is therefore
					// never written.
					decimal integerValue = new decimal(-1, -1, -1, true, 0);
					if (baseObjectValue.DataType == ValueDataType.Decimal)
					{
						DecimalObjectValue decimalObjectValue = baseObjectValue as DecimalObjectValue;
						if (decimalObjectValue != null)
						{
							integerValue = decimalObjectValue.Value;
						}
					}
					else if (baseObjectValue is IntegerObjectValue)
					{
						// the form DataConversion sends integer answers in
						integerValue = ((IntegerObjectValue)baseObjectValue).Value;
					}

					IntegerValue integerIDataValue = iDataValue as IntegerValue;
					if ((integerIDataValue != null) && (integerValue != new decimal(-1, -1, -1, true, 0)))
					{
						integerIDataValue.Value = integerValue;
						return;
					}
					break;
				case DataType.Real:
					decimal realValue = new decimal(-1, -1, -1, true, 0);
					if (baseObjectValue.DataType == ValueDataType.Decimal)
					{
						DecimalObjectValue decimalObjectValue = baseObjectValue as DecimalObjectValue;
						if (decimalObjectValue != null)
						{
							realValue = decimalObjectValue.Value;
						}
					}

					RealValue realIDataValue = iDataValue as RealValue;
					if ((realIDataValue != null) && (realValue != new decimal(-1, -1, -1, true, 0)))
					{
						realIDataValue.Value = realValue;
						return;
					}
					break;
				case DataType.Date:
					DateObjectValue dateObjectValue = baseObjectValue as DateObjectValue;
					DateValue dateValue = iDataValue as DateValue;
					if ((dateObjectValue != null) && (dateValue != null))
					{
						dateValue.Value = dateObjectValue.Value;
						return;
					}
					break;
				case DataType.Time:
					TimeObjectValue timeObjectValue = baseObjectValue as TimeObjectValue;
					TimeValue timeValue = iDataValue as TimeValue;
					if ((timeObjectValue != null) && (timeValue != null))
					{
						// Only the time of day is kept; it is added to today's date because
						// TimeValue holds a DateTime.
						timeValue.Value = DateTime.Today.Add(timeObjectValue.Value);
						return;
					}
					break;
				case DataType.Enumeration:
					IntegerObjectValue enumerationObjectValue = baseObjectValue as IntegerObjectValue;
					EnumerationValue enumerationValue = iDataValue as EnumerationValue;
					if ((enumerationObjectValue != null) && (enumerationValue != null))
					{
						enumerationValue.Value = enumerationObjectValue.Value;
						return;
					}
					break;
				case DataType.Classification:
					StringObjectValue classificationObjectValue = baseObjectValue as StringObjectValue;
					ClassificationValue classificationValue = iDataValue as ClassificationValue;
					if ((classificationObjectValue != null) && (classificationValue != null))
					{
						classificationValue.Value = classificationObjectValue.Value;
						return;
					}
					break;
				case DataType.Set:
					ListOfIntegersObjectValue listObjectValue = baseObjectValue as ListOfIntegersObjectValue;
					SetValue setValue = iDataValue as SetValue;
					if ((listObjectValue != null) && (setValue != null))
					{
						// The list is copied into a new array, so later changes to the answer list
						// do not reach the record.
						setValue.Value = listObjectValue.Value.ToArray();
						return;
					}
					break;
				default:
					throw new InvalidOperationException("Unknown DataType");
			}
		}

		/// <summary>
		/// Maps the contract field type to the provider data type; any unlisted type throws, so new
		/// field types need a case here.
		/// </summary>
		private static DataType ConvertToType(IntFieldDef fieldDataType)
		{
			switch (fieldDataType)
			{
				case IntFieldDef.String:
					return DataType.String;
				case IntFieldDef.Integer:
					return DataType.Integer;
				case IntFieldDef.Date:
					return DataType.Date;
				case IntFieldDef.Time:
					return DataType.Time;
				case IntFieldDef.Enumeration:
					return DataType.Enumeration;
				case IntFieldDef.Classification:
					return DataType.Classification;
				case IntFieldDef.Set:
					return DataType.Set;
				case IntFieldDef.Real:
					return DataType.Real;
				default:
					throw new InvalidOperationException("Unknown FieldDefinitionType");
			}
		}

		/// <summary>
		/// Add an error message to a IHasGetResult
		/// </summary>
		/// <param name="response">response of an action</param>
		/// <param name="result">result code</param>
		internal void SetResult(IDataServiceResponse response, ErrorCode result, string message)
		{
			SetResult(response, (int)result, message);
		}

		/// <summary>
		/// Add an error message to a IHasGetResult
		/// </summary>
		/// <param name="response">response of an action</param>
		/// <param name="result">result code</param>
		internal void SetResult(IDataServiceResponse response, StandardErrorCode result, string message)
		{
			SetResult(response, (int)result, message);
		}

		/// <summary>
		/// Add an error message to a IHasGetResult
		/// </summary>
		/// <param name="response">response of an action</param>
		/// <param name="result">result code</param>
		internal void SetResult(IDataServiceResponse response, int result, string message)
		{
			// The response must implement IHasGetResult or the cast throws; if it has no result
			// object, the message and code are dropped.
			IActionResult actionResult = ((IHasGetResult)response).GetResult();
			if (actionResult != null)
			{
				actionResult.ErrorMessage = message;
				actionResult.SetResult(result);
			}
		}

		/// <summary>
		/// Copy a standard result to an actionresult2
		/// </summary>
		/// <param name="source">original result</param>
		/// <param name="target">destination result</param>
		internal void CopyResult(IHasResult source, IHasResult2 target)
		{
			// Any result that is not a success becomes Failure, so the finer error code is lost
			// and only the message is carried over.
			ActionResult2 result = target.Result;
			result.Result = source.Result.IsSucceeded
				? (int)ResultCode.Success
				: (int)ResultCode.Failure;
			result.ErrorMessage = source.Result.ErrorMessage;
		}

	}
}
