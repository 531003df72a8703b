/*
 * Renews the locks held under the action's lock ID for its instrument, and reports lock conflicts
 * and other failures through the response result instead of throwing.
 */
namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
	using System;
	using PritaNor.Blaise.Data.Provider;
	using PritaNor.Blaise.Constants;
	using PritaNor.Blaise.Runtime.DataContract.Data;
	using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

	public class DoContinueSessionAction : DoVoidResponse2Action<ContinueSessionAction>
	{
		internal DoContinueSessionAction(ContinueSessionAction action) : base(action) {	}

		public override void ExecuteAction2(IVoidResponse response)
		{
			if(string.IsNullOrEmpty(Action.LockID))
			{
				throw new ArgumentNullException("No LockID specified");
			}
			
			response.DataState = Action.State;
			try
			{
				LockingProvider.Instance.RenewLocks(Action.State.InstrumentId, Action.LockID, Action.LockTimeOut);
			}
			catch (BlaiseDataKeyLockedException e)
			{
				// A lock held elsewhere is reported as RecordLocked, and any other exception as a
				// generic failure; in both cases the caller receives only the message.
				SetResult(response, ErrorCode.RecordLocked, e.Message);
			}
			catch (Exception e)
			{
				SetResult(response, StandardErrorCode.Failed, e.Message);
			}
		}
	}
}
