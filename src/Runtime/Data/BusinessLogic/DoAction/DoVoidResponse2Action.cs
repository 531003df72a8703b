/*
 * Base for actions whose outcome is only a result plus data state. ExecuteAction creates a
 * VoidResponse already set to Success and hands it to the subclass's ExecuteAction2, which is
 * expected to overwrite the result only on failure. Copy is a private helper that moves the form
 * ID between two responses when both are present.
 */
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	/// <summary>
	/// Base class for actions that return a void response.
	/// </summary>
    public abstract class DoVoidResponse2Action<T> : DoAction2<T, VoidResponse>, IDoAction2<IVoidResponse> where T: IBaseAction
    {
		#region abstract methods

		/// <summary>
		/// Implementations write into the given response. Leaving its result untouched reports
		/// success.
		/// </summary>
		abstract public void ExecuteAction2(IVoidResponse response);

		#endregion abstract methods
        
		#region constructor

        internal DoVoidResponse2Action(T action) : base(action)
		{
		}

		#endregion constructor

		#region methods

		/// <summary>
		/// Does nothing when either response is null; only the form ID is copied.
		/// </summary>
		private void Copy(IDataServiceResponse source, IDataServiceResponse target)
		{
			if (source != null && target != null)
			{
				target.DataState.FormID = source.DataState.FormID;
			}
		}

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns></returns>
        public override VoidResponse ExecuteAction()
		{
			// Success is preset so that subclasses only need to record failures.
			var response = new VoidResponse { Result = new ActionResult() {Result = ResultCode.Success}};
			this.ExecuteAction2(response);

			return response;
        }

        #endregion methods
	}
}
