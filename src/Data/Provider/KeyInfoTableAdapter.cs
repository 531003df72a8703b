using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
	/// <summary>
	/// Writes one row per key of the record: inserts on a new record or with versioning, otherwise
	/// updates the existing rows.
	/// </summary>
	internal class KeyInfoTableAdapter : BaseTableAdapter
	{
		private Dictionary<string, List<IDataField>> _keys = new Dictionary<string, List<IDataField>>(
		  StringComparer.OrdinalIgnoreCase);

		internal KeyInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
			: base(blaiseConnection, table, connectionBase)
		{
		}


		#region overriden base methods

		protected override void CreateStatements(ConnectionBase connectionBase)
		{
			CommandBuilderBase builder = connectionBase.CommandBuilder;

			_selectStatement = builder.CreateSelect();
			_insertStatement = builder.CreateInsert();
			_deleteStatement = builder.CreateDelete();
			_updateStatement = builder.CreateUpdate();

			Parameter parameter = null;
			Identifier identifier = null;

			// add columns to the insert and select statements
			foreach (Column col in _table.Columns.Values)
			{
				identifier = new Identifier(col.Name);
				parameter = new Parameter(DataRecordHelper.GetDbType(col, _dataRecord));

				_selectStatement.Select.Add(identifier);

				// Identifier columns are left out of the insert, so the database fills them.
				if (!col.IsIdentifierColumn)
				{
					_insertStatement.Values.Add(identifier, parameter);
				}

				// add columns to the update part for the updateable columns in the column collection
				// update is applied for columns with the type below
				if (col.ColumnType == ColumnTypeEnum.GlobalKeyIndex || col.ColumnType == ColumnTypeEnum.TimeStamp)
				{
					_updateStatement.Set.Add(identifier, parameter);
				}
			}

			_selectStatement.From.Add(_table.FullyQualifiedName);
			_insertStatement.TableName = _table.FullyQualifiedName;
			_deleteStatement.TableName = _table.FullyQualifiedName;
			_updateStatement.TableName = _table.FullyQualifiedName;

			// where clause needed for update, delete
			Index pkIndex = _table.GetPrimaryKey();

			// Unlike the other adapters, every key column filters the delete, so one delete hits
			// one key row.
			foreach (Column col in pkIndex.ColumnList)
			{
				parameter = new Parameter(DataRecordHelper.GetDbType(col, _dataRecord));

				ConditionEqual condition = new ConditionEqual(col.FullyQualifiedName, parameter);
				_selectStatement.Where.And(condition);
				_updateStatement.Where.And(condition);
				_deleteStatement.Where.And(condition);
			}
		}

		#endregion

		internal override void Update(long dmKey, long formID, IEnumerable<Shared.IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
		{
			int columnCount = this._table.Columns.Count;

			List<object> keyInfo = null;
			object value = null;

			if (updateKind == BlaiseDataAdapter.UpdateKindEnum.Insert || useVersioning)
			{
				// For each key in dataRecord
				foreach (IKey keyInfoItem in dataRecord.Keys)
				{
					keyInfo = new List<object>(columnCount);

					foreach (Column col in this._table.Columns.Values)
					{
						switch (col.ColumnType)
						{
							case ColumnTypeEnum.GUID:
								keyInfo.Add(dmKey);
								break;
							case ColumnTypeEnum.TimeStamp:
								keyInfo.Add(beginstamp);
								break;
							case ColumnTypeEnum.KeyName:
								// Key names are stored in upper case.
								keyInfo.Add(keyInfoItem.Name.ToUpper());
								break;
							case ColumnTypeEnum.GlobalKeyIndex:
								keyInfo.Add(keyInfoItem.KeyValue);
								break;
							case ColumnTypeEnum.FormID:
								keyInfo.Add(formID);
								break;
							default:

								// Since the fieldname of the column of the aux-fields are configured on fieldnames w/o .Answer
								// we don't have to mangle the column names anymore, see also the BlaiseColumn.BuildDefaultName() method
								value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
								if (value == null)
								{
									keyInfo.Add(DBNull.Value);
								}
								else
								{
									keyInfo.Add(value);
								}
								break;
						}
					}
					connectionBase.ExecuteNonQuery(InsertStatement, keyInfo, false);
				}
			}
			else
			{
				// For each key in dataRecord
				foreach (IKey keyInfoItem in dataRecord.Keys)
				{
					// Values follow the update's parameter order: first the set columns, then one
					// per primary key column for the where clause.
					keyInfo = new List<object>(columnCount + 1); // as we have to add a timestamp

					// Only the key value and timestamp columns are set by the update, so only
					// these columns add a value here.
					foreach (Column col in this._table.Columns.Values)
					{
						if (col.ColumnType != ColumnTypeEnum.GlobalKeyIndex && col.ColumnType != ColumnTypeEnum.TimeStamp)
						{
							continue;
						}
						switch (col.ColumnType)
						{
							case ColumnTypeEnum.TimeStamp:
								keyInfo.Add(beginstamp);
								break;
							case ColumnTypeEnum.GlobalKeyIndex:
								keyInfo.Add(keyInfoItem.KeyValue);
								break;
							default:

								// Since the fieldname of the column of the aux-fields are configured on fieldnames w/o .Answer
								// we don't have to mangle the column names anymore, see also the BlaiseColumn.BuildDefaultName() method
								value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
								if (value == null)
								{
									keyInfo.Add(DBNull.Value);
								}
								else
								{
									keyInfo.Add(value);
								}
								break;
						}
					}

					foreach (Column col in this._table.GetPrimaryKey().ColumnList)
					{
						switch (col.ColumnType)
						{
							case ColumnTypeEnum.GUID:
								keyInfo.Add(dmKey);
								break;
							case ColumnTypeEnum.TimeStamp:
								// The old timestamp finds the row to update, while the set part
								// writes the new one.
								keyInfo.Add(oldBeginstamp);
								break;
							case ColumnTypeEnum.FormID:
								keyInfo.Add(formID);
								break;
							case ColumnTypeEnum.KeyName:
								// Key names are stored in upper case, as in the insert path.
								keyInfo.Add(keyInfoItem.Name.ToUpper());
								break;
							default:
								// Since the fieldname of the column of the aux-fields are configured on fieldnames w/o .Answer
								// we don't have to mangle the column names anymore, see also the BlaiseColumn.BuildDefaultName() method
								value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
								if (value == null)
								{
									keyInfo.Add(DBNull.Value);
								}
								else
								{
									keyInfo.Add(value);
								}
								break;
						}
					}
					connectionBase.ExecuteNonQuery(UpdateStatement, keyInfo, false);
				}
			}
		}
	}
}
