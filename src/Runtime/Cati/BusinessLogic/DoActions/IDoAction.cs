/*
 * Three-step action contract over a response type S that must implement ICatiResponse.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	public interface IDoAction<S> where S : ICatiResponse
	{
		void BeforeAction();

		void AfterAction(S response);

		void ExecuteAction(S response);
	}
}
