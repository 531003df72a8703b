using System;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public enum ExpressionKind
  {
    NamedDataObject,
    ExpressionValue,
    SpecialAnswer,
    AnswerStatus,
    RangeCollection
  }

  /// <summary>
  /// Expression either violate the meaning or is correct
  /// </summary>
  public enum ExpressionStatus
  {
    Erroneous,
    Unknown,
    Correct,
    Overflow

  }

  /// <summary>
  /// The values are single bits, so several types can be combined into one mask. The value 64 is
  /// not used.
  /// </summary>
  [Flags]
  public enum ExpressionType
  {
    String = 1,
    Real = 2,
    Date = 4,
    Time = 8,
    Enumeration = 16,
    Classification = 32,
    Set = 128,
    Integer = 256,
    Boolean = 512,
    DeltaDate = 1024,
    DeltaTime = 2048
  }


  public interface IExpression
  {
    /// <summary>
    /// Gets the expression kind
    /// </summary>
    ExpressionKind ExpressionKind { get; }

    /// <summary>
    /// Gets the expression status
    /// </summary>
    ExpressionStatus ExpressionStatus { get; }

  }


    /// <summary>
    /// ExpressionStatus describes the collection as a whole.
    /// </summary>
    public interface IExpressionCollection : System.Collections.Generic.IList<IExpression>
  {
    ExpressionStatus ExpressionStatus { get; }
  }

  public interface IExpressionValue : IExpression
  {
    /// <summary>
    /// Checks if a value equals another value
    /// </summary>
    bool Equals(IExpressionValue value);

    /// <summary>
    /// Gets the expression type
    /// </summary>
    ExpressionType ExpressionType { get; }

    /// <summary>
    /// Get the value itself
    /// </summary>
    object UntypedValue { get; }
  }

  public interface IExpressionValue<T> : IExpressionValue, IExpression
  {
    /// <summary>
    /// Gets or sets the value
    /// </summary>
    T Value
    {
      get;
      set;
    }
  }

  public interface IExpressionValueCollection
  {
    int Count { get; }
    IExpressionValue this[int i] { get; }
    /// <summary>
    /// The status of the whole argument list, separate from the status of each argument.
    /// </summary>
    ExpressionStatus ExpressionStatus{get;}
  }
}
