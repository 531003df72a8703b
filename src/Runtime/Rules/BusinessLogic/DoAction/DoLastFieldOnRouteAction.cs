/*
 * Asks the route engine for the last field on the route and returns that route result. First it
 * decides whether the request runs in parallel mode and passes the opposite of that decision to
 * the engine factory. Next it replays the client's update data and, in parallel mode, switches the
 * engine to the parallel named in the action state. Finally it asks for the last field, optionally
 * allowing the route to leave the parallel.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoLastFieldOnRouteAction : DoFieldNameResponseAction<ILastFieldOnRouteAction>
	{
        internal DoLastFieldOnRouteAction(ILastFieldOnRouteAction action) 
            : base(action)
		{}

        #region IDoAction Members
        public override void ExecuteAction(IFieldNameResponse response)
        {
            // Parallel mode applies when any of three holds: a system that is not parallel
            // receives fields that contain data, raw fields are sent, or compressed data is sent.
            // For example, a parallel system sending only fields gives false, while any request
            // carrying raw fields gives true.
            bool forParallelMode = (!IsSystemParallel && Action.Fields != null && Action.Fields.ContainsData)
                                   || Action.RawFields != null
                                   || Action.CompressedData != null;

            IRouteEngine dataValidator;
            string errorMessage;

            // The last argument is the negation of forParallelMode.
            int resultCode = TryCreateDataDataValidator(out dataValidator, out errorMessage, true, true, !forParallelMode);

            if (IsSucceeded(resultCode))
            {
                lock (dataValidator.LockObject)
                {
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields, Action.FormStatus, Action.CompressedData);

                    if (forParallelMode)
                    {
						// The parallel is set after the update record is filled and before
						// LastFieldOnRoute, so the route is computed within that parallel.
						dataValidator.ParallelName = Action.State.ParallelName;
					}

					bool isExitParallel = false;
					// Leaving the parallel is allowed only when the action implements
					// IHasAllowLeaveParallel and its flag is set; in every other case false is
					// passed.
					var hasAllowLeaveParallel = Action as IHasAllowLeaveParallel;
					if (hasAllowLeaveParallel != null)
					{
						isExitParallel = hasAllowLeaveParallel.AllowLeaveParallel;
					}

					IRouteResult result = dataValidator.LastFieldOnRoute(isExitParallel);

					FillRouteResult(response, dataValidator, result);
				}
            }
            else
            {
                response.GetResult().SetResult(resultCode);
                response.GetResult().ErrorMessage = errorMessage;
            }
        }
		#endregion
	}

}
