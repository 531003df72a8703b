/*
 * Builds the parameterised select, insert, update and delete statements for one table, leaving the
 * actual update logic to subclasses. The constructor reads the data model's primary key field
 * names, creates a data record and then calls CreateStatements, which fills the four statements
 * from the table's columns and finally calls AddPrimaryKey to add key conditions. Because
 * CreateStatements is virtual and runs inside the base constructor, an override runs before any
 * derived constructor body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;
namespace PritaNor.Blaise.Data.Provider
{
  internal abstract class BaseTableAdapter
  {
    #region Fields

    protected IDbDataAdapter _dataAdapter;
    protected PritaNor.Blaise.Data.Interface.Table _table;
    protected BlaiseConnection _blaiseConnection = null;
    protected IDataRecord _dataRecord;
    /// <summary>
    /// Names of the fields in every data model key of kind Primary, taken from each key
    /// expression's ToString. These come from the data model, not from the table's primary key
    /// index that AddPrimaryKey uses.
    /// </summary>
    protected List<string> _primaryKeyFields = new List<string>();

    protected SelectStatementBase _selectStatement;
    protected UpdateStatementBase _updateStatement;
    protected DeleteStatementBase _deleteStatement;
    protected InsertStatementBase _insertStatement;

    #endregion Fields

    #region Constructor

    internal BaseTableAdapter(BlaiseConnection blaiseConnection, PritaNor.Blaise.Data.Interface.Table table, PritaNor.Blaise.Data.DAL.ConnectionBase connectionBase)
    {
      _table = table;
      _blaiseConnection = blaiseConnection;
      // Must be set before CreateStatements runs, because GetDbType reads it to type each
      // parameter.
      _dataRecord = DataFactory.GetDataRecord(_blaiseConnection.DataModel);
      foreach (var key in _blaiseConnection.DataModel.Keys)
      {
        if (key.Kind == Meta.Runtime.KeyKind.Primary)
        {
          foreach (INameExpression expression in key.Fields)
          {
            _primaryKeyFields.Add(expression.ToString());
          }
        }
      }
      CreateStatements(connectionBase);
    }

    #endregion Constructor

    #region Properties

    internal SelectStatementBase SelectStatement
    {
      get => _selectStatement;
    }

    internal InsertStatementBase InsertStatement
    {
      get => _insertStatement;
    }

    internal UpdateStatementBase UpdateStatement
    {
      get => _updateStatement;
    }

    internal DeleteStatementBase DeleteStatement
    {
      get => _deleteStatement;
    }

    #endregion Properties

    #region Internal Methods

    internal abstract void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, PritaNor.Blaise.Data.DAL.ConnectionBase connectionBase);

    internal virtual void Update(long dmKey, ConnectionBase connectionBase)
    {
      throw new NotImplementedException();
    }

    internal PritaNor.Blaise.Data.Interface.Table Table => _table;


    protected virtual void CreateStatements(PritaNor.Blaise.Data.DAL.ConnectionBase connectionBase)
    {
      var commandBuilder = connectionBase.CommandBuilder;

      _selectStatement = commandBuilder.CreateSelect();
      _insertStatement = commandBuilder.CreateInsert();
      _deleteStatement = commandBuilder.CreateDelete();
      _updateStatement = commandBuilder.CreateUpdate();
      Parameter pDec = null;
      Identifier idColumn = null;

      // Every column is selected. Non-identifier columns go into insert, and into update unless
      // they are IDF or PSEUDO. Identifier columns are written only when the application supplies
      // IDs. Example with database-generated IDs and columns Id (identifier), Name and Flag
      // (PSEUDO): select Id, Name, Flag; insert Name, Flag; update sets Name.
      foreach (Column column in _table.Columns.Values)
      {
        idColumn = new Identifier(column.Name);
        // One parameter object per column, shared by the insert values and the update set for that
        // column.
        pDec = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
        _selectStatement.Select.Add(idColumn);
        if (!column.IsIdentifierColumn)
        {
          _insertStatement.Values.Add(idColumn, pDec);
          if (column.ColumnType != Shared.ColumnTypeEnum.IDF &&
            column.ColumnType != Shared.ColumnTypeEnum.PSEUDO)
          {
            _updateStatement.Set.Add(idColumn, pDec);
          }
        }
        else
        {
          if (commandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.SetByApplication)
          {
            _insertStatement.Values.Add(idColumn, pDec);
            if (column.ColumnType != Shared.ColumnTypeEnum.IDF &&
              column.ColumnType != Shared.ColumnTypeEnum.PSEUDO)
            {
              _updateStatement.Set.Add(idColumn, pDec);
            }
          }
        }
      }

      _selectStatement.From.Add(_table.FullyQualifiedName);
      _insertStatement.TableName = _table.FullyQualifiedName;
      _deleteStatement.TableName = _table.FullyQualifiedName;
      _updateStatement.TableName = _table.FullyQualifiedName;

      AddPrimaryKey();
    }

    /// <summary>
    /// Each primary key column of the table gets one equality condition on a fresh parameter. That
    /// same condition object is ANDed into the select, update and delete statements. A table
    /// without a primary key adds no conditions, and insert is never touched.
    /// </summary>
    protected virtual void AddPrimaryKey()
    {
      Parameter pDec = null;
      var index = _table.GetPrimaryKey();
      if (index != null)
      {
        foreach (Column column in index.ColumnList)
        {
          pDec = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
          var conditionEqual = new ConditionEqual(column.FullyQualifiedName, pDec);
          _selectStatement.Where.And(conditionEqual);
          _updateStatement.Where.And(conditionEqual);
          _deleteStatement.Where.And(conditionEqual);
        }
      }
    }

    #endregion Internal Methods

  }
}
