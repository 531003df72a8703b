using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Caching;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
	using Constants = PritaNor.Blaise.Data.Common.Constants; // the namespace PritaNor.Blaise.Constants would be found first
	/// <summary>
	/// DataSet and DataTable related methods form Tacp specific stuff
	/// </summary>
	internal class DataSetFormInfoTableAdapter : DataSetCaseInfoTableAdapter
	{
		#region fields
		/// <summary>
		/// Set once in the constructor and stays false when the table has no FormID column.
		/// </summary>
		private bool _formIDIsIdentifierColumn = false;
		private DateTime _beginstamp = Constants.MIN_BEGIN_STAMP;
		private DateTime _oldbeginstamp = Constants.MIN_BEGIN_STAMP;
		#endregion

		#region constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataInterface">data interface</param>
		/// <param name="table">table obj</param>
		/// <param name="dataTable">runtime data table</param>
		internal DataSetFormInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable) :
			base(dataInterface, table, dataTable)
		{
			// Uses the first FormID column only.
			Column fiColumn = table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
			if (fiColumn != null)
			{
				_formIDIsIdentifierColumn = fiColumn.IsIdentifierColumn;
			}
		}
		#endregion

		#region properties
		internal DateTime BeginStamp
		{
			get { return _beginstamp; }
		}

		internal DateTime OldBeginStamp
		{
			get { return _oldbeginstamp; }
		}
		#endregion

		#region public methods
		/// <summary>
		/// Not used for this table; the overload taking the record data does the update.
		/// </summary>
		/// <param name="formID"></param>
		/// <param name="pkFields"></param>
		/// <param name="guid"></param>
		/// <param name="beginstamp"></param>
		/// <param name="oldBeginstamp"></param>
		/// <param name="dataRecord"></param>
		/// <param name="useVersioning"></param>
		/// <param name="updateKind"></param>
		/// <param name="mainDataRow"></param>
		internal override void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp,
									IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
		{
		}

		/// <summary>
		/// Adds a new record to the provided <see cref="DataTable"/>
		/// </summary>
		/// <param name="formID">The unique ID of the active record</param>
		/// <param name="pkFields">A collection contatining <see id="DataFieldBase"/> implementation of all fields constituting the primary key</param>
		/// <param name="guid"><see cref="Guid"/> of the active record</param>
		/// <param name="beginstamp">Current beginstamp</param>
		/// <param name="oldBeginstamp">Original beginstamp. Used for detecting updated records</param>
		/// <param name="dataRecord">the active <see cref="IDataRecord"/> in the data entry session</param>
		/// <param name="recordData">A byte array containing the record data</param>
		/// <param name="validationStatus">Validation status of the record</param>
		/// <param name="useVersioning">Indicates if to use begin- and end stamps</param>
		/// <param name="updateKind">Indicates what kind of update to do. Insert, edit or update.</param>
		/// <param name="mainDataRow"></param>
		/// <param name="dataEntryStatus">The current DataEntryStatus of the record</param>
		/// <param name="activeMode">ActiveMode of the record...</param>
		internal void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp,
								IDataRecord dataRecord, byte[] recordData, ValidationStatus validationStatus, bool useVersioning, 
								BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow, string dataEntryStatus, string activeMode)
		{
			Object value = null;
			// A row supplied by the caller is filled in place. Otherwise a new row is created and
			// appended after all columns are set.
			DataRow row = mainDataRow;
			if (row == null)
			{
				row = _dataTable.NewRow();
			}

			foreach (Column column in _table.Columns.Values)
			{
				ColumnTypeEnum columnType = column.ColumnType;
				switch(columnType)
				{
					case ColumnTypeEnum.EndStamp:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.AuditTrail:
						// The audit trail column holds the active mode string.
						row[column.Name] = activeMode;
						break;

					case ColumnTypeEnum.AuditUser:
						row[column.Name] = DBNull.Value;
						break;

					case ColumnTypeEnum.BeginStamp:
						row[column.Name] = DBNull.Value;
						break;

					case ColumnTypeEnum.Duration:
						// A value of -1 is the placeholder for numeric columns this adapter does
						// not fill. Locked starts at 0.
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.ReferenceIndexCaseGUID:
						row[column.Name] = guid.ToString();
						break;

					case ColumnTypeEnum.FormID:
						// The form id is written unconditionally here, unlike in the flat data
						// adapter, which skips identifier columns.
						row[column.Name] = formID;
						break;

					case ColumnTypeEnum.ValidationStatus:
						// The status is stored by name here. The ListOfLoggedTransferIDs column
						// gets the numeric value of the same enum.
						row[column.Name] = validationStatus.ToString();
						break;

					case ColumnTypeEnum.LockingHost:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.Locked:
						row[column.Name] = 0;
						break;

					case ColumnTypeEnum.LockingUser:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.FieldContent:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.FieldHandle:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.Password:
						row[column.Name] = DBNull.Value;
						break;

					case ColumnTypeEnum.SchemeName:
						row[column.Name] = -1;
						break;

					case ColumnTypeEnum.DEStatus:
						row[column.Name] = dataEntryStatus;
						break;

					case ColumnTypeEnum.DataStream:
						// Bytes supplied by the caller take precedence. Otherwise the record is
						// compressed.
						byte[] data = GetDataStream(recordData, dataRecord);
						row[column.Name] = data;
						break;

					case ColumnTypeEnum.ListOfLoggedTransferIDs:
						row[column.Name] = ((int)validationStatus);
						break;

					// The begin stamp is left untouched, so a new row keeps the column default and
					// a supplied row keeps its current value.
					case ColumnTypeEnum.StartTime:
						//qForminfo has no 'real' primary key and therefore will not profit from MSSQLization
						//and therefore will not receive a modified beginstamp
						break;

					default:
						if (dataRecord == null && pkFields == null)
						{
							row[column.Name] = DBNull.Value;
						}
						else
						{
							// Key fields take precedence over the field of the same name in the
							// record. With neither a record nor key fields, the column gets
							// DBNull.
							value = GetValueFromKeyFields(column.FieldName, pkFields);
							if (value == null && dataRecord != null)
							{
								value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
							}

							if (value == null)
							{
								row[column.Name] = DBNull.Value;
							}
							else
							{
								row[column.Name] = value;
							}
						}
						break;
				}
			}

			if (mainDataRow == null)
			{
				_dataTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Create a <see cref="MemoryStream"/> and write the data to it. 
		/// </summary>
		/// <param name="recordData"></param>
		/// <param name="dataRecord">A<see cref="IDataRecord"/>implementation containing the data of the current entry session</param>
		/// <returns>The <see cref="MemoryStream"/> object, with data written on it</returns>
		internal byte[] GetDataStream(byte[] recordData, IDataRecord dataRecord)
		{
			// Supplied bytes are returned as they are, not copied. When both arguments are null,
			// the result is null.
			if (recordData != null)
			{
				return recordData;
			}

			if (dataRecord != null)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					// ToArray copies the buffer, so the returned array stays valid after the
					// stream is disposed.
					dataRecord.WriteCompressedData(ms);
					return ms.ToArray();
				}
			}

			return null;
		}

		private object GetValueFromKeyFields(string fieldName, IEnumerable<IFieldData> keyFields)
		{
			Object value = null;
			if (keyFields != null)
			{
				foreach (IFieldData keyField in keyFields)
				{
					// Names match ordinally without regard to case, and the first match wins.
					if (StringComparer.OrdinalIgnoreCase.Equals(keyField.Name,fieldName))
					{
						value = DataRecordHelper.GetValue(keyField, null);
						return value;
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Determine the 'new' auditstamp for a record. Only used in process method.
		/// </summary>
		/// <returns></returns>
		private DateTime GetNewBeginStamp()
		{
			return DateTime.MinValue;
		}

		private DateTime GetCurrentBeginStamp(IEnumerable<IFieldData> pkFields)
		{
			DateTime rc = DateTime.MinValue;
			List<object> recordKeys = new List<object>();
			foreach (IDataField pkField in pkFields)
			{
				recordKeys.Add(DataRecordHelper.GetValue(pkField, null));
			}
			return rc;
		}

		private DateTime GetCurrentBeginStamp(long formID)
		{
			DateTime rc = DateTime.MinValue;
			List<object> recordKeys = new List<object>(2);
			recordKeys.Add(formID);
			// The key is the form id, plus an end stamp of -1 only when the table has an EndStamp
			// column.
			if (_table.Columns.GetFirstColumnByType(ColumnTypeEnum.EndStamp) != null)
			{
				recordKeys.Add(-1);
			}
			return rc;
		}
		#endregion
	}
}
