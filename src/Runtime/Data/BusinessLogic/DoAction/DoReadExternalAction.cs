using System;
using System.Linq;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    /// <summary>
    /// Reads an external data file. The action's file names are resolved through GetFileName
    /// instead of the instrument's own data file.
    /// </summary>
    public class DoReadExternalAction : DoDataResponseAction<ReadExternalAction>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoReadExternalAction" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoReadExternalAction(ReadExternalAction action)
            : base (action)
	    {
        }

        #endregion constructors

		#region properties

		/// <summary>
		/// Gets the external data file name. The file from which data is read.
		/// </summary>
		/// <returns></returns>
		protected override string DataFileName
		{
			get
			{
				// Resolved on every access, so a change to the action's file name takes effect on
				// the next read.
				return GetFileName(this.Action.DataFileName);
			}
		}

		/// <summary>
		/// Gets the external datamodel file name.
		/// </summary>
		/// <returns></returns>
		protected override string DatamodelFileName
		{
			get
			{
				return GetFileName(this.Action.DatamodelFileName);
			}
		}

		#endregion properties
	}
}
