/*
 * Performs one session-state save or removal on a BackgroundWorker thread. With a data record it
 * builds a SessionInfo2 from the record's session data, instrument name, optional primary key and
 * data entry state, and sends it through SessionLogic.UpdateInfo; without a record it removes the
 * session from the service. The constructor only stores values and wires DoWork; RunAsync starts
 * the work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Runtime.DataContract;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Administer.ServerPark.IServiceContract;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Meta.Caching;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// Session worker for asynchronous sessionsstate saves
	/// </summary>
	internal class SessionWorker
	{
		private BackgroundWorker _worker;
		string _sessionID;
		IDataRecord _dataRecord;
		string _serverPark;
		bool _disallowLocalServices;
		DataEntryState _dataEntryState;
		string _primaryKeyValue;
		string _instrumentId;
		string _userName;
		string _password;

		internal SessionWorker(string sessionID, string serverPark, bool disallowLocalServices, string instrumentId, string userName, string password, IDataRecord dataRecord = null, DataEntryState dataEntryState = null, string primaryKeyValue = null)
		{
			_sessionID = sessionID;
			_primaryKeyValue = primaryKeyValue;
			_serverPark = serverPark;
			_disallowLocalServices = disallowLocalServices;
			_userName = userName;
			_password = password;
			_dataEntryState = dataEntryState;
			_dataRecord = dataRecord;
			_instrumentId = instrumentId;

			_worker = new BackgroundWorker();
			_worker.WorkerReportsProgress = false;
			_worker.WorkerSupportsCancellation = false;
			_worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
		}

		private void _worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// A new SessionLogic is built on the worker thread from the stored settings, so every
			// run makes its own proxies.
			SessionLogic logic = new SessionLogic(_serverPark, _disallowLocalServices, _userName, _password);
			if (_dataRecord != null)
			{
				// _sessionID must be a valid Guid string; otherwise new Guid throws a
				// FormatException inside the background work.
				SessionInfo2 sessionInfo = new SessionInfo2() { Id = new Guid(_sessionID) };
				DataValidatorFacade.StoreSessionData(sessionInfo, _dataRecord);
				// The primary key is overwritten only when a non-empty value was supplied;
				// otherwise whatever StoreSessionData left in sessionInfo stays.
				if (!string.IsNullOrEmpty(_primaryKeyValue))
					sessionInfo.PrimaryKeyValue = _primaryKeyValue;

                sessionInfo.InstrumentName = _dataRecord.DataModel.InstrumentId;

				if (_dataEntryState != null)
					sessionInfo.DataEntryState = _dataEntryState.WriteToString();

				// UpdateInfo marks the session Active when the server version is known, because a
				// SessionInfo2 is passed.
				logic.UpdateInfo(sessionInfo);
			}
			else
				logic.Remove(new Guid(_sessionID), _instrumentId);
		}

		public void RunAsync()
		{
			// BackgroundWorker throws InvalidOperationException if RunWorkerAsync is called while
			// a previous run is still busy.
			_worker.RunWorkerAsync();
		}
	}
}
