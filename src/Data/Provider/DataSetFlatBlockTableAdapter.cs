/*
 * Builds key value lists for the active record of a flat block table; each list holds one entry
 * per column. Update first lists the primary key values taken from the record. It then builds a
 * full-width list for each field that should appear as its own row. The fields come from the
 * table's special answer and open field names when a data partition type is defined, and from the
 * record's data fields otherwise. A field qualifies when it has a value, or when its status is
 * anything other than EMPTY or RESPONSE. Each new list replaces the previous one in recordKeys.
 * The state it relies on (_table, _dataInterface, _dataRecord) comes from the base adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
	/// <summary>
	/// DataSet and DataTable related methods for BlockTable Tacp specific stuff
	/// </summary>
	internal class DataSetFlatBlockTableAdapter : DataSetBaseTableAdapter
	{
		#region construct
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dataInterface">data interface</param>
		/// <param name="table">table obj</param>
		/// <param name="dataTable">runtime data table</param>
		internal DataSetFlatBlockTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable) :
			base(dataInterface, table, dataTable)
		{
		}
		#endregion

		#region private method
		/// <summary>
		/// Builds the key value lists of the active record for the flat block table.
		/// </summary>
		/// <param name="formID">The ID of the active record</param>
		/// <param name="pkFields">A collection contatining <see id="DataFieldBase"/> implementation of all fields constituting the primary key</param>
		/// <param name="guid"><see cref="Guid"/> of the active record</param>
		/// <param name="beginstamp">Current beginstamp</param>
		/// <param name="oldBeginstamp">Original beginstamp. Used for detecting updated records</param>
		/// <param name="dataRecord">the active <see cref="IDataRecord"/> in the data entry session</param>
		/// <param name="useVersioning">Indicates if to use begin- and end stamps</param>
		/// <param name="updateKind">Indicates what kind of update to do. Insert, edit or update.</param>
		/// <param name="mainDataRow">Allows providing the </param>
		internal override void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp,
			IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
		{
			// Sets the capacity of every full-width list built below, which always gets exactly
			// one entry per table column.
			int columnsCount = _table.Columns.Count;
			List<object> recordKeys = null;
			Object value = null;
			bool isKeyColumn = false;

			#region process primary key fields
			List<Column> pkColumnList = _table.GetPrimaryKey().ColumnList;
			// Needs at least one primary key column: with none, the capacity is -1 and the List
			// constructor throws ArgumentOutOfRangeException.
			recordKeys = new List<object>(pkColumnList.Count - 1);

			#region set pkey values
			// Entries follow the primary key column order, and SpecialAnswerName columns add
			// nothing. For example, a key of FormID, BeginStamp, SpecialAnswerName and Id yields
			// three entries: formID, oldBeginstamp and the Id value.
			foreach (Column pkColumn in pkColumnList)
			{
				switch (pkColumn.ColumnType)
				{
					case ColumnTypeEnum.BeginStamp:
						// The key uses the original stamp the stored row had, while the full-width
						// lists below use the current beginstamp.
						recordKeys.Add(oldBeginstamp);
						break;

					case ColumnTypeEnum.EndStamp:
						// An end stamp of -1 marks the current version of the row.
						recordKeys.Add(-1);
						break;

					case ColumnTypeEnum.FormID:
						recordKeys.Add(formID);
						break;

					case ColumnTypeEnum.SpecialAnswerName:
						// skip
						break;

					default:

						// Other key columns are read from the record by field name. A null value
						// becomes DBNull.Value so that it matches a database null in DataTable
						// comparisons.
						value = DataRecordHelper.GetValue(dataRecord.GetField(pkColumn.FieldName) as IDataField, dataRecord);
						if (value == null)
						{
							recordKeys.Add(DBNull.Value);
						}
						else
						{
							recordKeys.Add(value);
						}
						break;
				}
			}
			#endregion
			#endregion

			// With a defined partition type, the rows come from field names kept in the table
			// metadata; otherwise the record's own data fields are walked.
			if (_dataInterface.DataPartitionType != DataPartitionTypeEnum.Undefined)
			{
				#region process special answer fields
				if (!string.IsNullOrEmpty(_table.SpecialAnswerFieldNames))
				{
					// The names are separated by semicolons, so "A;B" is processed as "A" and then
					// "B".
					foreach (string field in _table.SpecialAnswerFieldNames.Split(';'))
					{
						value = DataRecordHelper.GetStatus(field, dataRecord);
						if (value != null)
						{
							string status = Convert.ToString(value);
							// The comparison ignores case, so a status of "Response" is skipped
							// just like "RESPONSE". A null status is skipped as well.
							if (0 != string.Compare(status, "EMPTY", true) && 0 != string.Compare(status, "RESPONSE", true))
							{
								// Each qualifying field starts a fresh list over all columns in
								// _table.Columns.Values order.
								recordKeys = new List<object>(columnsCount);
								foreach (Column column in _table.Columns.Values)
								{
									switch (column.ColumnType)
									{
										case ColumnTypeEnum.EndStamp:
											recordKeys.Add(-1);
											break;

										case ColumnTypeEnum.BeginStamp:
											recordKeys.Add(beginstamp);
											break;

										case ColumnTypeEnum.FormID:
											recordKeys.Add(formID);
											break;

										case ColumnTypeEnum.SpecialAnswerName:
											recordKeys.Add(field);
											break;

										case ColumnTypeEnum.SpecialAnswerStatus:
											recordKeys.Add(status);
											break;

										default:
											// Key columns repeat the record's key values. Every
											// other column is set to DBNull, so the row carries
											// only the key, the field name and its status.
											if (column.IsPrimaryKeyColumn)
											{
												value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
												if (value == null)
												{
													recordKeys.Add(DBNull.Value);
												}
												else
												{
													recordKeys.Add(value);
												}
											}
											else
											{
												// Because the resulting flat table is 'abstract', no Nullfields.
												recordKeys.Add(DBNull.Value);
											}
											break;
									}
								}
							}
						}
					}
				}
				#endregion

				#region process open fields
				// Open fields qualify by having a non-null value, not by their status.
				if (!string.IsNullOrEmpty(_table.OpenFieldNames))
				{
					foreach (string indexField in _table.OpenFieldNames.Split(';'))
					{
						value = DataRecordHelper.GetValue(indexField, dataRecord);
						if (value != null)
						{
							recordKeys = new List<object>(columnsCount);
							foreach (Column column in _table.Columns.Values)
							{
								switch (column.ColumnType)
								{
									case ColumnTypeEnum.EndStamp:
										recordKeys.Add(-1);
										break;

									case ColumnTypeEnum.BeginStamp:
										recordKeys.Add(beginstamp);
										break;

									case ColumnTypeEnum.FormID:
										recordKeys.Add(formID);
										break;

									case ColumnTypeEnum.SpecialAnswerName:
										recordKeys.Add(indexField);
										break;

									case ColumnTypeEnum.SpecialAnswerStatus:
										// Mandatory column but no status for open fields.
										recordKeys.Add(DBNull.Value);
										break;

									default:
										if (column.IsPrimaryKeyColumn)
										{
											// The key value goes into keyValue rather than value,
											// so the open field's own value is still available for
											// a SpecialAnswer column later in the same pass.
											object keyValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
											if (keyValue == null)
											{
												recordKeys.Add(DBNull.Value);
											}
											else
											{
												recordKeys.Add(keyValue);
											}
										}
										else
										{
											// Here value holds the open field's own value.
											if (column.ColumnType == ColumnTypeEnum.SpecialAnswer)
											{
												// Important when column values are all 'unknown'.
												recordKeys.Add(value);
											}
											else
											{
												// Because the resulting flat table is 'abstract', no Null fields.
												recordKeys.Add(DBNull.Value);
											}
										}
										break;
								}
							}
						}
					}
				}
				#endregion
			}
			else
			{
				#region process fourdant & indextree data fields
				// Walks the data fields of the adapter's _dataRecord and skips any whose
				// definition kind is not DataField.
				foreach (IDataField dataField in _dataRecord.Fields.GetDataFields())
				{
					if (dataField.Definition.FieldKind == Meta.Runtime.FieldKind.DataField)
					{
						value = DataRecordHelper.GetValue(dataField, dataRecord);
						// A field with a value is always written. A field without one goes to the
						// status branch further down and is written only if its status qualifies.
						if (value != null)
						{
							recordKeys = new List<object>(columnsCount);
							foreach (Column knownVectorColumn in _table.Columns.Values)
							{
								switch (knownVectorColumn.ColumnType)
								{
									case ColumnTypeEnum.EndStamp:
										recordKeys.Add(-1);
										break;

									case ColumnTypeEnum.BeginStamp:
										recordKeys.Add(beginstamp);
										break;

									case ColumnTypeEnum.FormID:
										recordKeys.Add(formID);
										break;

									case ColumnTypeEnum.SpecialAnswerName:
										recordKeys.Add(dataField.FullName);
										break;

									case ColumnTypeEnum.SpecialAnswerStatus:
										// The status is stored only when it means something.
										// EMPTY, RESPONSE (in any case) or a null status become
										// DBNull; any other status is stored as its text.
										object answerStatus = DataRecordHelper.GetStatus(dataField.Value, dataField.FullName, _dataRecord, true);
										if (answerStatus != null)
										{
											string answerStatusText = Convert.ToString(answerStatus);
											if (0 == string.Compare(answerStatusText, "EMPTY", true) || 0 == string.Compare(answerStatusText, "RESPONSE", true))
											{
												recordKeys.Add(DBNull.Value);
											}
											else
											{
												recordKeys.Add(answerStatusText);
											}
										}
										else
										{
											recordKeys.Add(DBNull.Value);
										}
										break;

									default:
										// This is reset for each column, so a key column gets the
										// record's value and every other column falls through to
										// DBNull.
										isKeyColumn = false;
										if (knownVectorColumn.IsPrimaryKeyColumn)
										{
											isKeyColumn = true;
											value = DataRecordHelper.GetValue(dataRecord.GetField(knownVectorColumn.FieldName) as IDataField, dataRecord);
											if (value == null)
											{
												recordKeys.Add(DBNull.Value);
											}
											else
											{
												recordKeys.Add(value);
											}
										}
										if (!isKeyColumn)
										{
											recordKeys.Add(DBNull.Value);
										}
										break;
								}
							}
						}
						else
						{
							object status = DataRecordHelper.GetStatus(dataField.Value, dataField.FullName, _dataRecord, true);
							if (status != null)
							{
								string s = Convert.ToString(status);
								// This uses the same rule as the special answer fields:
								// case-insensitive, skipping EMPTY and RESPONSE.
								if (0 != string.Compare(s, "EMPTY", true) && 0 != string.Compare(s, "RESPONSE", true))
								{
									recordKeys = new List<object>(columnsCount);
									foreach (Column unKnownVectorColumn in _table.Columns.Values)
									{
										switch (unKnownVectorColumn.ColumnType)
										{
											case ColumnTypeEnum.EndStamp:
												recordKeys.Add(-1);
												break;

											case ColumnTypeEnum.BeginStamp:
												recordKeys.Add(beginstamp);
												break;

											case ColumnTypeEnum.FormID:
												recordKeys.Add(formID);
												break;

											case ColumnTypeEnum.SpecialAnswerName:
												// The field's full name identifies which field this
												// row describes.
												recordKeys.Add(dataField.FullName);
												break;

											case ColumnTypeEnum.SpecialAnswerStatus:
												recordKeys.Add(s);
												break;

											default:
												if (unKnownVectorColumn.IsPrimaryKeyColumn)
												{
													value = DataRecordHelper.GetValue(dataRecord.GetField(unKnownVectorColumn.FieldName) as IDataField, dataRecord);
													if (value == null)
													{
														recordKeys.Add(DBNull.Value);
													}
													else
													{
														recordKeys.Add(value);
													}
												}
												else
												{
													recordKeys.Add(DBNull.Value);
												}
												break;
										}
									}
								}
							}
						}
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Returns null for every data type.
		/// </summary>
		private Column GetDataColumnForDataType(DataType dataType)
		{
			return null;
		}
		#endregion
	}
}
