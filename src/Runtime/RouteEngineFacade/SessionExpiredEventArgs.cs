using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.RulesEngine;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Shared.Util;

using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Administer.ServerPark.IServiceContract;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// This argument contains information about a session that expired and would like to save the data in the shared database.
	/// The SaveFailed property must be set if the save was not successfull, so that the session can be restored.
	/// </summary>
	public class SessionExpiredEventArgs : EventArgs
	{
		string _serverpark;
		string _instrumentId;
		object _userState;
		byte[] _compressedData;
		string _activeMode;
		List<IFieldData> _keyValues;
		string _primaryKeyValue;

		bool _isEvicted;
		private string _sessionID;

		/// <summary>
		/// Copies the record's server park, instrument and user state at construction, so the args
		/// stay readable after the record itself is released.
		/// </summary>
		internal SessionExpiredEventArgs(InstrumentIdRecord record, bool isEvicted, string sessionID)
		{
			_userState = record.UserState;
			_serverpark = record.ServerPark;
			_instrumentId = record.InstrumentId;

			_isEvicted = isEvicted;
			_sessionID = sessionID;

			InitSaveData(record.DataRecord);
		}

		/// <summary>
		/// Compressed data, active mode and key values are captured only when the data entry
		/// settings ask for a save on timeout with a non-negative timeout; otherwise those three
		/// properties stay null.
		/// </summary>
		private void InitSaveData(IRouteDataRecord datarecord)
		{
			if (datarecord != null)
			{
				IDataEntrySettings settings = datarecord.CheckSettings.CurrentDataEntrySettings;
				if ((settings.SaveOnTimeout) && settings.SessionTimeout >= 0)
				{
					using (MemoryStream stream = new MemoryStream())
					{
						datarecord.WriteCompressedData(stream);
						_compressedData = stream.ToArray();
					}
					_activeMode = datarecord.ActiveMode;
					// Flattens the fields of every key, primary and secondary, into one list in
					// key order.
					_keyValues = new List<IFieldData>();
					foreach (IKey key in datarecord.Keys)
						foreach (IDataField field in key.Fields)
							_keyValues.Add(field);
				}
				// The primary key value is read whether or not save on timeout is set, so it can
				// be non-null while CompressedData is null. With no key named PRIMARY it stays
				// null.
				int pk = datarecord.Keys.IndexOf("PRIMARY");
				if (pk >= 0)
				{
					_primaryKeyValue = datarecord.Keys[pk].KeyValue;
				}
			}
		}
		

		/// <summary>
		/// The server park the instrument resides in
		/// </summary>
		public string ServerPark
		{
			get { return _serverpark; }
		}

		/// <summary>
		/// The name of the instrument
		/// </summary>
		public string InstrumentID
		{
			get { return _instrumentId; }
		}

		/// <summary>
		/// The userState object of the session, whatever was passed in when the record was opened
		/// </summary>
		public object UserState
		{
			get { return _userState; }
		}

		/// <summary>
		/// Copy of the CompressedData of the record DataRecord.WriteCompressedData() extracted to a byte array
		/// </summary>
		public byte[] CompressedData
		{
			get { return _compressedData; }
		}

		/// <summary>
		/// A list of keypairs of the record to use when saving the compressedData
		/// </summary>
		public List<IFieldData> KeyValues
		{
			get { return _keyValues; }
		}

		/// <summary>
		/// The active datamodelmode of the record, use the value when saving the compressedData
		/// </summary>
		public string ActiveMode
		{
			get { return _activeMode; }
		}

		/// <summary>
		/// Set this property to true if the save has been failed, so that the session can be restored
		/// </summary>
		public bool SaveFailed { get; set; }

		/// <summary>
		/// The primary key value of the record
		/// </summary>
		public string PrimaryKeyValue
		{
			get { return _primaryKeyValue; }
		}

        /// <summary>
        /// The sessionID of the expired record
        /// </summary>
        public string SessionId
        {
            get { return _sessionID; }
        }

        /// <summary>
        /// Indicates if a session is evicted from the sharedSessionStateProvider by the SessionCheckHandler (daemon)
        /// </summary>
        public bool IsEvicted
        {
            get { return _isEvicted; }
        }
    }
}
