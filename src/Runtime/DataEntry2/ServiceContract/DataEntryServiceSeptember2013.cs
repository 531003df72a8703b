/*
 * Adds the first entry points that pass a pre-built response into the handler instead of taking
 * one back, plus a void-action call that returns nothing and a version query. Page and start
 * requests create the response with an empty Page and Result, let the factory-made handler fill
 * it, and write an error code and message on failure. The version query reads the virtual year and
 * month, which each later service overrides. The most derived class therefore sets the current
 * version, while the minimum stays fixed here.
 */
using System;

using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

using PritaNor.Blaise.Runtime.DataEntry.BusinessLogic;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.DataEntry.DoActions.PageResponseActions;

using PritaNor.Blaise.Runtime.DataEntry2.IServiceContract;


namespace PritaNor.Blaise.Runtime.DataEntry2.ServiceContract
{
	/// <remarks>
	/// History
    /// 2013September
	/// </remarks>
	public class DataEntryServiceSeptember2013 : DataEntryServiceMarch2013, IDataEntryServiceSeptember2013
	{
        private const int currentYear = 2013;
        private const int currentMonth = 9;


        public PageResponse2 GetPageResponse2(PageResponseAction2 action)
        {
            // The response exists before the handler runs, so a failure after partial filling
            // still returns what was written plus the error.
            PageResponse2 response = new PageResponse2() { Page = new InterviewPage2(), Result = new ActionResult() };
            string errorMessage = null;
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                // No error-filling handler is kept here; every failure takes the same generic path
                // below.
                DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient).ExecuteAction(response);

                // An Error code with an empty message is not reworked below.
                if (response.Result.Result == PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error)
                    errorMessage = response.Result.ErrorMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                response.Result.ErrorMessage = errorMessage;
            }

            return response;
        }


        /// <summary>
        /// Only exceptions become errors here; an Error code set by the handler comes back
        /// unchanged.
        /// </summary>
        public PageResponse2 GetStartResponse2(GoToStartPageAction action)
        {
            PageResponse2 response = new PageResponse2() { Page = new InterviewPage2(), Result = new ActionResult() };

            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                DoActionCreator<IPageResponse>.Create2(action, this.UseDirectAccess, this.RunsInClient).ExecuteAction(response);
            }
            catch (Exception ex)
            {
                response.Result.Result = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ResultCode.Error;
                response.Result.ErrorMessage = ex.Message;
                // Drops the page so a failed start returns just the error result.
                response.Page = null;
            }

            return response;
        }


        /// <summary>
        /// Any exception, including the one for a null action, is caught and discarded, and the
        /// method returns nothing, so a failure is not visible to the caller.
        /// </summary>
        public void SendVoidResponse(VoidResponseAction action)
        {
            try
            {
                if (action == null)
                    throw new ArgumentNullException("action");

                DoActionCreator<VoidResponse>.Create(action, this.UseDirectAccess, this.RunsInClient).ExecuteAction();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Virtual so that derived services report their own constants; GetVersionResponse reads
        /// them through this.
        /// </summary>
        protected virtual int CurrentYear { get { return currentYear; } }
        protected virtual int CurrentMonth { get { return currentMonth; } }
        public VersionResponse GetVersionResponse()
        {
            // MinimumVersion uses this class's private year constant and a fixed month literal,
            // not the virtual properties, so overrides in derived classes do not change it.
            return new VersionResponse()
            {
                CurrentVersion = new VersionInfo() { Year = this.CurrentYear, Month = this.CurrentMonth },
                MinimumVersion = new VersionInfo() { Year = currentYear, Month = 3 }
            };
        }
    }
}
