/*
 * An expression that holds a fixed AnswerStatus given at construction and reports
 * ExpressionKind.AnswerStatus; the status is read-only afterwards.
 */
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class AnswerStatusExpression : Expression
  {
    private AnswerStatus _status;

    public AnswerStatusExpression(AnswerStatus status)
    {
      _status = status;
    }

    public override ExpressionKind ExpressionKind
    {
      get { return ExpressionKind.AnswerStatus; }
    }

    public AnswerStatus Status
    {
      get { return _status; }
    }
  }
}
