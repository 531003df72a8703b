/*
 * Reads record data through the DoDataResponseAction base, which this class configures: checks are
 * always included, and the data format comes from the action.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    public class DoReadDataAction : DoDataResponseAction<ReadDataAction>
    {
        internal DoReadDataAction(ReadDataAction action) : base(action)
        {
        }

        internal override bool IncludeChecks
        {
            get { return true; }
        }

        internal override DataFormat DataFormat
        {
            get { return Action.DataFormat; }
        }
    }
}
