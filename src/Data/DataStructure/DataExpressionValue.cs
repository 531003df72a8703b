using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// An abstract base class that represents a data expression value (bool, integer, real, set, enumeration, string) 
  /// Add to this class when creating an ExpressionValues class for a data type that does not exist (yet).
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class DataExpressionValue<T> : ExpressionValue<T>, IDataExpressionValue
  {
    public abstract IDataValue ToDataValue();

    public abstract bool Less(IDataExpressionValue value);

    protected DataExpressionValue(T value)
      : base(value)
    {
    }

    protected DataExpressionValue()
    {
    }

    /// <summary>
    /// Comparisons are built only from Less and Equals, so a type has to support both for these to
    /// work.
    /// </summary>
    public bool LessEqual(IDataExpressionValue value)
    {
      return Less(value) || Equals(value);
    }

    public bool Greater(IDataExpressionValue value)
    {
      // Greater is defined as not LessEqual, so it is only correct when the order is total.
      return !LessEqual(value);
    }

    public bool GreaterEqual(IDataExpressionValue value)
    {
      return !Less(value);
    }

    public ICoreDataValue ToCoreDataValue()
    {
      // Same as ToDataValue, returned through the core interface.
      return ToDataValue();
    }
  }
}
