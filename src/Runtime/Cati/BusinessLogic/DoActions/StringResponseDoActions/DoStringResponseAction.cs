/*
 * Abstract base for actions answered with a StringResponse: it binds the response type of
 * DoResponseAction and forwards the action, when one is given, to the base constructor.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StringResponseDoActions
{
    #region Action

    internal abstract class DoStringResponseAction<T>
        : DoResponseAction<T, StringResponse> where T : IStringResponseAction
    {
        protected DoStringResponseAction(T action) : base(action)
        { }

        protected DoStringResponseAction()
        { }
    }
    #endregion
}
