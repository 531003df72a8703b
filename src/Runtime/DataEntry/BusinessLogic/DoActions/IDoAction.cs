/*
 * Declares action contracts: one fills a caller-supplied interview response, the other builds and
 * returns its own result, and both carry a settable client-execution flag.
 */
#region

using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

#endregion

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions
{
  public interface IDoAction2<S> : IHasUseDirectAccess, IHasRunsInClient
      where S: DataContract.DataEntry.IInterviewResponse
  {
      void ExecuteAction(S response);
  }

  public interface IDoAction<out S> : IHasUseDirectAccess, IHasRunsInClient
  {
    S ExecuteAction();
  }

  public interface IHasRunsInClient
  {
    bool RunsInClient { get; set; }
  }
}
