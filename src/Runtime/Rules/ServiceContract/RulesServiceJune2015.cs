using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.RouteEngineFacade;

namespace PritaNor.Blaise.Runtime.Rules.ServiceContract
{
    public class RulesServiceJune2015 : RulesServiceMarch2014, IRulesServiceJune2015
    {
        /// <summary>
        ///     Service operation for the route moves that may reach a finished session.
        /// </summary>
        public FieldNameResponse ExecuteRouteAction3(RouteAction3 action)
        {
            try
            {
                return DoActionCreator<FieldNameResponse>.Create(action, DisallowLocalServices, UserName, Password).ExecuteAction();
            }
            catch (SessionException sessionException)
            {
                return new FieldNameResponse { Result = new ActionResult { Result = ResultCode.Contention, ErrorMessage = sessionException.Message } };
            }
            catch (Exception exception)
            {
                return new FieldNameResponse { Result = new ActionResult { Result = ResultCode.Failure, ErrorMessage = exception.Message } };
            }
        }

        /// <summary>
        ///     Service operation for the void actions that may keep the session in the cache.
        /// </summary>
        public VoidResponse ExecuteAction2(VoidResponseAction2 action)
        {
            return ExecuteVoidAction(action);
        }

        /// <summary>
        ///     Service operation for getting the validated fields of a record.
        /// </summary>
        public ValidatedFieldsResponse3 GetValidatedFields4(ValidateRecordAction3 action)
        {
            return GetValidatedFields(action);
        }
    }
}
