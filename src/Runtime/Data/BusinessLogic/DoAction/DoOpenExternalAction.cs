/*
 * Checks that an external data file exists, resolving both the data and datamodel names from the
 * action through GetFileName.
 */
using System.IO;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoOpenExternalAction : DoAction<OpenExternalAction, VoidResponse>
    {
        internal DoOpenExternalAction(OpenExternalAction action) : base(action)
        {
        }

        protected override string DataFileName { get { return GetFileName(Action.DataFileName); } }
        protected override string DatamodelFileName { get { return GetFileName(Action.DatamodelFileName); } }

        public override VoidResponse ExecuteAction()
        {
            VoidResponse voidResponse = CreateVoidResponse();

            // Existence is tested on the resolved path, but the message quotes the name as given
            // in the action. A missing file yields a General result rather than an exception, and
            // the datamodel file is not checked.
            if (!File.Exists(DataFileName))
            {
                voidResponse.Result.Result = DataContract.Common.ActionResult.ResultCode.General;
                voidResponse.Result.ErrorMessage = "File " + Action.DataFileName + " not found";
            }

            return voidResponse;
        }
    }
}
