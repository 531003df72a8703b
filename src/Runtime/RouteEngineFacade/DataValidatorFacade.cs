/*
 * Drives one interview record for a data model through routing, validation and session storage
 * behind the IRouteEngine interface. TrySetInstrumentId loads the data model and, through
 * TryInitRecord, fetches a cached record or creates one, then reads any stored session content
 * into it. After that, each routing call starts with InitRoutingAction and ends in
 * CreateRouteResult, which persists the record, gzipped as XML, through SessionLogic or a
 * background SessionWorker. GetPrimaryKeyValue can swap the current record and session for a
 * stored session that has the same primary key value. Server park, credentials,
 * DisallowLocalServices and DataEntrySettingsName must be set before TrySetInstrumentId, because
 * record creation and every SessionLogic call read them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.RulesEngine;
using AnswerStatus = PritaNor.Blaise.Data.DataValues.AnswerStatus;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using DataFactory = PritaNor.Blaise.Runtime.Routing.DataFactory;
using DataEntrySettings = PritaNor.Blaise.Instrument.Settings.DataEntrySettings;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
	/// <summary>
	/// Each instance holds at most one current record, in _record, with the UpdateRecord and
	/// ValidatedRecord wrappers built over it. Most public members throw or return empty values
	/// until TrySetInstrumentId has produced a record.
	/// </summary>
	public class DataValidatorFacade : IRouteEngine
	{
		private IPreparedDatamodel _dataModel;
		/// <summary>
		/// The current record. GetPrimaryKeyValue can replace it, and the wrapper fields are then
		/// rebuilt to match.
		/// </summary>
		private IRouteDataRecord _record;
		private int _oldLanguageIndex;
		/// <summary>
		/// Edit wrapper over _record, rebuilt whenever _record is set or replaced.
		/// </summary>
		private UpdateRecord _updateRecord;
		// cache the previous validated record to prevent checks being re-executed on every call to getValidatedRecord
		private ValidatedRecord _validatedRecord;
		/// <summary>
		/// Session identifier as a Guid string. It is parsed with new Guid wherever it goes to
		/// SessionLogic, so a value that is not a Guid throws there.
		/// </summary>
		private string _sessionID;
		private SessionMode _sesssionMode;
		/// <summary>
		/// Holds a parallel name assigned before a record exists; TryInitRecord applies it once the
		/// record is ready.
		/// </summary>
		private string _parallelName;
		private string _dataEntrySettingsName;
		/// <summary>
		/// When set, saves go synchronously through SessionLogic.UpdateInfo; when null,
		/// StoreSessionData falls back to a background SessionWorker.
		/// </summary>
		private ISessionInfo _sessionInfo;
		/// <summary>
		/// The lookup record and field are set by GetLookupRecord and used by SelectLookupRecord.
		/// InitRoutingAction clears _lookupRecord.
		/// </summary>
		private UpdateRecord _lookupRecord;
		private IRouteDataField _lookupField;
		private string _serverPark;
		private string _instrumentId;
		/// <summary>
		/// Set from DataRecordCache when a cached record is fetched. A finished session blocks
		/// background saves and, unless allowed, initialisation.
		/// </summary>
		private bool _isSessionFinished;

		public DataValidatorFacade()
		{
		}

		/// <summary>
		/// Whether local services are disallowed; passed on to the session and data services.
		/// </summary>
		public bool DisallowLocalServices { get; set; }

		/// <summary>
		/// The user name of the session
		/// </summary>
		public string UserName { get; set; }

		/// <summary>
		/// The password of the session
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Returns 1 when no instrument configuration exists, 301 when the session is expired or
		/// finished, and 0 otherwise. A data model that cannot be loaded throws instead. With
		/// getDatamodel false, only the instrument id is stored and 0 is returned, so _dataModel
		/// and the record stay as they were.
		/// </summary>
		public int TrySetInstrumentId(string value, out string errorMessage,
                                      bool getDatamodel = true, bool requireRecord = true, bool allowFinishedSession = false)
		{
			errorMessage = null;
			var instrumentConfiguration = new ConfigurationLogic().GetInstrumentConfiguration(value);
			if (instrumentConfiguration == null)
			{
				errorMessage = "No instrument configuration found for " + value;
				return 1;
			}
			var datamodelFileName = instrumentConfiguration.MetaFileName;
			// ReSharper disable once RedundantBoolCompare
			if (getDatamodel == true)
			{
				_dataModel = Meta.Caching.CacheContext.CacheInstance.GetMetaEntity(datamodelFileName, true) as IPreparedDatamodel;
				if (_dataModel == null)
				{
					throw new ArgumentException("Could not load datamodel for instrument " + value);
				}
			}
			_instrumentId = value;
			if (getDatamodel == true)
			{
				return TryInitRecord(value, datamodelFileName, out errorMessage, requireRecord, allowFinishedSession);
			}
			return 0;
		}

		public void SetServerPark(string value)
		{
			_serverPark = value;
		}

		public SessionMode SessionMode
		{
			get
			{
				return SessionMode.Session;
			}
			set
			{
				_sesssionMode = value;
			}
		}

		public void SetDataModelName(string fileName)
		{
			throw new NotImplementedException("SetDataModelName");
		}

		/// <summary>
		/// A new SessionLogic is built on every call, so changes to the server park, credentials or
		/// DisallowLocalServices apply to the next call.
		/// </summary>
		private SessionLogic GetSessionLogic()
		{
			return new SessionLogic(_serverPark, DisallowLocalServices, UserName, Password);
		}

		/// <summary>
		/// Produces the record in three steps: pick or create a session id, reuse a cached record
		/// or create one, then load stored session content and settings into it. Returns 0 on
		/// success, including when no record is required and none is cached, and 301 with a
		/// session-expired text on failure.
		/// </summary>
		private int TryInitRecord(string instrumentId, string datamodelFileName, out string errorMessage,
			bool requireRecord = true, bool allowFinishedSession = false)
		{
			bool initialized = false;
			object currentUserState = null;
			errorMessage = null;
			// The non-short-circuit & evaluates both sides; the result is the same as with &&.
			if (string.IsNullOrEmpty(SessionID) & requireRecord)
			{
				// Without a PRIMARY key the id is a local Guid that is never registered. With one,
				// AddSession registers a session and returns its id.
				if (SessionMode == SessionMode.Session && DataModel.Keys.IndexOf("PRIMARY") < 0)
				{
					_sessionID = Guid.NewGuid().ToString();
				}
				else
				{
					var sessionLogic = GetSessionLogic();
					_sessionID = sessionLogic.AddSession(instrumentId, null).ToString();
				}
			}
			else if (SessionMode == SessionMode.Session)
			{
				_record = DataRecordCache.Instance.GetRecord(SessionID, out _isSessionFinished);
				// The cached record is discarded when it was built over a different data model
				// object, for example after the model was reloaded. Initialized marks that a fresh
				// record must be read from session storage.
				initialized = _record == null || _record.DataModel != DataModel;
				if (initialized && _record != null)
				{
					// The user state of the stale entry is kept and passed to SetRecord below, so
					// it survives the record being replaced.
					currentUserState = DataRecordCache.Instance.GetUserState(SessionID);
					DataRecordCache.Instance.RemoveRecord(SessionID, false);
					_record = null;
					initialized = true;
				}
				if ((_isSessionFinished && !allowFinishedSession) & requireRecord)
				{
					errorMessage = GetSystemError("errSessionExpired");
					return 301;
				}
			}
			// Computed before the record is created, so only a record this call creates is put in
			// DataRecordCache.
			bool storeRecordInCache = _record == null & requireRecord;
			bool recordExistsFromBefore = true;
			if (_record == null && requireRecord)
			{
				if (SessionMode == SessionMode.ShortData)
				{
					_record = ShortDataCache.Instance.GetRecord(_sessionID);
				}
				if (_record == null)
				{
					_record = CreateRecord();
				}
				else
				{
					// A record from the short-data cache already holds its data, so session
					// content is not read again; a local SessionInfo is built so later saves have
					// a target.
					recordExistsFromBefore = false;
					_sessionInfo = new SessionInfo
					{
						Id = new Guid(_sessionID),
						InstrumentName = _instrumentId,
					};
				}
			}
			// Reached only when no record is required and none was cached. The wrappers are then
			// left unchanged.
			if (_record == null)
			{
				return 0;
			}
			var routeSettings = _record.RouteSettings;
			if (SessionMode == SessionMode.Session)
			{
				if (initialized && requireRecord)
				{
					// always check in application because session timeout might be expired
					if (!TryReadSessionData(out errorMessage))
					{
						return 301;
					}
				}
				if (storeRecordInCache)
				{
					DataRecordCache.Instance.SetRecord(_sessionID, _record, instrumentId, _serverPark, currentUserState);
				}
			}
			else if (recordExistsFromBefore)
			{
				// Unlike the Session branch, this path throws a SessionException when the session
				// has expired.
				ReadSessionData();
			}
			// The requested mode is applied only when both modes are set and differ ignoring case;
			// a null on either side keeps the record's mode.
			if (ActiveMode != null && _record.ActiveMode != null && !StringComparer.OrdinalIgnoreCase.Equals(ActiveMode, _record.ActiveMode))
			{
				_record.ActiveMode = ActiveMode;
			}
			// Settings are changed only when the record has no settings name or a different one.
			// If settings are already loaded, only the name is replaced; otherwise they are read
			// from the model file, where an unknown non-empty name throws.
			if (string.IsNullOrEmpty(routeSettings.DataEntrySettingsName) ||
				!StringComparer.OrdinalIgnoreCase.Equals(DataEntrySettingsName, routeSettings.DataEntrySettingsName))
			{
				if (routeSettings.CurrentDataEntrySettings != null)
				{
					routeSettings.DataEntrySettingsName = DataEntrySettingsName;
				}
				else
				{
					var settings = InitDataEntrySettings(datamodelFileName);
					if (settings != null)
					{
						routeSettings.DataEntrySettingsName = settings.Name;
					}
				}
			}
			// New wrappers also reset the cached validation result, so the next GetValidatedRecord
			// works on this record.
			_updateRecord = new UpdateRecord(_record);
			_validatedRecord = new ValidatedRecord(_record);
			if (!string.IsNullOrEmpty(_parallelName))
				ParallelName = _parallelName;
			return 0;
		}

		/// <summary>
		/// Also sets the static DataRecordCache.RunsInClient, which every instance shares, to this
		/// instance's DisallowLocalServices.
		/// </summary>
		private IRouteDataRecord CreateRecord()
		{
			var record = DataFactory.CreateRecord(_dataModel);
			record.DataServiceprovider = new DataServiceProvider(_serverPark, DisallowLocalServices, UserName, Password);
			DataRecordCache.RunsInClient = DisallowLocalServices;
			return record;
		}

		/// <summary>
		/// Both the data and the rules checksum must match. _dataModel must already be loaded, or
		/// the comparison throws.
		/// </summary>
		private bool IsCompatibleDatamodel(IPreparedDatamodel datamodel)
		{
			return datamodel != null && _dataModel.DataChecksum.Equals(datamodel.DataChecksum) &&
				   _dataModel.RulesChecksum.Equals(datamodel.RulesChecksum);
		}

		#region public IRouteEngine Members

		internal IRouteDataRecord DataRecord
		{
			get { return _record; }
		}

		internal IPreparedDatamodel DataModel
		{
			get { return _dataModel; }
		}

		public void ExecuteRulesIfNeeded()
		{
			if (DataRecord != null && DataRecord.IsExecuteRulesNeeded)
			{
				DataRecord.ExecuteRules();
			}
		}

		public IUpdateRecordEx UpdateRecord
		{
			get { return _updateRecord; }
		}

		/// <summary>
		/// Without a record, the getter returns an empty string and the setter keeps the value in
		/// _parallelName for TryInitRecord.
		/// </summary>
		public string ParallelName
		{
			get
			{
				if (DataRecord != null)
					return DataRecord.CheckSettings.ActiveParallelName;
				return string.Empty;
			}
			set
			{
				if (DataRecord != null)
					DataRecord.CheckSettings.ActiveParallelName = value;
				else
					_parallelName = value;
			}
		}

		private ILanguageCollection Languages
		{
			get
			{
				if (DataModel != null)
				{
					return DataModel.Languages;
				}
				return null;
			}
		}

		private int LanguageCount
		{
			get
			{
				if (Languages != null)
				{
					return Languages.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// The getter returns an empty string when the model has no languages or no record exists.
		/// The setter does nothing in those cases and throws for a name that GetLanguageIndex
		/// cannot resolve.
		/// </summary>
		public string LanguageName
		{
			get
			{
				if (LanguageCount == 0 || (DataRecord == null))
				{
					return string.Empty;
				}
				return Languages[CheckSettings.ActiveLanguageIndex].Name;
			}
			set
			{
				if (LanguageCount > 0 && DataRecord != null)
				{
					int languageIndex = GetLanguageIndex(value);
					if (languageIndex >= 0)
					{
						CheckSettings.ActiveLanguageIndex = languageIndex;
					}
					else
						throw new ArgumentOutOfRangeException("LanguageName", value, "Invalid language name");
				}
			}
		}

		/// <summary>
		/// Returns -1 when the model has no languages; otherwise the index comes from the language
		/// collection's IndexOf.
		/// </summary>
		private int GetLanguageIndex(string name)
		{
			if (Languages != null)
			{
				return Languages.IndexOf(name);
			}
			return -1;
		}

		/// <summary>
		/// The three filters are null until TryInitRecord has built a ValidatedRecord.
		/// </summary>
		public ICollection<string> FieldFilter
		{
			get
			{
				if (_validatedRecord != null)
				{
					return _validatedRecord.FieldFilter;
				}
				return null;
			}
		}

		public IRouteItemFilterCollection BlockFieldFilter
		{
			get
			{
				if (_validatedRecord != null)
				{
					return _validatedRecord.BlockFieldFilter;
				}
				return null;
			}
		}

		public IRouteItemFilterCollection GroupFilter
		{
			get
			{
				if (_validatedRecord != null)
				{
					return _validatedRecord.GroupFilter;
				}
				return null;
			}
		}

		public string DataEntrySettingsName
		{
			get { return _dataEntrySettingsName; }
			set { _dataEntrySettingsName = value; }
		}

		public string ActiveMode { get; set; }

		private ICheckSettings CheckSettings
		{
			get
			{
				if (DataRecord != null)
				{
					return DataRecord.CheckSettings;
				}
				return null;
			}
		}

		/// <summary>
		/// Every routing call starts here. It throws without a record, remembers the language index
		/// so CreateRouteResult can report a language change made by the rules, and clears the
		/// lookup record, so a SelectLookupRecord after any other action does nothing.
		/// </summary>
		private void InitRoutingAction()
		{
			if (DataRecord == null)
			{
				throw new InvalidOperationException("No Datamodel specified");
			}
			_oldLanguageIndex = CheckSettings.ActiveLanguageIndex;
			_lookupRecord = null;
		}

		/// <summary>
		/// A DataEntryState snapshot is built only for a non-null field; without a field,
		/// StoreSessionData saves the record but keeps the earlier state. Example: the language
		/// index was 0 at InitRoutingAction and the rules switched it to 1, so the result carries
		/// the name of language 1. When the index is unchanged, no language name is set.
		/// </summary>
		private IRouteResult CreateRouteResult(IRouteDataField field, bool storeData = true)
		{
			DataEntryState state = null;
			if (field != null)
				state = new DataEntryState
				{
					DataEntrySettingsName = DataEntrySettingsName,
					LanguageName = LanguageName,
					ParallelName = ParallelName,
					ActiveFieldName = field.Name
				};
			if (storeData)
				StoreSessionData(state);
			var result = new RouteResult(field);
			if (_oldLanguageIndex != CheckSettings.ActiveLanguageIndex)
				result.LanguageName = Languages[CheckSettings.ActiveLanguageIndex].Name;
			return result;
		}

		private string SessionFileName
		{
			get { return Path.Combine(Path.GetTempPath(), SessionID + ".xml"); }
		}

		/// <summary>
		/// Writes the record as hierarchical XML through gzip into info.Content. The nested usings
		/// dispose the writer before the GZipStream, so all compressed bytes are flushed before the
		/// buffer is read.
		/// </summary>
		internal static void StoreSessionData(ISessionInfo info, IDataRecord record)
		{
			var settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (var stream = new MemoryStream())
			{
				using (var zipStream = new GZipStream(stream, CompressionMode.Compress))
				{
					using (var writer = XmlWriter.Create(zipStream, settings))
					{
						record.WriteXml(writer, XmlRecordWriteMode.HierarchicalRecord);
					}
				}
				info.Content = stream.GetBuffer();
			}
		}

		/// <summary>
		/// A null state leaves the DataEntryState already stored in info unchanged.
		/// </summary>
		internal static void StoreDataEntryState(ISessionInfo info, DataEntryState dataEntryState)
		{
			if (dataEntryState != null)
			{
				info.DataEntryState = dataEntryState.WriteToString();
			}
		}

		internal static DataEntryState GetDataEntryState(ISessionInfo info)
		{
			return DataEntryState.ReadFromString(info.DataEntryState);
		}

		/// <summary>
		/// With session info, the record is compressed and saved synchronously, and also put in the
		/// short-data cache in ShortData mode. Without it, a SessionWorker saves in the background,
		/// but only for an unfinished session of a model with a PRIMARY key while the active
		/// parallel is not named PRIMARY; otherwise nothing is saved.
		/// </summary>
		private void StoreSessionData(DataEntryState dataEntryState = null)
		{
			if (_sessionInfo != null)
			{
				if (SessionMode == SessionMode.ShortData)
				{
					ShortDataCache.Instance.SetRecord(SessionID, DataRecord);
				}

				var stopwatch = new Stopwatch();
                stopwatch.Reset();
				stopwatch.Start();

				StoreSessionData(_sessionInfo, DataRecord);
				stopwatch.Stop();
				if (dataEntryState!=null)
				{
					StoreDataEntryState(_sessionInfo, dataEntryState);
				}
				GetSessionLogic().UpdateInfo(_sessionInfo);
			}
			else
			{
				if (!_isSessionFinished && DataModel.Keys.IndexOf("PRIMARY") >= 0 && DataRecord != null &&
					!"PRIMARY".Equals(ParallelName))
				{
					SessionWorker item = new SessionWorker(
						SessionID, _serverPark, DisallowLocalServices, _instrumentId, UserName, Password, DataRecord, dataEntryState);
					item.RunAsync();
				}
			}
		}

		/// <summary>
		/// Returns the settings stored under DataEntrySettingsName. It throws when a non-empty name
		/// is not found and returns null when the name is empty and nothing matched.
		/// </summary>
		private DataEntrySettings InitDataEntrySettings(string datamodelFileName)
		{
			var des = new ManagerFactory(datamodelFileName, true).DataEntrySettingsInfoManager.ReadByName(DataEntrySettingsName);
			if (des != null)
			{
				var settings = new DataEntrySettings();
				settings.ReadFromString(des.Content);
				return settings;
			}
			if (!string.IsNullOrEmpty(DataEntrySettingsName))
			{
				throw new ArgumentOutOfRangeException("DataEntrySettingsName", DataEntrySettingsName, "Invalid DataEntrySettingsName");
			}
			return null;
		}

		public void EndSession()
		{
			EndSession(false);
		}

		/// <summary>
		/// In Session mode the record leaves DataRecordCache, and keepInCache is passed on. For
		/// models with a PRIMARY key the stored session is also removed. DataModel must be loaded
		/// whenever SessionID is set.
		/// </summary>
		public void EndSession(bool keepInCache)
		{
			if (!string.IsNullOrEmpty(SessionID))
			{
				if (SessionMode == SessionMode.Session)
				{
					DataRecordCache.Instance.RemoveRecord(SessionID, keepInCache);
				}
				if (DataModel.Keys.IndexOf("PRIMARY") >= 0)
				{
					var sessionLogic = GetSessionLogic();
					var sessionId = new Guid(SessionID);
					sessionLogic.Remove(sessionId, _instrumentId);
				}
			}
		}

		/// <summary>
		/// Reverses the static StoreSessionData: it unzips info.Content and reads the XML into the
		/// record. XmlResolver is null, so no external entities or DTDs are resolved while reading.
		/// </summary>
		private static void ReadSessionInfo(IRouteDataRecord record, ISessionInfo info)
		{
			using (var stream = new MemoryStream(info.Content))
			{
				using (GZipStream zipStream = new GZipStream(stream, CompressionMode.Decompress))
				{
					using (var reader = new XmlTextReader(zipStream))
					{
						reader.XmlResolver = null;
						((IXmlSerializable)record).ReadXml(reader);
					}
				}
			}
		}

		/// <summary>
		/// A session counts as expired when no info is found, its status is Closed or Completed, or
		/// its last change is older than the timeout in minutes. A timeout of 0 in the route
		/// settings falls back to DataRecordCache.SessionTimeOut, and a value that is still not
		/// positive skips the time check. Example: timeout 30 and last change at 10:00 means
		/// expired from 10:30 on.
		/// </summary>
		private bool TryReadSessionData(out string errorMessage)
		{
			errorMessage = null;
			if (DataRecord != null && !string.IsNullOrEmpty(SessionID))
			{
				var stopwatch = new Stopwatch();
				stopwatch.Reset();
				stopwatch.Start();
				var sessionLogic = GetSessionLogic();
				var sessionId = new Guid(SessionID);
				_sessionInfo = sessionLogic.GetInfoById(sessionId, _instrumentId);
				// ReSharper disable once HeuristicUnreachableCode
				// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				bool sessionExpired = _sessionInfo == null;
				if (!sessionExpired)
				{
					IHasStatus hasStatus = _sessionInfo as IHasStatus;
					if (hasStatus != null)
					{
						var status = hasStatus.Status;
						if (status == SessionStatus.Closed || status == SessionStatus.Completed)
						{
							sessionExpired = true;
						}
					}
					if (!sessionExpired)
					{
						var sessionTimeOut = DataRecord.RouteSettings.SessionTimeout;
						if (sessionTimeOut == 0)
						{
							sessionTimeOut = DataRecordCache.SessionTimeOut;
						}
						if (sessionTimeOut > 0)
						{
							sessionExpired = _sessionInfo.LastModification.AddMinutes(sessionTimeOut) <
											 DateTime.Now;
						}
					}
				}
				// ReSharper disable once SimplifyConditionalTernaryExpression
				// ReSharper disable once HeuristicUnreachableCode
				// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				if (sessionExpired)
				{
					errorMessage = GetSystemError("errSessionExpired");
					return false;
				}
				stopwatch.Stop();
				if (_sessionInfo != null && _sessionInfo.Content != null)
				{
					stopwatch.Reset();
					stopwatch.Start();
					// Stored content is read only when the session is valid. A session with no
					// content leaves the record as created.
					ReadSessionInfo(_sessionInfo);
					stopwatch.Stop();
				}
			}
			return true;
		}

		/// <summary>
		/// Same expiry rules as TryReadSessionData, but expiry throws a SessionException instead of
		/// returning false.
		/// </summary>
		private void ReadSessionData()
		{
			if (DataRecord != null && !string.IsNullOrEmpty(SessionID))
			{
				var stopwatch = new Stopwatch();
				stopwatch.Reset();
				stopwatch.Start();
				var sessionLogic = GetSessionLogic();
				var sessionId = new Guid(SessionID);
				_sessionInfo = sessionLogic.GetInfoById(sessionId, _instrumentId);
				// ReSharper disable once HeuristicUnreachableCode
				// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				bool sessionExpired = _sessionInfo == null;
				if (!sessionExpired)
				{
					IHasStatus hasStatus = _sessionInfo as IHasStatus;
					if (hasStatus != null)
					{
						var status = hasStatus.Status;
						if (status == SessionStatus.Closed || status == SessionStatus.Completed)
						{
							sessionExpired = true;
						}
					}
					if (!sessionExpired)
					{
						var sessionTimeOut = DataRecord.RouteSettings.SessionTimeout;
						if (sessionTimeOut == 0)
						{
							sessionTimeOut = DataRecordCache.SessionTimeOut;
						}
						if (sessionTimeOut > 0)
						{
							sessionExpired = _sessionInfo.LastModification.AddMinutes(sessionTimeOut) <
											 DateTime.Now;
						}
					}
				}
				// ReSharper disable once SimplifyConditionalTernaryExpression
				// ReSharper disable once HeuristicUnreachableCode
				// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				if (sessionExpired)
				{
					ThrowResourceSystemError("errSessionExpired");
				}
				stopwatch.Stop();
				if (_sessionInfo != null && _sessionInfo.Content != null)
				{
					stopwatch.Reset();
					stopwatch.Start();
					ReadSessionInfo(_sessionInfo);
					stopwatch.Stop();
				}
			}
		}

		private void ReadSessionInfo(ISessionInfo info)
		{
			ReadSessionInfo(DataRecord, info);
		}

		/// <summary>
		/// Throws for names that do not resolve to a route data field, so callers never receive
		/// null.
		/// </summary>
		private IRouteDataField GetField(string name)
		{
			var field = DataRecord.GetField(name) as IRouteDataField;
			if (field == null)
			{
				throw new ArgumentOutOfRangeException("invalid fieldname");
			}
			return field;
		}

		private IRouteBlockField GetBlockField(string name)
		{
			var blockField = DataRecord.GetField(name) as IRouteBlockField;
			if (blockField == null)
			{
				throw new ArgumentOutOfRangeException("invalid blockfieldname");
			}
			return blockField;
		}

		private IRouteGroup GetGroup(string name)
		{
			var group = DataRecord.GetRouteGroup(name);
			if (group == null)
			{
				throw new ArgumentOutOfRangeException("invalid group name");
			}
			return group;
		}

		/// <summary>
		/// Unknown check names give null, because GetCheck's ArgumentException is swallowed. Other
		/// exceptions pass through.
		/// </summary>
		private IRouteBaseCheck GetCheck(string name)
		{
			try
			{
				return DataRecord.GetCheck(name) as IRouteBaseCheck;
			}
			catch (ArgumentException)
			{
			}
			return null;
		}
		/// <summary>
		/// Gets the first field on the route
		/// </summary>
		/// <returns>the first field on the route</returns>
		public IRouteResult FirstFieldOnRoute()
		{
			InitRoutingAction();
			return CreateRouteResult(DataRecord.FirstField());
		}

		/// <summary>
		/// Gets the last field of the route
		/// </summary>
		/// <returns>the last field on the route</returns>
		public IRouteResult LastFieldOnRoute()
		{
			InitRoutingAction();
			return CreateRouteResult(DataRecord.LastField());
		}

		/// <summary>
		/// Gets the next field on the route
		/// </summary>
		/// <param name="currentField">Starting fieldname</param>
		/// <returns>Next field on route</returns>
		public IRouteResult NextFieldOnRoute(string currentField)
		{
			InitRoutingAction();
			var nextField = DataRecord.NextField(GetField(currentField));
			return CreateRouteResult(nextField);
		}

		/// <summary>
		/// Gets the previous field on the route
		/// </summary>
		/// <param name="currentField">Starting fieldname</param>
		/// <returns>Previous field on route</returns>
		public IRouteResult PreviousFieldOnRoute(string currentField)
		{
			InitRoutingAction();
			var nextField = DataRecord.PreviousField(GetField(currentField));
			return CreateRouteResult(nextField);
		}

		/// <summary>
		/// Goto a field and process the routing rules to determine the next field on the route
		/// </summary>
		/// <param name="targetField">the target fieldname</param>
		/// <param name="currentField">the current fieldname</param>
		/// <returns>The next field on the route</returns>
		public IRouteResult GotoField(string targetField, string currentField)
		{
			InitRoutingAction();
			var nextField = GetField(targetField);
			// Rules still pending mean the record changed, so it must be saved even if the field
			// stays the same.
			var storeData = DataRecord.IsExecuteRulesNeeded;
			// A target that is not allowed on the route gives the field after the current one, or
			// the last field. Example: current A, target B not allowed, next after A is C: the
			// result is C and data is stored because C differs from A.
			if (!DataRecord.IsAllowed(nextField))
			{
				var currentRouteField = GetField(currentField);
				nextField = DataRecord.NextField(currentRouteField) ?? DataRecord.LastField();
			}
			storeData = storeData || nextField == null || !StringComparer.OrdinalIgnoreCase.Equals(currentField, nextField.FullName);
			return CreateRouteResult(nextField, storeData);
		}

		/// <summary>
		/// Goto the first on-route field of a group
		/// </summary>
		/// <param name="groupName">The name of the group to route into</param>
		/// <param name="currentField">Current fieldname</param>
		/// <returns>The first on-route field below the specified group</returns>
		public IRouteResult GotoFirstGroupChild(string groupName, string currentField)
		{
			InitRoutingAction();
			IRouteGroup group = GetGroup(groupName);
			return GotoFirstChild(group, currentField);
		}

		/// <summary>
		/// Goto the first on-route field of a blockfield
		/// </summary>
		/// <param name="blockFieldName">The name of the blockfield to route into</param>
		/// <param name="currentField">Current fieldname</param>
		/// <returns>The first on-route field below the specified blockfield</returns>
		public IRouteResult GotoFirstBlockFieldChild(string blockFieldName, string currentField)
		{
			InitRoutingAction();
			IRouteBlockField blockField = GetBlockField(blockFieldName);
			return GotoFirstChild(blockField, currentField);
		}

		/// <summary>
		/// Picks the first child field for the route settings. If there is none or it is not
		/// allowed, it stays on the current field when that is allowed, else moves to the next or
		/// last field. Data is stored only when rules were pending, there is no field, or the field
		/// changed.
		/// </summary>
		internal IRouteResult GotoFirstChild(IDataFieldParent parent, string currentField)
		{
			IRouteDataField nextField = null;
			if (parent != null)
			{
				nextField = parent.GetFirstChildField(DataRecord.RouteSettings);
			}
			var storeData = DataRecord.IsExecuteRulesNeeded;
			if (nextField == null || !DataRecord.IsAllowed(nextField))
			{
				var gotoField = GetField(currentField);
				if (DataRecord.IsAllowed(gotoField))
				{
					nextField = gotoField;
				}
				else
				{
					nextField = DataRecord.NextField(gotoField) ?? DataRecord.LastField();
				}
			}
			storeData = storeData || nextField == null || !StringComparer.OrdinalIgnoreCase.Equals(currentField, nextField.FullName);
			return CreateRouteResult(nextField, storeData);
		}
		/// <summary>
		/// Suppresses a signal check and determines the field to continue with
		/// </summary>
		/// <param name="signal">the name of the signal check</param>
		/// <param name="currentField">the current fieldname</param>
		/// <returns>The next field on the route</returns>
		public IRouteResult SuppressSignal(string signal, string currentField)
		{
			InitRoutingAction();
			var routeCheck = GetCheck(signal);
			// Only a check currently relevant on the route is suppressed; others keep their state.
			if (routeCheck != null && routeCheck.RouteStatus == CheckStatus.Relevant)
			{
				if (routeCheck.Value != null)
				{
					routeCheck.Value.IsSuppressed = true;
				}
			}
			IRouteDataField nextField;
			// After suppression, a check with a custom edit field sends the route to that field;
			// otherwise the route stays on the current field.
			if (routeCheck != null && !string.IsNullOrEmpty(routeCheck.CustomEditFieldName) && routeCheck.Value.IsSuppressed)
			{
				nextField = GetField(routeCheck.CustomEditFieldName);
			}
			else
			{
				nextField = GetField(currentField) ?? DataRecord.LastField();
			}
			return CreateRouteResult(nextField);
		}

		#region IRouteEngine Members

		/// <summary>
		/// Runs pending rules, brings the cached validation result up to date for the requested
		/// checks and format, and saves only when rules actually ran. Returns null when
		/// TryInitRecord built no wrappers; without a record, InitRoutingAction throws first.
		/// </summary>
		public IValidatedRecord GetValidatedRecord(bool includeChecks, DataFormat dataFormat)
		{
			InitRoutingAction();
			if (_validatedRecord != null)
			{
				bool storeData = _record.IsExecuteRulesNeeded;
				if (_record.IsExecuteRulesNeeded)
				{
					_record.ExecuteRules();
				}
				_validatedRecord.GuaranteeFields(includeChecks, dataFormat);
				
				if (storeData)
					StoreSessionData();

				// Copies the mode the rules may have set back to the facade, so later
				// initialisations request it.
				ActiveMode = _record.ActiveMode;
				if (SessionMode == SessionMode.ShortData)
				{
					ShortDataCache.Instance.RemoveRecord(SessionID);
				}
			}
			return _validatedRecord;
		}

		public string SessionID
		{
			get
			{
				return _sessionID;
			}
			// Only a changed id, compared ignoring case, is stored; in ShortData mode the change
			// immediately reads that session and throws if it has expired.
			set
			{
				if (_sessionID == null || !StringComparer.OrdinalIgnoreCase.Equals(value, _sessionID))
				{
					_sessionID = value;
					if (SessionMode == SessionMode.ShortData)
					{
						ReadSessionData();
					}
				}
			}
		}

		/// <summary>
		/// Returns null without a record or PRIMARY key. Otherwise it looks up a stored session
		/// with the same key value. If one is found, its record replaces the current one and the
		/// current session is retired; if not, the key value is saved on the current session.
		/// ActiveMode is refreshed from the resulting record.
		/// </summary>
		public IKeyValueResult GetPrimaryKeyValue(bool getSession = true)
		{
			InitRoutingAction();
			if (_record != null)
			{
				var keyIndex = _record.Keys.IndexOf("PRIMARY");
				if (keyIndex >= 0)
				{
					var keyValueResult = new KeyValueResult(_record.Keys[keyIndex]);
					var keyValue = keyValueResult.KeyValue;
					if (!keyValueResult.SessionDataObtained & getSession)
					{
						var sessionLogic = GetSessionLogic();
						var sessionInfo = sessionLogic.GetInfoByKeyValue(_instrumentId, keyValue);

						// The found session must have content and differ from the current session
						// id, so a session is never reloaded into itself.
						keyValueResult.SessionDataObtained = sessionInfo != null && sessionInfo.Content != null
															 && !sessionInfo.Id.Equals(new Guid(SessionID));
						if (keyValueResult.SessionDataObtained)
						{
							try
							{
								var newRecord = CreateRecord();
								ReadSessionInfo(newRecord, sessionInfo);
								if (ActiveMode != null && newRecord.ActiveMode != null)
								{
									// An active mode the loaded record rejects is ignored, and the
									// record keeps its own mode.
									try
									{
										newRecord.ActiveMode = ActiveMode;
									}
									catch
									{
									}
								}
								_record = newRecord;
								_updateRecord = new UpdateRecord(newRecord);
								_validatedRecord = new ValidatedRecord(newRecord);
								try
								{
									var dataEntryState = GetDataEntryState(sessionInfo);
									if (dataEntryState != null && !string.IsNullOrEmpty(dataEntryState.ActiveFieldName))
									{
										if (!StringComparer.OrdinalIgnoreCase.Equals(dataEntryState.DataEntrySettingsName,
											  DataEntrySettingsName))
										{
											newRecord.CheckSettings.DataEntrySettingsName = DataEntrySettingsName;
										}
										// Restores the field where the earlier session stopped,
										// but only if the route still allows it. Any failure here
										// is ignored and leaves ActiveFieldName unset.
										var primaryKey = GetField(dataEntryState.ActiveFieldName);
										if (primaryKey != null && newRecord.IsAllowed(primaryKey))
										{
											keyValueResult.ActiveFieldName = dataEntryState.ActiveFieldName;
										}
									}
								}
								catch
								{
									//just ignore invalid state
								}
							}
							catch (Exception)
							{
								keyValueResult.SessionDataObtained = false;
								sessionLogic.Remove(sessionInfo.Id, _instrumentId);
							}
						}

						// The old session is retired before the id changes: in ShortData mode it
						// is removed at once, in Session mode it leaves the cache and a
						// SessionWorker handles it in the background.
						if (keyValueResult.SessionDataObtained)
						{
							if (SessionMode == SessionMode.ShortData)
							{
								ShortDataCache.Instance.RemoveRecord(_sessionID);
								sessionLogic.Remove(new Guid(_sessionID), _instrumentId);
							}
							else
							{
								DataRecordCache.Instance.RemoveRecord(_sessionID, false);
								SessionWorker item = new SessionWorker(_sessionID,
																	   _serverPark, DisallowLocalServices, _instrumentId, UserName
                                                                        ,Password);
                                item.RunAsync();
							}

							// From here the facade works under the found session's id, and the
							// swapped record is cached under that id.
							_sessionID = sessionInfo.Id.ToString();
							if (SessionMode == SessionMode.ShortData)
							{
								ShortDataCache.Instance.SetRecord(SessionID, DataRecord);
							}
							else
							{
								DataRecordCache.Instance.RemoveRecord(_sessionID, false);
								DataRecordCache.Instance.SetRecord(_sessionID, DataRecord,
																   _instrumentId, _serverPark, null);
							}
						}
						else if (_sessionInfo != null)
						{
							// No match was found, so the key value is attached to the current
							// session info and the record is saved.
							GetSessionLogic().SetKeyValue(_sessionInfo, keyValue);
							StoreSessionData();
						}

						if (SessionMode == SessionMode.Session)
						{
							DataRecordCache.Instance.SetKeyValue(_sessionID, _serverPark, _instrumentId);

							// When no stored session was adopted, a background SessionWorker saves
							// the record together with the key value.
							if (!keyValueResult.SessionDataObtained)
							{
								SessionWorker item = new SessionWorker(_sessionID,
																	   _serverPark, DisallowLocalServices, _instrumentId, UserName
                                                                        , Password,
																	   DataRecord, null, keyValue);
                                item.RunAsync();
							}
						}
					}
					ActiveMode = _record.ActiveMode;
					return keyValueResult;
				}
			}
			return null;
		}

		/// <summary>
		/// With key values, they are assigned in order to the PRIMARY key fields, each of which
		/// must end with a response. Example: a two-field key given ["1"] throws Too few key
		/// values, and ["1","2","3"] throws Too many keyValues. Without values, the result is true
		/// only when the record has data and every key field is answered. A false result saves the
		/// session data.
		/// </summary>
		public bool StartSession(IEnumerable<string> keyValues)
		{
			InitRoutingAction();
			var primaryKeyIndex = _record.Keys.IndexOf("PRIMARY");
			var result = keyValues != null && primaryKeyIndex >= 0;
			if (result)
			{
				var primKey = _record.Keys[primaryKeyIndex];
				var enumerator = keyValues.GetEnumerator();
				foreach (var field in primKey.Fields)
				{
					if (enumerator.MoveNext())
					{
						try
						{
							field.Value.Assign(enumerator.Current);
						}
						catch (Exception e)
						{
							throw new KeyValueException("Invalid keyvalue", e);
						}
						if (field.Value.AnswerStatus != AnswerStatus.Response)
						{
							throw new KeyValueException(string.Format("Key field {0} has no value", field.Name));
						}
					}
					else
					{
						throw new KeyValueException("Too few key values");
					}
				}
				if (enumerator.MoveNext())
				{
					throw new KeyValueException("Too many keyValues");
				}
			}
			else
			{
				result = UpdateRecord.ContainsData && primaryKeyIndex >= 0;
				if (result)
				{
					result = true;
					foreach (var field in _record.Keys[primaryKeyIndex].Fields)
					{
						result = result && field.Value.AnswerStatus == AnswerStatus.Response;
					}
				}
			}
			if (!result)
			{
				StoreSessionData();
			}
			return result;
		}

		public bool IsCawi
		{
			get { return DataRecord != null && DataRecord.CheckSettings.IsCawi; }
			set
			{
				if (DataRecord != null)
				{
					DataRecord.CheckSettings.IsCawi = value;
				}
			}
		}

		public bool IsCati
		{
			get { return DataRecord != null && DataRecord.CheckSettings.IsCati; }
			set
			{
				if (DataRecord != null)
				{
					DataRecord.CheckSettings.IsCati = value;
				}
			}
		}

		/// <summary>
		/// Runs the rules once if the record was never checked. It returns an edit wrapper over an
		/// empty flat record of the lookup data model, or null when the field is not in lookup mode
		/// or has no lookup information. _lookupField is set either way.
		/// </summary>
		public IUpdateRecord GetLookupRecord(string fieldName)
		{
			InitRoutingAction();
			if (DataRecord != null)
			{
				_lookupField = GetField(fieldName);
				if (DataRecord.ValidationStatus == ValidationStatus.NotChecked)
				{
					DataRecord.ExecuteRules();
				}
				if ((_lookupField.EditMode & EditMode.Lookup) == EditMode.Lookup &&
					_lookupField.LookupInformation != null)
				{
					IPreparedDatamodel datamodel = DataRecord.DataModel.MetaEntityProvider.GetDatamodel(_lookupField.LookupInformation.UsedDatamodelFileName);
					_lookupRecord = new UpdateRecord(new FlatDataRecord(datamodel));
					return _lookupRecord;
				}
			}
			return null;
		}

		/// <summary>
		/// Works only right after GetLookupRecord, because any routing call clears _lookupRecord.
		/// It copies the lookup fields into the field, runs pending rules and saves.
		/// </summary>
		public void SelectLookupRecord()
		{
			if (_lookupField != null && _lookupRecord != null)
			{
				_lookupField.SetLookupRecord(_lookupRecord.Fields);
				if (DataRecord.IsExecuteRulesNeeded)
				{
					DataRecord.ExecuteRules();
				}
				StoreSessionData();
			}
		}

		/// <summary>
		/// Does nothing without a record. The data is only read into the record, not saved.
		/// </summary>
		public void SetCompressedData(byte[] data)
		{
			if (_record != null)
			{
				using (var stream = new MemoryStream(data))
				{
					_record.ReadCompressedData(stream);
				}
			}
		}
		#endregion

		public void CloseSession()
		{
			CloseSession(false);
		}

		/// <summary>
		/// In Session mode the close goes through DataRecordCache, and only when a record exists.
		/// Other modes close the stored session directly through SessionLogic.
		/// </summary>
		public void CloseSession(bool keepInCache)
		{
			if (!string.IsNullOrEmpty(SessionID))
			{
				if (SessionMode == SessionMode.Session)
				{
					if (DataRecord != null)
					{
						DataRecordCache.Instance.CloseSession(SessionID,_instrumentId, DisallowLocalServices, UserName, Password, keepInCache, _serverPark);
					}
				}
				else
				{
					var sessionLogic = GetSessionLogic();
					var sessionId = new Guid(SessionID);
					sessionLogic.CloseSession(sessionId, _instrumentId);
				}
			}
		}

		/// <summary>
		/// Removes all stored sessions of the current instrument through SessionLogic; nothing
		/// happens before an instrument id is set.
		/// </summary>
		public void DeleteInstrumentSessions()
		{
			if (!string.IsNullOrEmpty(_instrumentId))
			{
				var sessionLogic = GetSessionLogic();
				sessionLogic.RemoveInstrument(_instrumentId);
			}
		}

		#endregion

		/// <summary>
		/// Example: errSessionExpired gives the text &lt;text key=errSessionExpired/&gt;.
		/// </summary>
		internal static string GetSystemError(string key)
		{
			return string.Format("<text key={0}/>", key);
		}

		internal static void ThrowResourceSystemError(string key)
		{
			throw new SessionException(GetSystemError(key));
		}

		#region BlaiseTreeViewFacade Members

		/// <summary>
		/// Same as LastFieldOnRoute, passing allowLeaveParallel to the record's LastField.
		/// </summary>
		public IRouteResult LastFieldOnRoute(bool allowLeaveParallel)
		{
			InitRoutingAction();
			return CreateRouteResult(DataRecord.LastField(allowLeaveParallel));
		}

		#endregion

		/// <summary>
		/// The lock object is the current record, so it is null before initialisation and changes
		/// when GetPrimaryKeyValue swaps records.
		/// </summary>
		public object LockObject
		{
			get { return DataRecord; }
		}
	}
}
