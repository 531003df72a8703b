/*
 * Saves the interview record to the data service. The request shape depends on the server version
 * that CreateDataProxy reports: a SaveDataAction3 mode action for Version2 and later, a
 * SaveDataAction2 lock action when the action carries a non-empty lock ID, and a plain
 * SaveDataAction otherwise. AddCollectedData fills each request, either from compressed data given
 * to the constructor or from a fresh validation call to the rules service. When CreateDataProxy
 * reports a fallback proxy, a primary call that fails or throws is retried on that proxy. The
 * outcome is folded into one VoidResponse whose code is Success or Warning.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
using ISaveDataAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.ISaveDataAction;
using IHasLockID = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IHasLockID;
using IHasKeepLocked = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IHasKeepLocked;
using VoidResponse = PritaNor.Blaise.Runtime.DataContract.DataEntry2.VoidResponse;
using SaveDataAction = PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction;
using SaveDataAction2 = PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    internal class DoSaveDataAction : DoVoidResponseAction<ISaveDataAction>
    {
        /// <summary>
        /// Copied only onto SaveDataAction3.DataEntryStatus; the lock and plain request types never
        /// receive it.
        /// </summary>
        private string _dataEntryStatus;
        /// <summary>
        /// When non-null, the record is saved from these bytes as given: ExecuteAction skips the
        /// interview-state check and AddCollectedData skips the rules-service validation call.
        /// </summary>
        private byte[] _compressedData;
        /// <summary>
        /// Used only together with _compressedData; when the data is validated instead, the mode
        /// returned by the rules service replaces it.
        /// </summary>
        private string _activeMode;
        /// <summary>
        /// Sent as the request's Fields only alongside _compressedData, and ignored when the fields
        /// come from validation.
        /// </summary>
        private List<FieldData> _keyFields;

        internal DoSaveDataAction(ISaveDataAction action, bool useDirectAccess, string dataEntryStatus = "",
            byte[] compressedData = null, List<FieldData> keyFields = null, string activeMode = null)
            : base(action)
        {
            UseDirectAccess = useDirectAccess;
            _dataEntryStatus = dataEntryStatus;
            _compressedData = compressedData;
            _activeMode = activeMode;
            _keyFields = keyFields;
        }

        public override VoidResponse ExecuteAction()
        {
            if (_compressedData == null)
            {
                // Don't need view data if we've already got the compressed data
                CheckInterviewState((Action.State), false);
            }

            IVoidResponse dataResponse = null;

            // The following variables are set by CreateDataProxy
            bool fallbackProxySupportsDecember2013DataService = false;
            // Assigned through the out parameter of CreateDataProxy, and decides which of the
            // three request shapes is sent below.
            DataServerVersion serverVersion;

            // Create the proxy for the callers version
            IDataService dataProxy = CreateDataProxy(out fallbackProxySupportsDecember2013DataService, out serverVersion);

            // Holds the fallback proxy's answer, which is consulted only when the primary call
            // produced no response at all.
            IVoidResponse fallbackDataResponse = null;

            // Version2 and later take precedence over a lock ID: the lock ID then travels inside
            // SaveDataAction3 instead of selecting the lock path.
            if (serverVersion >= DataServerVersion.Version2)
            {
                // Null when the data could not be collected; nothing is sent and the method ends
                // with the generic write warning.
                SaveDataAction3 action = CreateSaveDataAction3(Action as IHasLockID);
                if (action != null)
                {
                    action.DataEntryStatus = _dataEntryStatus;

                    try
                    {
                        dataResponse = ((IDataServiceNovember2015)dataProxy).ExecuteModeAction(action);
                    }
                    catch (Exception x)
                    {
                        // Without a fallback, the exception is traced and handed to
                        // ThrowResourceSystemError with errWriteRecord. With a fallback, it is
                        // swallowed so that the retry below can run.
                        if (!fallbackProxySupportsDecember2013DataService)
                        {
                            dataResponse = null;

                            TraceWriteError(x);

                            ThrowResourceSystemError("errWriteRecord");
                        }
                    }

                    // If the above failed and we have a fallback proxy that supports the December 2013 Data service, then
                    // try that next.
                    if (fallbackProxySupportsDecember2013DataService && !IsSucceeded(dataResponse))
                    {
                        try
                        {
                            // Errors from the fallback proxy are discarded; fallbackDataResponse
                            // then stays null.
                            fallbackDataResponse = ((IDataServiceNovember2015) CreateDataProxyForFallback()).ExecuteModeAction(action);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else if ((Action is IHasLockID) && !string.IsNullOrEmpty(((IHasLockID)Action).LockID))
            {
                // Reached below Version2 only when Action implements IHasLockID with a non-empty
                // LockID.
                var action = CreateSaveDataAction2(Action as IHasLockID);
                if (action != null)
                {
                    try
                    {
                        dataResponse = ((IDataServiceDecember2013) dataProxy).ExecuteVoidLockAction(action);
                    }
                    catch (Exception x)
                    {
                        if (!fallbackProxySupportsDecember2013DataService)
                        {
                            dataResponse = null;

                            TraceWriteError(x);

                            ThrowResourceSystemError("errWriteRecord");
                        }
                    }

                    // If the above failed and we have a fallback proxy that supports the December 2013 Data service, then
                    // try that next.
                    if (fallbackProxySupportsDecember2013DataService && !IsSucceeded(dataResponse))
                    {
                        try
                        {
                            fallbackDataResponse = ((IDataServiceDecember2013) CreateDataProxyForFallback()).ExecuteVoidLockAction(action);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                // Oldest request shape, carrying state and collected data but no lock ID or
                // KeepLocked.
                SaveDataAction action = CreateSaveDataAction();
                if (action != null)
                {
                    try
                    {
                        dataResponse = ((IDataServiceMarch2013)dataProxy).ExecuteAction(action);
                    }
                    catch (Exception x)
                    {
                        if (!fallbackProxySupportsDecember2013DataService)
                        {
                            TraceWriteError(x);

                            ThrowResourceSystemError("errWriteRecord");
                        }
                    }

                    // If the above failed and we have a fallback proxy that supports the December 2013 Data service, then
                    // try that next.
                    if (fallbackProxySupportsDecember2013DataService && !IsSucceeded(dataResponse))
                    {
                        try
                        {
                            fallbackDataResponse = ((IDataServiceMarch2013) CreateDataProxyForFallback()).ExecuteAction(action);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            VoidResponse result = null;

            // A primary response, even a failed one, takes precedence over any fallback response.
            // For example, if the primary returns a failure and the fallback succeeds, the failure
            // is what gets reported.
            if (dataResponse != null)
            {
                result = ExtractVoidResponsFromDataResponse(dataResponse, Action.State);
                if (!result.Result.IsSucceeded)
                {
                    TraceWriteError(result.Result.ErrorMessage);
                    // The server's own message has already gone to the trace, so the caller sees
                    // only the errWriteRecord system text.
                    result.Result.ErrorMessage = GetSystemErrorText("errWriteRecord");
                }
            }
            else if (fallbackDataResponse != null)
            {
                result = ExtractVoidResponsFromDataResponse(fallbackDataResponse, Action.State);
                if (!result.Result.IsSucceeded)
                {
                    result.Result.ErrorMessage = GetSystemErrorText("errWriteRecord");
                }
                else
                {
                    // A fallback success is reported as Warning instead of Success, with a fixed
                    // message saying the data was saved locally.
                    result.Result.Result = ResultCode.Warning;
                    result.Result.ErrorMessage = "Error while writing record to server. Data has been saved locally instead.";
                }
            }
            else
            {
                // Reached when neither call produced a response, including when the request was
                // never built because AddCollectedData failed.
                result = new VoidResponse
                {
                    Result = new ActionResult
                    {
                        Result = ResultCode.Warning,
                        ErrorMessage = GetSystemErrorText("errWriteRecord")
                    }
                };
            }

            return result;
        }

        /// <summary>
        /// A missing response or a missing result counts as failure, and failure is what triggers
        /// the fallback attempt.
        /// </summary>
        private static bool IsSucceeded(IVoidResponse dataResponse)
        {
            return dataResponse != null && dataResponse.GetResult() != null && dataResponse.GetResult().IsSucceeded;
        }

        /// <summary>
        /// Passes the exception's full ToString text, stack trace included, to the string overload.
        /// </summary>
        internal void TraceWriteError(Exception x)
        {
            TraceWriteError(x.ToString());
        }
        internal void TraceWriteError(string errorMessage)
        {
        }

        private SaveDataAction CreateSaveDataAction()
        {
            var result = new SaveDataAction
            {
                State = BaseDoAction<ISaveDataAction, VoidResponse>.CreateDataState(Action.State)
            };

            if (!AddCollectedData(Action.State, result, Action.DataFormat))
            {
                return null;
            }
            return result;
        }

        private SaveDataAction2 CreateSaveDataAction2(IHasLockID hasLockIDIntf)
        {
            var result = new SaveDataAction2();
            if (FillSaveDataAction(result, hasLockIDIntf))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Shared by the SaveDataAction2 and SaveDataAction3 builders through ISaveDataAction2.
        /// LockID is null when no lock interface is given. KeepLocked keeps its default unless
        /// Action implements IHasKeepLocked.
        /// </summary>
        private bool FillSaveDataAction(ISaveDataAction2 result, IHasLockID hasLockIDIntf)
        {
            result.State = BaseDoAction<ISaveDataAction, VoidResponse>.CreateDataState(Action.State);
            result.LockID = hasLockIDIntf != null ? hasLockIDIntf.LockID : null;

            var hasKeepLocked = Action as IHasKeepLocked;
            if (hasKeepLocked != null)
            {
                result.KeepLocked = hasKeepLocked.KeepLocked;
            }

            if (!AddCollectedData(Action.State, result, Action.DataFormat))
            {
                return false;
            }
            return true;
        }

        private SaveDataAction3 CreateSaveDataAction3(IHasLockID hasLockIDIntf)
        {
            var result = new SaveDataAction3();
            if (FillSaveDataAction(result, hasLockIDIntf))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Puts the record data onto a request and reports whether it may be sent. With supplied
        /// compressed data this always succeeds. Otherwise it asks the rules service for validated
        /// fields with checks included, and succeeds only on a Success result.
        /// </summary>
        private bool AddCollectedData(InterviewState interviewState, PritaNor.Blaise.Runtime.DataContract.Data.Actions.ISaveDataAction action, DataFormat dataFormat)
        {
            // Starts true exactly when compressed data was supplied; the validation branch resets
            // it and sets it again only on success.
            var success = _compressedData != null;
            var activeMode = _activeMode;

            // Retrieve the latest data from the client control dll

            // It it's CompressedData has not been supplied
            if (_compressedData == null)
            {
                success = false;
                var validateRecordAction = new ValidateRecordAction3
                {
                    State = CreateRulesState(interviewState),
                    FieldDefinitions = null,
                    IncludeChecks = true,
                    DataFormat = dataFormat
                };
                var validatedFieldsResponse = CreateRulesProxy()
                    .GetValidatedFields201606(validateRecordAction);
                // A null response, a null result or any non-Success code, warnings included,
                // leaves success false, so nothing is copied and the request is dropped.
                if (validatedFieldsResponse != null &&
                    validatedFieldsResponse.Result != null &&
                    validatedFieldsResponse.Result.Result == (int)ResultCode.Success)
                {

                    action.Fields = FieldDataHelper.ExtractFieldDataList(validatedFieldsResponse.ValidatedFields);
                    action.Checks = validatedFieldsResponse.Checks;
                    action.CompressedData = validatedFieldsResponse.CompressedData;
                    action.ValidationStatus = validatedFieldsResponse.ValidationStatus;
                    // The active mode from the same validation response overrides the one given to
                    // the constructor.
                    activeMode = validatedFieldsResponse.ActiveMode;
                    success = true;
                }
            }
            else
            {
                // Supplied data goes out without checks or validation status; only the key fields
                // accompany it.
                action.CompressedData = _compressedData;
                action.Fields = _keyFields;
            }
            if (success)
            {
                // Only request types implementing IHasActiveMode carry the mode; for the others it
                // is dropped without affecting the result.
                var hasActiveMode = action as IHasActiveMode;
                if (hasActiveMode != null)
                {
                    hasActiveMode.ActiveMode = activeMode;
                }
                return true;
            }
            return false;
        }
    }
}
