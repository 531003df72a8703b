using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.RouteEngineFacade;

namespace PritaNor.Blaise.Runtime.Rules.ServiceContract
{
    /// <summary>
    /// The first rules service. It holds what every handler is created with: whether services
    /// must be reached through the server park, and the user's credentials.
    /// </summary>
    public class RulesServiceMarch2013 : IRulesServiceMarch2013
    {
        public bool DisallowLocalServices { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        ///     Service operation for the actions answered with no more than their result.
        /// </summary>
        public VoidResponse ExecuteAction(BaseAction action)
        {
            return ExecuteVoidAction(action);
        }

        /// <summary>
        /// Runs the handler of a void action; an exception comes back as the response's result.
        /// </summary>
        protected VoidResponse ExecuteVoidAction(IBaseAction action)
        {
            try
            {
                return DoActionCreator<VoidResponse>.Create(action, DisallowLocalServices, UserName, Password).ExecuteAction();
            }
            catch (SessionException sessionException)
            {
                return new VoidResponse { Result = new ActionResult { Result = ResultCode.Contention, ErrorMessage = sessionException.Message } };
            }
            catch (Exception exception)
            {
                return new VoidResponse { Result = new ActionResult { Result = ResultCode.Failure, ErrorMessage = exception.Message } };
            }
        }
    }
}
