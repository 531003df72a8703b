namespace PritaNor.Blaise.Data.Provider {
  using System;
  using System.Data;
  using System.Data.Common;

  /// <summary>
  /// The command builder BlaiseFactory hands out: parameters are named "@name" (or "@p1", "@p2",
  /// ... by position), as the SQL parser reads a variable.
  /// </summary>
  public sealed class BlaiseCommandBuilder : DbCommandBuilder {
    protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) {
    }

    protected override string GetParameterName(int parameterOrdinal) {
      return "@p" + parameterOrdinal;
    }

    protected override string GetParameterName(string parameterName) {
      return "@" + parameterName;
    }

    protected override string GetParameterPlaceholder(int parameterOrdinal) {
      return GetParameterName(parameterOrdinal);
    }

    protected override void SetRowUpdatingHandler(DbDataAdapter adapter) {
    }
  }
}
