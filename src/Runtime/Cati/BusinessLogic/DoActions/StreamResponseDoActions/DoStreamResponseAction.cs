/*
 * Abstract base for actions that return their data as a byte array in a StreamResponse. It fixes
 * the response type for DoResponseAction, and subclasses supply the action type T and the
 * execution.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    internal abstract class DoStreamResponseAction<T> : DoResponseAction<T, StreamResponse> where T : StreamResponseAction
    {
        #region Constructors

        protected DoStreamResponseAction(T action)
            : base(action)
        {
        }

        protected DoStreamResponseAction()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// By default, actions built on this base do not request event logging for their runs.
        /// Errors can still be written explicitly, as the derived actions do.
        /// </summary>
        public override bool LogToEvents()
        {
            return false;
        }

        #endregion
    }
}
