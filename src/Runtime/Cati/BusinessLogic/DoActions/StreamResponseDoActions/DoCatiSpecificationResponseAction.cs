/*
 * Abstract base for actions whose result is a CATI specification. It fixes the response type of
 * DoResponseAction to ICatiSpecificationResponse and leaves subclasses to choose the action type T
 * and implement the execution.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    internal abstract class DoCatiSpecificationResponseAction<T> : DoResponseAction<T, ICatiSpecificationResponse> where T : ICatiSpecificationResponseAction
    {
        #region Constructors

        protected DoCatiSpecificationResponseAction(T action)
            : base(action)
        {
        }

        /// <summary>
        /// This constructor passes no action to DoResponseAction.
        /// </summary>
        protected DoCatiSpecificationResponseAction()
        {
        }

        #endregion
    }
}
