/*
 * Serves the March 2016 rules operations: a route move answered with the field to go to, and the
 * primary key values of a data set. Each operation builds its response first, lets the handler
 * made by DoActionCreator.Create2 fill it, and turns any exception into a result code and message
 * on that same response.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.Rules.BusinessLogic;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.RouteEngineFacade;

namespace PritaNor.Blaise.Runtime.Rules.ServiceContract
{
    public class RulesServiceMarch2016 : RulesServiceJune2015, IRulesServiceMarch2016
    {
        /// <summary>
        ///     Service operation for the route moves answered with the field to go to.
        /// </summary>
        public FieldNameResponse201603 ExecuteRouteAction201603(RouteAction201603 action)
        {
            // The response is built before the try so that an exception still returns an object
            // with its Result set, and whatever the handler wrote before throwing stays in it.
            var response = new FieldNameResponse201603 { Result = new ActionResult2() };

            try
            {
                // The handler is created with the server park setting and credentials held by
                // RulesServiceMarch2013, and it writes into the response it is given instead of
                // returning one.
                DoActionCreator<IFieldNameResponse>.Create2(action, DisallowLocalServices, UserName, Password).ExecuteAction(response);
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

            // The caller always gets this one object, whether the handler finished or threw.
            return response;
        }

        /// <summary>
        ///     Service operation for getting the key fieldValues of a Blaise dataSet.
        /// </summary>
        public KeyValueResponse201603 ExecuteKeyValueAction201603(GetPrimaryKeyValueAction3 action)
        {
            var response = new KeyValueResponse201603 { Result = new ActionResult2() };

            try
            {
                // Same pattern as the route move, with the key value handler filling a
                // KeyValueResponse201603.
                DoActionCreator<IKeyValueResponse>.Create2(action, DisallowLocalServices, UserName, Password).ExecuteAction(response);
            }
            catch (KeyValueException keyDataException)
            {
                // A failure to read the data set's keys gets its own code,
                // DataSetKeysInaccessible; this clause has to stay ahead of the general Exception
                // clause, which would otherwise take it.
                response.Result.SetResult(ResultCode.DataSetKeysInaccessible);
                response.Result.ErrorMessage = keyDataException.Message;
            }
            catch (SessionException sessionException)
            {
                // Session trouble is reported as Contention and anything else as Failure, each
                // with the exception's message.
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
