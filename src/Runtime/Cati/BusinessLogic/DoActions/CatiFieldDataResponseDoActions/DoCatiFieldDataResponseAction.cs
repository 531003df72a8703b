/*
 * Serves as a common base for response actions whose result is a CatiFieldDataResponse. It ties
 * the action type T to that response type and passes both constructors straight through to
 * DoResponseAction.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.CatiFieldDataResponseDoActions
{
  internal abstract class DoCatiFieldDataResponseAction<T> : DoResponseAction<T, CatiFieldDataResponse> where T : ICatiFieldDataResponseAction
  {
    #region Constructors

    protected DoCatiFieldDataResponseAction(T action)
      : base(action)
    {
    }

    protected DoCatiFieldDataResponseAction()
    {
    }

    #endregion Constructors
  }
}
