/*
 * Factory that turns a request action into an IDoAction typed by its response. The overload is
 * picked at compile time from the action's interface; for example, an IStringResponseAction yields
 * an IDoAction<StringResponse> and an IQueryResponseAction yields an IDoAction<IQueryResponse>.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
	public interface ICatiActionCreator
	{
		IDoAction<VoidResponse> CreateDoAction(IVoidResponseAction action);

		IDoAction<IActionResponse> CreateDoAction(IActionResponseAction action);

		IDoAction<StreamResponse> CreateDoAction(IStreamResponseAction action);

		IDoAction<ISummaryResponse> CreateDoAction(ISummaryResponseAction action);

		IDoAction<ICatiSpecificationResponse> CreateDoAction(ICatiSpecificationResponseAction action);

		IDoAction<IQueryResponse> CreateDoAction(IQueryResponseAction action);

		IDoAction<StringResponse> CreateDoAction(IStringResponseAction action);

		IDoAction<CatiFieldDataResponse> CreateDoAction(ICatiFieldDataResponseAction action);
	}
}
