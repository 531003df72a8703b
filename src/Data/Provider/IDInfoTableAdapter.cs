/*
 * Fills an auxiliary-field identification table for one data model key. AddPrimaryKey builds the
 * select, update and delete where clauses from the primary key columns. The key-only Update then
 * skips all work if the table already holds any rows. Otherwise it deletes by key and inserts one
 * row for each field that the adapter's data record yields. The wide Update overload does nothing.
 */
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
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
	internal class IDInfoTableAdapter : BaseTableAdapter
	{
		internal IDInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
			: base(blaiseConnection, table, connectionBase)
		{
		}

		protected override void AddPrimaryKey()
		{
			Parameter parameter = null;
			Index pk = this._table.GetPrimaryKey();

			if (pk != null)
			{
				foreach (Column col in pk.ColumnList)
				{
					parameter = new Parameter(DataRecordHelper.GetDbType(col, this._dataRecord));

					ConditionEqual condition = new ConditionEqual(col.FullyQualifiedName, parameter);
					this._selectStatement.Where.And(condition);
					this._updateStatement.Where.And(condition);

					// Field type, classification and aux identifier columns stay out of the delete
					// filter, so one delete matches every field row of a key instead of a single
					// field.
					if (col.ColumnType != ColumnTypeEnum.ExportFieldType && col.ColumnType != ColumnTypeEnum.ExportFieldClasification && col.ColumnType != ColumnTypeEnum.AuxFieldIdentifier)
					{
						this._deleteStatement.Where.And(condition);
					}
				}
			}
		}

		internal override void Update(long dmKey, ConnectionBase connectionBase)
		{
			// If the records were updated before via e.g. Blaise Manage, don't update it again.
			IDbCommand selectCommand = connectionBase.CreateCommand();

			// This counts every row in the table, not only rows for dmKey, so any existing row
			// makes Update return without deleting or inserting.
			selectCommand.CommandText = string.Format("select count(*) from {0}", connectionBase.CommandBuilder.GetIdentifierString(_table.Name));
			object scalarResult = connectionBase.ExecuteScalar(selectCommand,false);
			if ( scalarResult != null && Convert.ToInt32(scalarResult) > 0)
				return;

			// Process the key variables.
			List<object> values = null;	

			// These values fill the delete's where parameters. Only a GUID column gets a value
			// (dmKey); without one, the list is empty.
			if (_table.GetFirstColumnByType(ColumnTypeEnum.GUID) != null)
			{
				values = new List<object>(1);
				values.Add(dmKey);
			}
			else
			{
				values = new List<object>();
			}

			
			connectionBase.ExecuteNonQuery(DeleteStatement, values,false);

			int columnCount = this._table.Columns.Count;

			// process data for aux fields
			List<IField> dataFields = DataInterfaceFactory.CreateDataFieldsFromDataRecord(this._dataRecord, true);

			if (dataFields != null)
			{
				foreach (IField dataField in dataFields)
				{
					List<object> keyInfo = new List<object>(columnCount);

					// Only GUID, field type, aux identifier and classification columns add a
					// value, in the table's column order; columns of other types add nothing.
					foreach (Column col in this._table.Columns.Values)
					{

						switch (col.ColumnType)
						{
							case ColumnTypeEnum.GUID:
								keyInfo.Add(dmKey);
								break;
							case ColumnTypeEnum.ExportFieldType:
								// Block fields are stored as "B" and every other field as "F".
								if (dataField is BlockField)
								{
									keyInfo.Add("B");
								}
								else
								{
									keyInfo.Add("F");
								}
								break;
							case ColumnTypeEnum.AuxFieldIdentifier:
								// The ID is looked up again in the data record by the field's full
								// name.
								keyInfo.Add(_dataRecord.GetField(dataField.FullName).ID);
								break;
							case ColumnTypeEnum.ExportFieldClasification:
								keyInfo.Add(dataField.FullName);

								break;
						}
					}

					connectionBase.ExecuteNonQuery(InsertStatement, keyInfo,false);
				}
			}
		}

		internal override void Update(long dmKey, long formID, IEnumerable<Shared.IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
		{
			// not used
		}
	}
}
