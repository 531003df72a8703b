/*
 * Stores the dialed number from the action in the rule session's server variables under the key
 * Cati.DialedNumber, then returns an empty VoidResponse.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    internal class DoSetDialedNumberAction : DoVoidResponseAction<ISetDialedNumberAction>
    {
        internal DoSetDialedNumberAction(ISetDialedNumberAction action)
            : base(action)
        {
        }

        public override VoidResponse ExecuteAction()
        {
            var state = Action.State;
            var serverVariables =
                SessionStateCache.Instance.GetServerVariables(state.RuleSessionId);
            serverVariables?.SetString("Cati.DialedNumber",
                Action.DialedNumber);
            // The variables are written back to the cache only when HasJustBeenFilled reports
            // true. When the session has no server variables, the number is stored nowhere.
            if (serverVariables != null && serverVariables.HasJustBeenFilled())
            {
                SessionStateCache.Instance.SetServerVariables(state.RuleSessionId,
                    serverVariables);
            }

            return new VoidResponse();
        }
    }
}
