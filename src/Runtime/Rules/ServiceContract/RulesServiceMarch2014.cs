using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.RouteEngineFacade;

namespace PritaNor.Blaise.Runtime.Rules.ServiceContract
{
    public class RulesServiceMarch2014 : RulesServiceMarch2013, IRulesServiceMarch2014
    {
        /// <summary>
        ///     Service operation for getting the validated fields of a record.
        /// </summary>
        public ValidatedFieldsResponse3 GetValidatedFields3(ValidateRecordAction2 action)
        {
            return GetValidatedFields(action);
        }

        /// <summary>
        /// Validates the record of the action into a response with role text fills; an exception
        /// comes back as the response's result.
        /// </summary>
        protected ValidatedFieldsResponse3 GetValidatedFields(IValidateRecordAction action)
        {
            var response = new ValidatedFieldsResponse3 { Result = new ActionResult() };

            try
            {
                new DoValidateRecordAction(action) { DisallowLocalServices = DisallowLocalServices, UserName = UserName, Password = Password }.ExecuteAction(response);
            }
            catch (SessionException sessionException)
            {
                response.Result.SetResult(ResultCode.Contention);
                response.Result.ErrorMessage = sessionException.Message;
            }
            catch (Exception exception)
            {
                response.Result.SetResult(ResultCode.Failure);
                response.Result.ErrorMessage = exception.Message;
            }

            return response;
        }
    }
}
