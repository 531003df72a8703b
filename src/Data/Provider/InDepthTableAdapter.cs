using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Util;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using IStringType = PritaNor.Blaise.Meta.Runtime.Types.IStringType;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
	// the InDepth data model is dyanmic as it depends on the data structure found in the datamodel.
	// IE each indepth table has the same number of fixed columns, but will consist of a diffferent
	// number of columns depending on the fields found in the fields collection of the datarecord
	// So to generate the insert statement certain actions must be taken before processing
	// each datafields of the datarecord (see the update method in this class)

	internal class InDepthTableAdapter : BaseTableAdapter
	{
		// used to obtain datatype to column mapping
		private InDepthTableColumnSelector _inDepthTableColumnSelector;

		internal InDepthTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
			: base(blaiseConnection, table, connectionBase)
		{
			this._inDepthTableColumnSelector = new InDepthTableColumnSelector();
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
					_selectStatement.Where.And(condition);
					_updateStatement.Where.And(condition);

					// The field column varies per row, so it stays out of the delete filter; the
					// delete then clears every field row for the instance and timestamp at once.
					if (col.ColumnType != ColumnTypeEnum.BlaiseFieldColumn)
					{
						this._deleteStatement.Where.And(condition);
					}
				}
			}
		}

		internal override void Update(long dmKey, long formID, IEnumerable<Shared.IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
		{
			int columnCount = this._table.Columns.Count;

			List<object> keyInfo = null;
			object value = null;
			bool isAssigned = false;

			// The timestamp is necessary, so add this column as well...
			List<Column> columns = _table.GetPrimaryKey().ColumnList;
			// The capacity is a hint only; the loop adds one value per primary key column other
			// than the field column, in key order, to match the delete filter.
			keyInfo = new List<object>(columns.Count - 1);

			foreach (Column col in columns)
			{
				switch (col.ColumnType)
				{
					case ColumnTypeEnum.TimeStamp:
						// The old timestamp is used so the delete finds the rows written under the
						// previous version.
						keyInfo.Add(oldBeginstamp);
						continue;
					case ColumnTypeEnum.GUID:
						keyInfo.Add(dmKey);
						continue;
					case ColumnTypeEnum.FormID:
						keyInfo.Add(formID);
						continue;
					case ColumnTypeEnum.Answer:
						// Answer columns fall through to read their value from the record; any
						// other column type not listed does the same.
						break;
					case ColumnTypeEnum.BlaiseFieldColumn:
						continue;
				}

				value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
				if (value == null)
				{
					keyInfo.Add(DBNull.Value);
				}
				else
				{
					keyInfo.Add(value);
				}
			}

			// Old rows go before any insert, so a rerun for the same record replaces its rows
			// instead of adding duplicates.
			connectionBase.ExecuteNonQuery(DeleteStatement, keyInfo, false);

			if (this._blaiseConnection.DataInterface.DataPartitionType != DataPartitionTypeEnum.NoPartitioning)
			{
				// add entries for the special answer categories
				if (_table.SpecialAnswerFieldNames != null && _table.SpecialAnswerFieldNames.Length > 0)
				{
					// The names come as a ';' separated list, e.g. "A;B" gives two fields; an
					// empty entry from a trailing ';' is still looked up.
					string[] specialAnswerFieldNames = _table.SpecialAnswerFieldNames.Split(';');
					foreach (string name in specialAnswerFieldNames)
					{
						value = DataRecordHelper.GetStatus(name, dataRecord);
						if (value != null)
						{
							string valueAsString = Convert.ToString(value);

							// skip entry for basic value consistensy as this is a response snapshot for invalid responses only
							if (String.Compare(valueAsString, "EMPTY", true) != 0
							  && String.Compare(valueAsString, "RESPONSE", true) != 0)
							{
								// Every row holds one value per table column, in the table's
								// column order, to match the insert parameters.
								keyInfo = new List<object>(columnCount);
								foreach (Column col in _table.Columns.Values)
								{
									switch (col.ColumnType)
									{
										case ColumnTypeEnum.GUID:
											keyInfo.Add(dmKey);
											break;
										case ColumnTypeEnum.TimeStamp:
											keyInfo.Add(beginstamp);
											break;
										case ColumnTypeEnum.FormID:
											keyInfo.Add(formID);
											break;
										case ColumnTypeEnum.BlaiseFieldColumn:
											//special answer snapshot fieldId
											keyInfo.Add(dataRecord.GetField(name).ID);
											break;
										case ColumnTypeEnum.BlaiseString:
											keyInfo.Add(valueAsString);
											break;

										default:
											if (col.IsPrimaryKeyColumn)
											{
												// User has defined this column to be part of the primary key
												value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);

												//B.t.w. FieldName of the column(s) typically defined as primary keys are ID-domain fields (e.g. HNo and HHNo)
												if (value == null)
												{
													keyInfo.Add(DBNull.Value);
												}
												else
												{
													keyInfo.Add(value);
												}
											}
											else
											{
												// Columns that are not key columns get null, since a
												// status row has no answer value.
												keyInfo.Add(DBNull.Value);
											}
											break;
									}
								}

								connectionBase.ExecuteNonQuery(InsertStatement, keyInfo, false);
							}
						}
					}
				}

				// add open entries for the special answer categories
				if (!string.IsNullOrEmpty(_table.OpenFieldNames))
				{
					string[] openFieldNames = _table.OpenFieldNames.Split(';');
					foreach (string name in openFieldNames)
					{
						value = DataRecordHelper.GetValue(name, dataRecord);	// used to access value of the open field
						// An open field with no value writes no row.
						if (value != null)
						{
							keyInfo = new List<object>(columnCount);
							foreach (Column col in _table.Columns.Values)
							{
								switch (col.ColumnType)
								{
									case ColumnTypeEnum.GUID:
										keyInfo.Add(dmKey);
										break;
									case ColumnTypeEnum.TimeStamp:
										keyInfo.Add(beginstamp);
										break;
									case ColumnTypeEnum.FormID:
										keyInfo.Add(formID);
										break;
									case ColumnTypeEnum.BlaiseFieldColumn:
										//special answer snapshot fieldId
										keyInfo.Add(dataRecord.GetField(name).ID);
										break;
									case ColumnTypeEnum.BlaiseString:
										keyInfo.Add(DBNull.Value); // not applicable for special Open Field answers
										break;

									default:
										if (col.IsPrimaryKeyColumn)
										{
											// User has defined this column to be part of the primary key
											object pkValue = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);

											if (pkValue == null)
											{
												keyInfo.Add(DBNull.Value);
											}
											else
											{
												keyInfo.Add(pkValue);
											}
										}
										else
										{
											// The open answer goes only into the text column;
											// other answer columns stay null.
											if (col.ColumnType == ColumnTypeEnum.BlaiseText)
											{
												// for Open Field Answers in IDataRecord the field is accessed
												keyInfo.Add(value);
											}
											else
											{
												keyInfo.Add(DBNull.Value);
											}
										}
										break;
								}
							}

							connectionBase.ExecuteNonQuery(InsertStatement, keyInfo, false);
						}
					}
				}
				// With partitioning the full per-field rows below are never written.
				return;
			}

			// InDepth data collection
			// Construction of Indepth table involves three steps: 1. changes to DataTable columns, 2. creation
			// of insert statement 3 use insert statement for each field in IDataRecord. The resulting number of columns in the
			// table is depending on the number of fields in the IDataRecord unlike STATA/Generic data collection where the ordinal
			// number of columns in the table is static

			//  InsertStatement property is created based on the needed columns. The defined needed columns are based on: 
			//	a) the Fixed Columns e.g.  the primarykey columns which are the same of all field in a IDataRecord
			//	b) Answer and Status Columns that are needed for fields in the IDataRecord
			//	c) meta information for each field in the IDataRecord is being read by using the GetDataColumnType method
			//	d) the introduction of MemoAnswer column which in an assignment to the MemoAnswer column is required for shortstring field
			//  Insert statements being used are specific to fields in IDataRecord but lack the possibile columns defined in the primirykey
			//   (primarky columns can have more the three columns including LongString, DateTime and auxfield) see (e)

			// For each iDataRecord
			foreach (IDataField field in dataRecord.Fields.GetDataFields())
			{
				if (field.Definition.FieldKind == FieldKind.DataField)
				{
					// InsertStatement property is created based on the needed columns. The defined needed columns are based on: 
					//	a) the Fixed Columns e.g.  the primarykey columns which are the same of all field in a IDataRecord
					//	b) Answer and Status Columns that are needed for fields in the IDataRecord
					//	c) meta information for each field in the IDataRecord is being read by using the GetDataColumnType method
					//	d) the introduction of MemoAnswer column which in an assignment to the MemoAnswer column is required for shortstring field
					// Insert statements being used are specific to fields in IDataRecord but lack the possibile columns defined in the primirykey (primarky columns can have more the three columns including LongString, DateTime and auxfield) see (e)

					// If the value is nil, then immediatly check the status value
					// because e.g. the variable "semdomstate" .Status.Value can have a ResponseDeleted, but the value can still be nil
					value = DataRecordHelper.GetValue(field, dataRecord);
					// A field with a value gets an answer row; a field without one gets a row only
					// for a notable status.
					if (value != null)
					{
						ColumnTypeEnum columnType = this._inDepthTableColumnSelector.GetDataColumnType(field.Value.DataType);

						// Enumerated values whose type has no maximum length, or one larger than
						// the string column limit, are stored in the text column instead.
						if (columnType == ColumnTypeEnum.BlaiseNumeric && field.Definition.TypeName.TypeStructure == TypeStructure.Enumeration)
						{
							IBaseType type = field.Definition.MetaEntity.GetType(field.Definition.TypeName);
							if (!(type as IStringType).MaxLength.HasValue || (type as IStringType).MaxLength.Value > connectionBase.CommandBuilder.MaxStringColumnSize)
							{
								columnType = ColumnTypeEnum.BlaiseText;
							}
						}

						keyInfo = new List<object>(columnCount);

						foreach (Column col in _table.Columns.Values)
						{
							switch (col.ColumnType)
							{
								case ColumnTypeEnum.GUID:
									keyInfo.Add(dmKey);
									break;
								case ColumnTypeEnum.TimeStamp:
									keyInfo.Add(beginstamp);
									break;
								case ColumnTypeEnum.FormID:
									keyInfo.Add(formID);
									break;
								case ColumnTypeEnum.BlaiseFieldColumn:
									keyInfo.Add(field.ID);
									break;
								case ColumnTypeEnum.BlaiseString:
									// The status is read from the adapter's own record, while
									// values come from the dataRecord argument.
									object statusInfo = DataRecordHelper.GetStatus(field.Value, field.FullName, _dataRecord, true);
									if (statusInfo != null)
									{
										string statusInWord = Convert.ToString(statusInfo);
										// EMPTY and RESPONSE are not stored, so the status column
										// is null for ordinary answers.
										if (String.Compare(statusInWord, "EMPTY", true) == 0 ||
												String.Compare(statusInWord, "RESPONSE", true) == 0)
											keyInfo.Add(DBNull.Value);
										else
											keyInfo.Add(statusInWord);
									}
									else
									{
										keyInfo.Add(DBNull.Value);
									}
									break;
								default:
									isAssigned = false;
									if (col.IsPrimaryKeyColumn)
									{
										isAssigned = true;

										// User has defined this column to be part of the primary key
										value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);

										// Since the fieldname of the column of the aux-fields are configured on fieldnames w/o .Answer
										// we don't have to mangle the column names anymore, see also the BlaiseColumn.BuildDefaultName() method
										if (value == null)
										{
											keyInfo.Add(DBNull.Value);
										}
										else
										{
											keyInfo.Add(value);
										}
									}
									else if (col.ColumnType == columnType)
									{
										// other type of columns are added, but remove the type specific memo column
										isAssigned = true;

										value = DataRecordHelper.GetValue(field, dataRecord);

										if (value == null)
										{
											keyInfo.Add(DBNull.Value);
										}
										else
										{
											keyInfo.Add(value);
										}
									}

									// Every column must add exactly one value, or later values
									// shift into the wrong parameters.
									if (!isAssigned)
									{
										keyInfo.Add(DBNull.Value); // prevent critical index out of bound error
									}

									break;
							}
						}

						try
						{
							// add entry for the value, if the value is not nil
							connectionBase.ExecuteNonQuery(InsertStatement, keyInfo, false);
						}
						catch (Exception ex)
						{
							// Rethrowing this way resets the stack trace to this line.
							throw ex;
						}
					}
					else
					{
						object statusInfo = DataRecordHelper.GetStatus(field.Value, field.FullName, _dataRecord, true);
						if (statusInfo != null)
						{
							string statusInWord = Convert.ToString(statusInfo);
							if (String.Compare(statusInWord, "EMPTY", true) != 0 &&
									 String.Compare(statusInWord, "RESPONSE", true) != 0)
							{
								keyInfo = new List<object>(columnCount);
								foreach (Column col in _table.Columns.Values)
								{
									switch (col.ColumnType)
									{
										case ColumnTypeEnum.GUID:
											keyInfo.Add(dmKey);
											break;
										case ColumnTypeEnum.TimeStamp:
											keyInfo.Add(beginstamp);
											break;
										case ColumnTypeEnum.FormID:
											keyInfo.Add(formID);
											break;
										case ColumnTypeEnum.BlaiseFieldColumn:
											keyInfo.Add(field.ID);
											break;
										case ColumnTypeEnum.BlaiseString:
											keyInfo.Add(statusInWord);
											break;

										default:
											if (col.IsPrimaryKeyColumn)
											{
												// User has defined this column to be part of the primary key
												value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);

												// Since the fieldname of the column of the aux-fields are configured on fieldnames w/o .Answer
												// we don't have to mangle the column names anymore, see also the BlaiseColumn.BuildDefaultName() method
												if (value == null)
												{
													keyInfo.Add(DBNull.Value);
												}
												else
												{
													keyInfo.Add(value);
												}
											}
											else
											{
												keyInfo.Add(DBNull.Value);
											}
											break;
									}
								}

								try
								{
									// add entry for the status, as the value is nil
									connectionBase.ExecuteNonQuery(InsertStatement, keyInfo, false);
								}
								catch (Exception ex)
								{
									throw ex;
								}
							}
						}
					}
				}
			}
		}

		private Column GetDataColumnForDataType(DataType dataType)
		{
			return null;
		}
	}
}
