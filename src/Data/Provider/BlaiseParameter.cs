/*
 * Stores the values it is given and returns them unchanged, with nothing derived from the value.
 * The defaults are String type, Input direction, Current row version and size 0. The longer
 * constructors chain through the shorter ones, each adding one setting on top.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PritaNor.Blaise.Data.Provider
{
  /// <summary>
  /// A parameter of a BlaiseCommand. Placeholders (?) in the command text take the values of the
  /// command's parameters in order; the type is passed on to the data source's own command.
  /// </summary>
  public sealed class BlaiseParameter : DbParameter
  {
    private string _parameterName;
    /// <summary>
    /// The same default that ResetDbType restores.
    /// </summary>
    private DbType _dbType = DbType.String;
    private int _size;
    private string _sourceColumn;
    private object _value;
    private ParameterDirection _direction = ParameterDirection.Input;
    private DataRowVersion _sourceVersion = DataRowVersion.Current;

    public BlaiseParameter()
    {
    }

    public BlaiseParameter(DbType parameterType)
    {
      _dbType = parameterType;
    }

    public BlaiseParameter(string parameterName, object value)
    {
      _parameterName = parameterName;
      _value = value;
    }

    public BlaiseParameter(string parameterName, DbType parameterType)
      : this(parameterType)
    {
      _parameterName = parameterName;
    }

    public BlaiseParameter(string parameterName, DbType parameterType, int parameterSize)
      : this(parameterName, parameterType)
    {
      _size = parameterSize;
    }

    public BlaiseParameter(string parameterName, DbType parameterType, int parameterSize, string sourceColumn)
      : this(parameterName, parameterType, parameterSize)
    {
      _sourceColumn = sourceColumn;
    }

    public override DbType DbType
    {
      get { return _dbType; }
      set { _dbType = value; }
    }

    public override ParameterDirection Direction
    {
      get { return _direction; }
      set { _direction = value; }
    }

    /// <summary>
    /// Defaults to false.
    /// </summary>
    public override bool IsNullable { get; set; }

    public override string ParameterName
    {
      get { return _parameterName; }
      set { _parameterName = value; }
    }

    public override int Size
    {
      get { return _size; }
      set { _size = value; }
    }

    public override string SourceColumn
    {
      get { return _sourceColumn; }
      set { _sourceColumn = value; }
    }

    public override bool SourceColumnNullMapping { get; set; }

    public override DataRowVersion SourceVersion
    {
      get { return _sourceVersion; }
      set { _sourceVersion = value; }
    }

    public override object Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public override void ResetDbType()
    {
      // Goes back to the field's initial type; the type is not inferred from Value.
      _dbType = DbType.String;
    }
  }
}
