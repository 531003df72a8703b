using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
	/// <summary>
	/// This is the implementation of IDoAction for this action.
	/// Backs up all or selected data for the instrument.
	/// </summary>
	internal class DoBackupInstrumentDataAction : DoVoidResponseAction<BackupInstrumentDataAction>
	{
        private string _fileName = string.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="action">The action to be executed.</param>
		internal DoBackupInstrumentDataAction(BackupInstrumentDataAction action) : base(action)
		{
		}

	    internal DoBackupInstrumentDataAction()
	    {
	    }

	    /// <summary>
		/// This executes the action of backing up instrument data.
		/// </summary>
		/// <param name="response">
		///     The response from the 'other' service which is part of a client/server environment.
		///     This response may be added to by this call. If no response is needed, specify 
		///     null as parameter. This means that when the response from the 'other' service is
		///     passed on, the response will be automatically obtained.
		/// </param>
		public override void ExecuteAction(VoidResponse response)
        {
            // The local time stamp down to seconds keeps names unique per instrument, for example
            // Cati_backup_<id>_20240105_143000.bak; two backups within the same second would share
            // a name.
            this._fileName = string.Format("Cati_backup_{0}_{1:yyyyMMdd_HHmmss}.bak", this.Action.MainInstrumentId, DateTime.Now);

            // Each flag selects one table; when all flags are false the outcome depends on the
            // daybatch file implementation.
            bool result = this.DaybatchFile.BackupInstrumentData(this._fileName, this.Action.BackupDaybatch,
                this.Action.BackupCaseInfo, this.Action.BackupDialHistory, this.Action.BackupEvents);

            // A failure carries no message, only the SystemError code.
            if (response != null)
                response.Result = new ActionResult()
                {
                    Result = result ? ResultCode.Success : ResultCode.SystemError,
                    ErrorMessage = string.Empty
                };
        }

        /// <summary>
        /// Create message for events file. 
        /// </summary>
        /// <param name="eventType">Type of event to add message for.</param>
        /// <returns>String containing description of event.</returns>
        public override string GetEventsMessage(EventType eventType)
        {
            // Event types other than start and end produce an empty message, so nothing is logged
            // for them.
            string result = string.Empty;

            if (eventType == EventType.ActionStart)
            {
                result = string.Format("Creating backup of instrument {0}. ", this.Action.MainInstrumentId);

                var tables = new List<string>();

                if (this.Action.BackupDaybatch)
                {
                    tables.Add("Daybatch");
                }

                if (this.Action.BackupCaseInfo)
                {
                    tables.Add("DaybatchCaseInfo");
                }

                if (this.Action.BackupDialHistory)
                {
                    tables.Add("DialHistory");
                }

                if (this.Action.BackupEvents)
                {
                    tables.Add("Events");
                }

                if (tables.Count > 0)
                {
                    result += "Included tables: " + string.Join(", ", tables) + ".";
                }
                else
                {
                    result += "No tables included.";
                }
            }

            if (eventType == EventType.ActionEnd)
            {
                // Only the file name ({1}) appears in the text; the instrument id argument is
                // passed but never printed.
                result = string.Format("Backup complete. Filename: {1}", this.Action.MainInstrumentId, this._fileName);
            }
            
            return result;
        }

        /// <summary>
        /// Gets the name of the action. Used in events.
        /// </summary>
        /// <returns>Name of action.</returns>
        public override string GetEventsActionName()
        {
            return "Backup instrument data";
        }
	}

    /// <summary>
    /// This is the implementation of IDoAction for this action.
    /// Clears all or selected data for the instrument.
    /// </summary>
    internal class DoClearInstrumentDataAction : DoVoidResponseAction<ClearInstrumentDataAction>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="action">The action to be executed.</param>
        internal DoClearInstrumentDataAction(ClearInstrumentDataAction action) : base(action)
        {
        }

        internal DoClearInstrumentDataAction()
        {
        }

        /// <summary>
        /// This executes the action of clearing instrument data.
        /// </summary>
        /// <param name="response">
        ///     The response from the 'other' service which is part of a client/server environment.
        ///     This response may be added to by this call. If no response is needed, specify 
        ///     null as parameter. This means that when the response from the 'other' service is
        ///     passed on, the response will be automatically obtained.
        /// </param>
        public override void ExecuteAction(VoidResponse response)
        {
            // Any combination of the four tables may be cleared; the result only reports success
            // or failure, with no error text.
            bool result = this.DaybatchFile.ClearInstrumentData(this.Action.ClearDaybatch,
                this.Action.ClearCaseInfo, this.Action.ClearDialHistory, this.Action.ClearEvents);

            if (response != null)
                response.Result = new ActionResult()
                {
                    Result = result ? ResultCode.Success : ResultCode.SystemError,
                    ErrorMessage = string.Empty
                };
        }

        /// <summary>
        /// Create message for events file. 
        /// </summary>
        /// <param name="eventType">Type of event to add message for.</param>
        /// <returns>String containing description of event.</returns>
        public override string GetEventsMessage(EventType eventType)
        {
            string result = string.Empty;

            if (eventType == EventType.ActionStart)
            {
                // The table list is logged at the end rather than at the start, unlike the backup
                // action.
                result = string.Format("Clearing CATI database tables for instrument {0}. ", this.Action.MainInstrumentId);
            }

            if (eventType == EventType.ActionEnd)
            {
                result = string.Format("Cleared data for instrument {0}.", this.Action.MainInstrumentId);

                var tables = new List<string>();

                if (this.Action.ClearDaybatch)
                {
                    tables.Add("Daybatch");
                }

                if (this.Action.ClearCaseInfo)
                {
                    tables.Add("DaybatchCaseInfo");
                }

                if (this.Action.ClearDialHistory)
                {
                    tables.Add("DialHistory");
                }

                if (this.Action.ClearEvents)
                {
                    tables.Add("Events");
                }

                if (tables.Count > 0)
                {
                    result += "Tables cleared: " + string.Join(", ", tables) + ".";
                }
                else
                {
                    result += "No tables cleared.";
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the action. Used in events.
        /// </summary>
        /// <returns>Name of action.</returns>
        public override string GetEventsActionName()
        {
            return "Clear instrument data";
        }
    }
}
