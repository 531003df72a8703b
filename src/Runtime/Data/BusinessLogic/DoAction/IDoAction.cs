using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Generic interface for all action classes used in the DataService
    /// </summary>
    /// <typeparam name="S"></typeparam>
	public interface IDoAction2<S> where S : IDataServiceResponse
	{
        /// <summary>
        /// Fills a response that the caller creates, so one response object can be passed through
        /// several actions.
        /// </summary>
        void ExecuteAction2(S response);
	}

    /// <summary>
	/// Generic interface for all action classes used in the DataService
    /// </summary>
    /// <typeparam name="S"></typeparam>
	public interface IDoAction<S> where S : IDataServiceResponse
	{
		/// <summary>
		/// Creates and returns a new response holding the outcome.
		/// </summary>
		S ExecuteAction();
	}
}
