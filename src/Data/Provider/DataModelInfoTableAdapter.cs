/*
 * Finds or creates the data-model row identified by the data model's name, its data checksum and
 * the data partition type, and hands out that row's numeric key. GetDataModelKey selects by those
 * three values and inserts a row on a miss. Under sequence generation the key is drawn first and
 * inserted explicitly; otherwise the database assigns it and the method calls itself to read it
 * back. Update does nothing here, since the key is obtained only through GetDataModelKey.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Shared;

using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

#endregion Using Directives

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataModelInfoTableAdapter : BaseTableAdapter
    {
        #region Fields

        /// <summary>
        /// Next-value statement on the DMKey sequence. It is set only under sequence generation and
        /// stays null otherwise.
        /// </summary>
        private SequenceNextValStatementBase _selectDMKeyStatement;

        #endregion Fields

        #region Constructors
        internal DataModelInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase) : base(blaiseConnection,table, connectionBase)
		{
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Adds the DMKey next-value statement after the base statements, naming the first sequence
        /// of DMKey type.
        /// </summary>
        protected override void CreateStatements(ConnectionBase connectionBase)
        {
            base.CreateStatements(connectionBase);
            if (connectionBase.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
            {
                _selectDMKeyStatement = connectionBase.CommandBuilder.CreateSequenceNextVal();
                _selectDMKeyStatement.ObjectName = _blaiseConnection.DataInterface.GetFirstSequenceByType(Sequence.SequenceTypeEnum.DMKey).Name;
            }
        }

        internal SequenceNextValStatementBase SelectDMKeyStatement
        {
            get 
            {
                return  _selectDMKeyStatement; 
            }
        }

        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            // Dummy, for DM Info the DM key is retrieved/created inside the Get method
        }

        /// <summary>
        /// The three select values are bound in order to the select's conditions: model name, data
        /// checksum, and partition type as an integer. A hit returns the first row's first column.
        /// </summary>
        internal Int32 GetDataModelKey(ConnectionBase connectionBase)
        {
            var parameters = new List<Object>(new Object[] {_blaiseConnection.DataModel.Name, _blaiseConnection.DataModel.DataChecksum, Convert.ToInt32(_blaiseConnection.DataInterface.DataPartitionType) });
            DataTable dmKeyTable = connectionBase.ExecuteDataTable(SelectStatement, parameters, true);
            if (dmKeyTable.Rows.Count > 0)
            {
                return Convert.ToInt32(dmKeyTable.Rows[0][0]);
            }

            // Insert parameters must match the insert's value list. Under sequences the drawn key
            // comes first, then the three identifying values and four DBNull columns, eight values
            // in all. Otherwise the key is left to the database and seven values are passed.
            parameters = new List<Object>();
            switch (connectionBase.CommandBuilder.IDGenerationType)
            {
                case CommandBuilderBase.IDGenerationTypeEnum.Sequence:
                    if (_selectDMKeyStatement != null)
                    {
                        Int32 nextDMKey =  Convert.ToInt32(connectionBase.ExecuteScalar(_selectDMKeyStatement, false));
                        parameters.Add(nextDMKey);
                        parameters.Add(_blaiseConnection.DataModel.Name);
                        parameters.Add(_blaiseConnection.DataModel.DataChecksum);
                        parameters.Add(Convert.ToInt32(_blaiseConnection.DataInterface.DataPartitionType));
                        parameters.Add(DBNull.Value);
                        parameters.Add(DBNull.Value);
                        parameters.Add(DBNull.Value);
                        parameters.Add(DBNull.Value);

                        connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
                        return nextDMKey;
                    }
                    else
			        {
                        // Reached only when CreateStatements did not prepare the next-value
                        // statement on a sequence-based connection.
                        throw new InvalidOperationException("Sequence NextVal statement has not been defined for this database type");
			        }
                default:
                    parameters.Add(_blaiseConnection.DataModel.Name);
                    parameters.Add(_blaiseConnection.DataModel.DataChecksum);
                    parameters.Add(Convert.ToInt32(_blaiseConnection.DataInterface.DataPartitionType));
                    parameters.Add(DBNull.Value);
                    parameters.Add(DBNull.Value);
                    parameters.Add(DBNull.Value);
                    parameters.Add(DBNull.Value);

                    connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
                    // The recursive call finds the row just inserted by the same three values and
                    // returns its generated key.
                    return GetDataModelKey(connectionBase);
            }
        }

        /// <summary>
        /// Identifier columns restrict only the update and delete. The select, which
        /// GetDataModelKey runs with three values, therefore filters on the non-identifier key
        /// columns alone.
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            Index primaryKey = _table.GetPrimaryKey();
            if (primaryKey != null)
            {
                foreach (Column primaryKeyColumn in primaryKey.ColumnList)
                {
                    if (primaryKeyColumn.IsIdentifierColumn)
                    {
                        parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                        ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                        _updateStatement.Where.And(condition);
                        _deleteStatement.Where.And(condition);
                    }
                    else
                    {
                        parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                        ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                        _selectStatement.Where.And(condition);
                        _updateStatement.Where.And(condition);
                        _deleteStatement.Where.And(condition);
                    }
                }
            }
        }
        #endregion Methods
    }

}
