using PritaNor.Blaise.Data.DataValues;


namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// An abstract base class that represents a expression (constant, expression variable, etc)
  /// Add to this class when creating a Substitutable class for a expression that does not exist (yet).
  /// </summary>
  public abstract class Expression : IExpression
  {
    /// <summary>
    /// Defaults to Correct; evaluation code in this assembly may lower it through the internal
    /// setter.
    /// </summary>
    private ExpressionStatus _status;

    protected Expression()
      : this(ExpressionStatus.Correct)
    {
    }

    protected Expression(ExpressionStatus status)
    {
      _status = status;
    }

    public ExpressionStatus ExpressionStatus
    {
      get { return _status; }
      // Only derived types and this assembly can change the status.
      protected internal set { _status = value; }
    }


    public abstract ExpressionKind ExpressionKind { get; }
  }
}
