/*
 * Versioned data-entry service endpoints form an inheritance chain: September2014, December2014,
 * June2015, November2015. Each class adds methods for newer page, start-page and stream response
 * types and overrides CurrentYear/CurrentMonth, while inheriting every earlier method. Every
 * method hands the incoming action to DoActionCreator, passing the inherited UseDirectAccess and
 * RunsInClient flags where the factory takes them, and runs the executor it returns. Failures come
 * back inside the response's ActionResult as SystemErrorMessage instead of being thrown. The
 * exception is SendVoidResponse2, which discards failures. Page methods build an empty response
 * first and let the executor fill it in place; error text goes to the executor's own
 * FillErrorResponse when it implements IDoPageResponseAction3.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using System;
using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;

namespace PritaNor.Blaise.Runtime.DataEntry2.ServiceContract
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using System;
    using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
    using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;
    using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;
   
    
    // <summary>
    // Xtreme DataEntry server service contract 
    // </summary>
    public class DataEntryServiceSeptember2014 : DataEntryServiceJune2014, IDataEntryServiceSeptember2014
    {
        /// <summary>
        /// Returned through the CurrentYear and CurrentMonth overrides below, so this class reports
        /// year 2014 and month 9.
        /// </summary>
        private const int currentYear = 2014;
        private const int currentMonth = 9;

        /// <summary>
        /// Fire-and-forget variant of GetVoidResponse2: it runs the same Create3 executor but drops
        /// its result. Every exception is caught and ignored, including the ArgumentNullException
        /// for a null action, so the caller gets no sign of success or failure.
        /// </summary>
        public void SendVoidResponse2(VoidResponseAction2 action)
        {
            try
            {
                if (action == null) throw new ArgumentNullException("action");

                // Create3 receives the action together with the base-class flags for direct access
                // and client execution. Only the executor's side effects matter here, because the
                // returned VoidResponse is discarded.
                DoActionCreator<VoidResponse>
                        .Create3(action, this.UseDirectAccess, this.RunsInClient)
                        .ExecuteAction();
            }
            catch (Exception)
            {
                // ignored 
            }
        }

        /// <summary>
        /// Returns the executor's VoidResponse as is. Any exception thrown while creating or
        /// running it, including a null action, is turned into a new response whose result is
        /// SystemErrorMessage.
        /// </summary>
        public VoidResponse GetVoidResponse2(VoidResponseAction2 action)
        {
            // Stays null until ExecuteAction returns, so the catch block always builds a fresh
            // response rather than patching a partial one.
            VoidResponse location = null;
            try
            {
                if (action == null) throw new ArgumentNullException("action");

                location = DoActionCreator<VoidResponse>
                        .Create3(action, this.UseDirectAccess, this.RunsInClient)
                        .ExecuteAction();
            }
            catch (Exception e)
            {
                // The error response carries only the exception message; no other field of
                // VoidResponse is set.
                location = new VoidResponse();
                location.Result = new DataContract.Common.ActionResult.ActionResult();
                location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                location.Result.ErrorMessage = e.Message;
            }
            return location;
        }

        /// <summary>
        /// Produces the first page of an interview as a PageResponse6. Errors from the action are
        /// reported in Result rather than thrown. The same pattern repeats in every
        /// GetStartResponse and GetPageResponse method below, with only the response, page and
        /// action types changing.
        /// </summary>
        public PageResponse6 GetStartResponse6(GoToStartPageAction2 action)
        {
            // Page and Result exist before the executor runs, so ExecuteAction can fill them in
            // place and the Result check after it cannot hit a null.
            PageResponse6 location =
            new PageResponse6()
            {
                Page = new InterviewPage6(),
                Result = new DataContract.Common.ActionResult.ActionResult()
            };
            // Stays null when the factory throws or returns an executor that does not implement
            // IDoPageResponseAction3; in that case the generic fallback below is used.
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .CreateDoGoToStartPageAction2(action, this.UseDirectAccess, this.RunsInClient);

                // Captured before ExecuteAction so that, if execution throws, the catch path can
                // still ask this executor to format the error.
                doSolution = doMove as IDoPageResponseAction3;

                // The executor writes into the pre-built response instead of returning a new one.
                doMove.ExecuteAction(location);
                // A failure the executor reported itself is routed through the same error handling
                // as a thrown exception. If it set SystemErrorMessage with an empty message,
                // errorMessage stays null and the response is returned unchanged.
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                // Catches the null-action check, factory failures and execution failures alike;
                // only the message text is kept.
                errorMessage = exception.Message;
            }

            // An empty message counts as no error. For example, an exception whose Message is ""
            // leaves the response exactly as the executor left it.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // The executor knows its own response shape, so it fills the error response when
                // it can; otherwise a bare SystemErrorMessage result is set here.
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    // A fresh ActionResult replaces whatever the executor may have written, so no
                    // stale fields survive into the error response.
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                    // The start-page fallback returns no page at all, so a client sees only the
                    // error result.
                    location.Page = null;
                }
            }

            return location;
        }


        /// <summary>
        /// Overrides the base-class value; each class in the chain overrides it in turn.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return currentMonth;
            }
        }

        protected override int CurrentYear
        {
            get
            {
                return currentYear;
            }
        }

        /// <summary>
        /// Same flow as GetStartResponse6, but the executor comes from Create2 with a
        /// PageResponseAction5. In the fallback, Page is left as it was, holding the pre-built page
        /// or whatever the executor put there.
        /// </summary>
        public PageResponse6 GetPageResponse6(PageResponseAction5 action)
        {
            PageResponse6 location =
        new PageResponse6()
        {
            Page = new InterviewPage6(),
            Result = new DataContract.Common.ActionResult.ActionResult()
        };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .Create2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            // Reached both for exceptions and for a SystemErrorMessage result that carries a
            // non-empty message.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    // The replacement ActionResult drops any result fields the executor had set;
                    // only the code and message are filled in.
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    if (location != null)
                        if (location.Result != null)
                            location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                }
            }

            return location;
        }
    }
    /// <summary>
    /// Xtreme DataEntry server service contract 
    /// </summary>
    public class DataEntryServiceDecember2014 : DataEntryServiceSeptember2014, IDataEntryServiceDecember2014
    {
        /// <summary>
        /// December2014 reports month 12 of 2014. These values override the September2014
        /// constants.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return 12;
            }
        }

        protected override int CurrentYear
        {
            get
            {
                return 2014;
            }
        }

        /// <summary>
        /// PageResponse7 counterpart of GetStartResponse6, built through the same
        /// CreateDoGoToStartPageAction2 factory with a GoToStartPageAction2.
        /// </summary>
        public PageResponse7 GetStartResponse7(GoToStartPageAction2 action)
        {
            PageResponse7 location =
            new PageResponse7()
            {
                Page = new InterviewPage7(),
                Result = new DataContract.Common.ActionResult.ActionResult()
            };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .CreateDoGoToStartPageAction2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                    location.Page = null;
                }
            }

            return location;
        }

        /// <summary>
        /// PageResponse7 counterpart of GetPageResponse6, taking a PageResponseAction6 through
        /// Create2. As there, the fallback leaves Page in place.
        /// </summary>
        public PageResponse7 GetPageResponse7(PageResponseAction6 action)
        {
            PageResponse7 location =
        new PageResponse7()
        {
            Page = new InterviewPage7(),
            Result = new DataContract.Common.ActionResult.ActionResult()
        };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .Create2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    if (location != null)
                        if (location.Result != null)
                            location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                }
            }

            return location;
        }
    }

    /// <summary>
    /// Xtreme DataEntry server service contract 
    /// </summary>
    public class DataEntryServiceJune2015 : DataEntryServiceDecember2014, IDataEntryServiceJune2015
    {
        /// <summary>
        /// June2015 reports month 6 of 2015.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return 6;
            }
        }

        protected override int CurrentYear
        {
            get
            {
                return 2015;
            }
        }

        /// <summary>
        /// Runs a stream action through the single-argument DoActionCreator.Create, which takes
        /// neither the direct-access nor the client flag. The executor fills the pre-built
        /// response.
        /// </summary>
        public StreamResponse GetStreamResponse(StreamResponseAction action)
        {
            StreamResponse location = new StreamResponse()
            {
                Result = new DataContract.Common.ActionResult.ActionResult()
            };
            try
            {
                if (action == null) throw new ArgumentNullException("action");

                DoActionCreator<IStreamResponse>
                        .Create(action)
                        .ExecuteAction(location);

                // Returned from inside the try, so any exception from ExecuteAction leads to the
                // catch block instead.
                return location;
            }
            catch (Exception e)
            {
                // On failure, the partly filled response is discarded and a new one holding only
                // the error result is returned.
                return new StreamResponse()
                {
                    Result = new DataContract.Common.ActionResult.ActionResult()
                    {
                        ErrorMessage = e.Message,
                        Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage
                    }
                };
            }
        }

        /// <summary>
        /// PageResponse8 counterpart of the start-page method, again using
        /// CreateDoGoToStartPageAction2 with a GoToStartPageAction2.
        /// </summary>
        public PageResponse8 GetStartResponse8(GoToStartPageAction2 action)
        {
            PageResponse8 location =
            new PageResponse8()
            {
                Page = new InterviewPage8(),
                Result = new DataContract.Common.ActionResult.ActionResult()
            };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .CreateDoGoToStartPageAction2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                    location.Page = null;
                }
            }

            return location;
        }

        /// <summary>
        /// PageResponse8 counterpart of the page method, taking a PageResponseAction7 through
        /// Create2.
        /// </summary>
        public PageResponse8 GetPageResponse8(PageResponseAction7 action)
        {
            PageResponse8 location =
        new PageResponse8()
        {
            Page = new InterviewPage8(),
            Result = new DataContract.Common.ActionResult.ActionResult()
        };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .Create2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    if (location != null)
                        if (location.Result != null)
                            location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                }
            }

            return location;
        }
    }


    /// <summary>
    /// Xtreme DataEntry server service contract 
    /// </summary>
    public class DataEntryServiceNovember2015 : DataEntryServiceJune2015, IDataEntryServiceNovember2015
    {
        /// <summary>
        /// Only the month is overridden, so November2015 reports month 11 and inherits year 2015
        /// from June2015.
        /// </summary>
        protected override int CurrentMonth
        {
            get
            {
                return 11;
            }
        }

        /// <summary>
        /// Start-page method for the PageResponse201511 type. It is the first to take a
        /// GoToStartPageAction3, but it still goes through CreateDoGoToStartPageAction2 and the
        /// same error routing.
        /// </summary>
        public PageResponse201511 GetStartResponse201511(GoToStartPageAction3 action)
        {
            PageResponse201511 location =
            new PageResponse201511()
            {
                Page = new InterviewPage201511(),
                Result = new DataContract.Common.ActionResult.ActionResult()
            };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .CreateDoGoToStartPageAction2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                    location.Page = null;
                }
            }

            return location;
        }

        /// <summary>
        /// Page method for PageResponse201511, taking a PageResponseAction201511 through Create2
        /// with the same fallback rules.
        /// </summary>
        public PageResponse201511 GetPageResponse201511(PageResponseAction201511 action)
        {
            PageResponse201511 location =
        new PageResponse201511()
        {
            Page = new InterviewPage201511(),
            Result = new DataContract.Common.ActionResult.ActionResult()
        };
            IDoPageResponseAction3 doSolution = null;
            string errorMessage = null;

            try
            {
                if (action == null) throw new ArgumentNullException("action");

                var doMove = DoActionCreator<IPageResponse>
                                .Create2(action, this.UseDirectAccess, this.RunsInClient);

                doSolution = doMove as IDoPageResponseAction3;

                doMove.ExecuteAction(location);
                if (location.Result.Result == DataContract.Common.ActionResult.ResultCode.SystemErrorMessage)
                    errorMessage = location.Result.ErrorMessage;
            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                if (doSolution != null)
                    doSolution.FillErrorResponse(errorMessage, location);
                else
                {
                    location.Result = new DataContract.Common.ActionResult.ActionResult();
                    if (location != null)
                        if (location.Result != null)
                            location.Result.Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage;
                    location.Result.ErrorMessage = errorMessage;
                }
            }

            return location;
        }


        /// <summary>
        /// Unlike GetStreamResponse, this method does not check for a null action before calling
        /// Create. The response is also built inside the try, and any exception from either step
        /// becomes the error response.
        /// </summary>
        public StreamResponse201511 GetStreamResponse201511(StreamResponseAction action)
        {
            try
            {
                StreamResponse201511 location = new StreamResponse201511()
                {
                    Result = new DataContract.Common.ActionResult.ActionResult()
                };
            

                DoActionCreator<IStreamResponse>
                        .Create(action)
                        .ExecuteAction(location);

                return location;
            }
            catch (Exception e)
            {
                // Only Result is set on the error response; the content the executor may have
                // written is not returned.
                return new StreamResponse201511()
                {
                    Result = new DataContract.Common.ActionResult.ActionResult()
                    {
                        ErrorMessage = e.Message,
                        Result = DataContract.Common.ActionResult.ResultCode.SystemErrorMessage
                    }
                };
            }
        }
    }
}
