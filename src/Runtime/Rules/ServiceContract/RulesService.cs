/*
 * Exposes two service operations that each return a response object instead of throwing. Each
 * operation creates the response with an empty ActionResult2, asks DoActionCreator for a processor
 * typed by the response interface, and lets that processor fill the response. Exceptions are
 * turned into result codes and messages on that same Result, so callers must check Result rather
 * than catch errors.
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
    public class RulesService : RulesServiceMarch2016, IRulesService
    {
        /// <summary>
        ///     Service operation for getting the key fieldValues of a Blaise dataSet.
        /// </summary>
        public KeyValueResponse201603 ExecuteKeyValueAction201606(KeyValueResponseAction201606 action)
        {
            // Result is created before the try because the catch blocks write into it.
            var response = new KeyValueResponse201603 {Result = new ActionResult2()};

            try
            {
                // A null action lands in the general catch below, so the caller sees Failure with
                // this message.
                if (action == null) throw new ArgumentNullException("action");

                // The action, DisallowLocalServices flag and credentials are all passed to the
                // creator; the processor it returns does the actual work.
                var actionProcessor = DoActionCreator<IKeyValueResponse>.Create2(action, DisallowLocalServices,
                    UserName, Password);
                // The processor writes its output into the response object passed in.
                actionProcessor.ExecuteAction(response);
            }
            catch (KeyValueException keyDataException)
            {
                // Specific catches precede the Exception catch, which would otherwise absorb them
                // as plain Failure.
                response.Result.SetResult(ResultCode.DataSetKeysInaccessible);
                response.Result.ErrorMessage = keyDataException.Message;
            }
            catch (SessionException sessionException)
            {
                // Session errors are reported as Contention.
                response.Result.SetResult(ResultCode.Contention);
                response.Result.ErrorMessage = sessionException.Message;
            }
            catch (Exception exception)
            {
                response.Result.SetResult(ResultCode.Failure);
                response.Result.ErrorMessage = exception.Message;
            }

            // Reached on success and on every caught error alike.
            return response;
        }

        /// <summary>
        ///     Service operation for getting the validated fields of a Blaise dataSet.
        /// </summary>
        public ValidatedFieldsResponse201606 GetValidatedFields201606(ValidatedFieldsResponseAction3 action)
        {
            var response = new ValidatedFieldsResponse201606 {Result = new ActionResult2()};

            try
            {
                // No KeyValueException catch here, so such an error would be reported as Failure.
                var actionProcessor = DoActionCreator<IValidatedFieldsResponse>.Create2(action, DisallowLocalServices,
                    UserName, Password);
                actionProcessor.ExecuteAction(response);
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
