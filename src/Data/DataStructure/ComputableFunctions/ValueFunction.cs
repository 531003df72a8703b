using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
  public abstract class ValueFunction : ComputableFunction
  {
    /// <summary>
    /// The evaluate
    /// </summary>
    /// <param name="arguments">The values to evaluate with</param>
    /// <returns>The result of the evaluation</returns>
    public abstract IExpressionValue Evaluate(IExpressionValueCollection arguments);

    /// <summary>
    /// Defaults to false. Functions that return true here declare that they support lazy
    /// evaluation.
    /// </summary>
    public virtual bool SupportsLazyEvaluation
    {
      get { return false; }
    }

    /// <summary>
    /// Empty hook that subclasses may override to react to a computation error for the given
    /// argument.
    /// </summary>
    public virtual void NotifyComputationError(decimal arg)
    {
    }
  }
}
