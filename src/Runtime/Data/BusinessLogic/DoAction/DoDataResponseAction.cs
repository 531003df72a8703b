/*
 * Reads one record from the action's data file, found either by form ID or by key field values,
 * and returns it in a DataResponse. Subclasses choose the output by overriding IncludeChecks and
 * DataFormat. The compressed format returns raw bytes in CompressedData; otherwise the record's
 * fields, and optionally its checks, are converted to data contract arrays. Data provider errors
 * become an Error result, and other exceptions propagate to the caller.
 */
namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	using DataFormat = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.DataFormat;
	using System;
	using PritaNor.Blaise.Data.Provider;
	using PritaNor.Blaise.Data.Shared;
	using PritaNor.Blaise.Meta.Runtime;
	using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
	using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
	using PritaNor.Blaise.Runtime.DataContract.Data;
	using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
	using PritaNor.Blaise.Runtime.DataConversion;
	using PritaNor.Blaise.Runtime.RulesEngine;

	public abstract class DoDataResponseAction<T> : DoAction<T, DataResponse>
		where T : DataResponseAction
	{
		internal DoDataResponseAction(T action) : base(action) { }

		/// <summary>
		/// Defaults to false, so checks are left out unless a subclass overrides this.
		/// </summary>
		internal virtual bool IncludeChecks
		{
			get { return false; }
		}

		internal virtual DataFormat DataFormat
		{
			get { return DataFormat.Record;  }
		}

		/// <summary>
		///	Returns a record from the current value set base on the supplied key.
		/// </summary>
		/// <returns>
		///		A Core stored record representing the data specified by the Action.DataKey. The
		///		record will have CheckStates (and corresponding checks returned).
		///	</returns>
		public override DataResponse ExecuteAction()
		{
			if (Action.DataKey == null)
			{
				throw new ArgumentNullException("No DataKey specified");
			}

			IDataProvider dbAccessor = this.CreateDataProvider();
			IStoredRecord storedRecord = null;
			byte[] record = null;

			DataResponse response = new DataResponse();
			response.DataState = Action.State;
			response.Result = new DataContract.Common.ActionResult.ActionResult();

			try
			{
				switch (Action.DataKey.DataKeyType)
				{
					// If the key's DataKeyType is FormIDKey but it is not a FormIDKey object,
					// nothing is read, and the response succeeds with null CompressedData.
					case DataKeyType.FormIDKey:
						FormIDKey formIDKey = Action.DataKey as FormIDKey;
						if (formIDKey != null)
						{
							storedRecord = dbAccessor.ReadRecord(formIDKey.FormID);
						}
						break;
					case DataKeyType.KeyValueKey:
						KeyValueKey keyValueKey = Action.DataKey as KeyValueKey;
						if (keyValueKey == null)
						{
							throw new ArgumentException("nil KeyValueKey");
						}
						if (keyValueKey.KeyFields == null)
						{
							throw new ArgumentException("No KeyFields in KeyValueKey");
						}
						// The key fields are loaded into a new update record so that their values
						// reach the provider as typed field data.
						IUpdateRecord updateRecord = DataFactory.CreateUpdateRecord();
						FillUpdateRecord(updateRecord, keyValueKey.KeyFields);
						string keyName = keyValueKey.ActiveKeyName;
						// Without an active key name, the lookup uses the primary key.
						if (string.IsNullOrEmpty(keyName))
						{
							keyName = "PRIMARY";
						}
						if(this.DataFormat == DataFormat.Compressed)
						{
							record = dbAccessor.ReadCompressedData(updateRecord.Fields, keyName);
						}
						else
						{
							storedRecord = dbAccessor.ReadRecord(updateRecord.Fields, keyName);
						}
						break;
					default:
						throw new Exception("Unknown DataKeyType");
				}
		
				// storedRecord stays null on the compressed path, so the else branch returns the
				// compressed bytes.
				if(storedRecord != null)
				{
					response.DataFields = DataContractConvert.ToFieldDataList(storedRecord.Fields).ToArray();
					if (this.IncludeChecks)
					{
						response.Checks = DataContractConvert.ToCheckDataList(storedRecord.Checks).ToArray();
					}
					// A FormID of zero or less is not copied, which leaves the FormID that the
					// action's state already had.
					if (storedRecord.FormID > 0)
					{
						response.DataState.FormID = storedRecord.FormID;
					}
				}
				else
				{
					response.CompressedData = record;
				}
				response.Result.Result = DataContract.Common.ActionResult.ResultCode.Success;
			}
			catch (BlaiseDataProviderException ex)
			{
				response.Result.Result = DataContract.Common.ActionResult.ResultCode.Error;
				response.Result.ErrorMessage = ex.Message;
			}
			return response;
		}
	}
}
