using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public interface IConvertToCoreDataValue
  {
    ICoreDataValue ToCoreDataValue();
  }

  public interface IConvertToDataValue : IConvertToCoreDataValue
  {
    IDataValue ToDataValue();
  }

  /// <summary>
  /// Adds ordering comparisons to an expression value. Each comparison is written relative to the
  /// current value, with the given value on the right-hand side.
  /// </summary>
  public interface IDataExpressionValue : IExpressionValue,IExpression,IConvertToDataValue,IConvertToCoreDataValue
  {
    /// <summary>
    /// Gets if the current expression value is less than the given expression value.
    /// </summary>
    /// <param name="value">The expression value to compare with.</param>
    /// <returns>True if the current expression value is less than the given expression value.</returns>
    bool Less(IDataExpressionValue value);
    /// <summary>
    /// Gets if the current expression value is less than or equal to the given expression value.
    /// </summary>
    /// <param name="value">The expression value to compare with.</param>
    /// <returns>True if the current expression value is less than or equal to the given expression value.</returns>
    bool LessEqual(IDataExpressionValue value);
    /// <summary>
    /// Gets if the current expression value is greater than the given expression value.
    /// </summary>
    /// <param name="value">The expression value to compare with.</param>
    /// <returns>True if the current expression value is greater than the given expression value.</returns>
    bool Greater(IDataExpressionValue value);
    /// <summary>
    /// Gets if the current expression value is greater than or equal to the given expression value.
    /// </summary>
    /// <param name="value">The expression value to compare with.</param>
    /// <returns>True if the current expression value is greater than or equal to the given expression value.</returns>
    bool GreaterEqual(IDataExpressionValue value);
  }
}
