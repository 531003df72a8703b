/*
 * Specialises the action contracts for page responses, adding a way to produce an error page
 * response either as a new object or by filling one the caller passes in.
 */
#region

using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions;

#endregion

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions
{
  public interface IDoPageResponseAction : IDoAction<PageResponse>
  {
    PageResponse GetErrorResponse(string errorMessage);
  }

  public interface IDoPageResponseAction3 : IDoAction2<IPageResponse>
  {
    void FillErrorResponse(string errorMessage, IPageResponse response);
  }
}
