using System;
using System.IO;
using System.Linq;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Meta.Caching;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using CatiSpecification = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.CatiSpecification;
using ICatiSpecification = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.ICatiSpecification;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.Session.ClientProxy;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Security.Management.ClientProxy;
using PritaNor.Blaise.Security.Management.IServiceContract;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions
{
    /// <summary>
    /// This is the base class which contains default implementations of the
    /// functions of the <see cref="IDoAction{T}"/> interface.
    /// </summary>
    /// <typeparam name="T">
    /// This parameter represents the <see cref="ICatiAction"/>
    /// to be executed for this response.
    /// </typeparam>
    /// <typeparam name="S">Type of the response that is built for the action.</typeparam>
    internal abstract class DoResponseAction<T, S> : IDoAction<S>
        where T : ICatiAction
        where S : ICatiResponse
    {
        #region Fields

        /// <summary>
        /// Action to be executed, stored as interface.
        /// </summary>
        private T _action;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="action">The action to be executed.</param>
        /// <exception cref="ArgumentNullException">
        /// 'action' may not be null.
        /// </exception>
        protected DoResponseAction(T action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            this._action = action;

            // DaybatchFile is always used.
            this.Clock = new UtcClock();
            // The clock must be set before this call, because the daybatch file reads the current
            // CATI time from it; with an empty instrument id the daybatch file is still created,
            // without time zone data.
            this.DaybatchFile = this.GetDaybatchFile(this._action.MainInstrumentId);

            // With an empty instrument id the configuration, specification, datamodel and service
            // properties all stay null, so derived actions that need them must check for null
            // first.
            if (action.MainInstrumentId != Guid.Empty)
            {
                // Most commands will refer to a specific instrument.
                this.MainInstrumentConfiguration = this.GetInstrumentConfiguration(this._action.MainInstrumentId);
                this.CatiSpecification = this.GetCatiSpecification(this.MainInstrumentConfiguration);
                // The cast yields null rather than throwing when the cached entity is not a
                // prepared datamodel.
                this.MainDataModel = CacheContext.CacheInstance.GetMetaEntity(this.MainInstrumentConfiguration.MetaFileName, true) as IPreparedDatamodel;

                // Prepare clientproxies for data and session services for potential later use.
                var serviceToken = TokenProvider.GetServiceToken();
                // Both proxies share one service token and target the server park named in the
                // instrument configuration.
                var dataService = new DataServiceServerParkClientProxy(
                    this.MainInstrumentConfiguration.ServerParkName,
                    serviceToken,
                    true); // Use asynchronous connection
                this.DataService = dataService;

                var sessionService = new SessionServiceServerParkClientProxy(
                    this.MainInstrumentConfiguration.ServerParkName,
                    serviceToken,
                    true); // Use asynchronous connection
                this.SessionService = sessionService;
            }
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        protected DoResponseAction()
        {
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        public T Action
        {
            get { return this._action; }
            set { this._action = value; }
        }

        /// <summary>
        /// Gets or sets the daybatch file of the instrument.
        /// </summary>
        public IDaybatchFile DaybatchFile { get; set; }

        /// <summary>
        /// Gets or sets the configuration of the main instrument.
        /// </summary>
        public IInstrumentConfiguration MainInstrumentConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the CATI specification of the main instrument.
        /// </summary>
        public ICatiSpecification CatiSpecification { get; set; }

        /// <summary>
        /// Gets or sets the data service.
        /// </summary>
        public IDataService DataService { get; set; }

        /// <summary>
        /// Gets or sets the session service.
        /// </summary>
        public ISessionService SessionService { get; set; }

        /// <summary>
        /// Gets or sets the datamodel of the main instrument.
        /// </summary>
        public IPreparedDatamodel MainDataModel { get; set; }

        /// <summary>
        /// Gets or sets the clock used to obtain the current time.
        /// </summary>
        public IClock Clock { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="response">The response that is built for the action.</param>
        public abstract void ExecuteAction(S response);

        /// <summary>
        /// Obtains the actor for this action.
        /// </summary>
        /// <returns>String containing actor, or string.Empty if not found.</returns>
        public virtual string Actor()
        {
            // Only actions that implement IHasActor carry an actor; every other action reports an
            // empty string.
            if (this.Action is IHasActor)
            {
                return (this.Action as IHasActor).Actor;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the path of the folder where the daybatch file is stored.
        /// This is the settings folder below the configured deploy folder.
        /// </summary>
        /// <returns>Path of the folder where the daybatch file is stored.</returns>
        public virtual string GetDeployFolder()
        {
            string deployFolder = string.Empty;

            // Obtain configured deploy folder.
            string deployConfiguration = ConfigurationManager.AppSettings["DeployFolder"];

            // A relative or missing setting is rejected outright, so the daybatch location never
            // depends on the process working directory.
            if (!string.IsNullOrEmpty(deployConfiguration) && Path.IsPathRooted(deployConfiguration))
            {
                // Get path.
                deployFolder = Path.Combine(deployConfiguration, FolderNames.Settings);
            }
            else
            {
                throw new Exception("No 'DeployFolder' specified in configuration. This is necessary to store the daybatch file.");
            }

            return deployFolder;
        }

        /// <summary>
        /// Fetches configuration information for a particular instrument.
        /// </summary>
        /// <param name="instrumentId">ID of instrument to get configuration for.</param>
        /// <returns>InstrumentConfiguration object.</returns>
        public virtual IInstrumentConfiguration GetInstrumentConfiguration(Guid instrumentId)
        {
            var confLogic = new ConfigurationLogic();
            // The lookup takes the instrument id in its string form; a null result becomes an
            // exception, so callers never receive null.
            IInstrumentConfiguration config = confLogic.GetInstrumentConfiguration(instrumentId.ToString());

            if (config == null)
            {
                throw new Exception("No instrument configuration found for " + instrumentId);
            }
            else
            {
                return config;
            }
        }

        /// <summary>
        /// Builds a case data provider with its own fresh service proxies for the given
        /// configuration, independent of the proxies created in the constructor.
        /// </summary>
        public virtual ICaseDataProvider GetDataProvider(IInstrumentConfiguration config)
        {
            // Create datafactory to read from database in main database, 
            // which is server park in which the current application instance resides.
            var datamodel = CacheContext.CacheInstance.GetMetaEntity(config.MetaFileName, true) as IPreparedDatamodel;

            // A missing or mistyped datamodel fails here, before any service connection is opened.
            if (datamodel == null)
            {
                throw new ArgumentException("Could not load datamodel for instrument " + config.InstrumentId);
            }

            var serviceToken = TokenProvider.GetServiceToken();

            var dataService = new DataServiceServerParkClientProxy(
                    config.ServerParkName,
                    serviceToken,
                    true); // Use asynchronous connection

            var sessionService = new SessionServiceServerParkClientProxy(
                config.ServerParkName,
                serviceToken,
                true); // Use asynchronous connection

            return new CaseDataProvider(datamodel, dataService, sessionService, config);
        }

        /// <summary>
        /// The configuration argument is not used; identities come from the security management
        /// service alone.
        /// </summary>
        public virtual ICatiIdentityProvider GetIdentityProvider(IInstrumentConfiguration config, bool preloadIdentities)
        {
            return new CatiIdentityProvider(
                new SecurityManagementServiceClientProxy(TokenProvider.GetServiceToken()),
                preloadIdentities);
        }

        /// <summary>
        /// Gets the CATI specification belonging to the instrument.
        /// </summary>
        /// <param name="config">Configuration item belonging to the instrument.</param>
        /// <returns>A CatiSpecification object.</returns>
        public virtual ICatiSpecification GetCatiSpecification(IInstrumentConfiguration config)
        {
            return CatiSpecificationCache.Instance.GetSpecification(config);
        }

        /// <summary>
        /// Stores the CATI specification file with updated items back to disk.
        /// </summary>
        /// <param name="config">Configuration item belonging to the instrument.</param>
        /// <param name="specification">CatiSpecification object to be stored.</param>
        public virtual void SetCatiSpecification(IInstrumentConfiguration config, ICatiSpecification specification)
        {
            try
            {
                // Only the concrete CatiSpecification type can be serialized; any other
                // implementation fails, wrapped by the catch below.
                if (specification is CatiSpecification)
                    SpecificationXmlSerializer.SerializeXmlFile(config.CatiSpecificationFileName, specification as CatiSpecification);
                else
                    throw new Exception("Unknown version of CATI specification. Could not save.");
            }
            catch (Exception ex)
            {
                throw new Exception("Could not save CATI specification file. See inner exception for details.", ex);
            }

            // The cache is invalidated only after a successful save; if the save throws, the
            // cached specification stays as it was.
            CatiSpecificationCache.Instance.InvalidateCache(config.InstrumentId);
        }

        /// <summary>
        /// Connects to the daybatch file for a particular instrument.
        /// </summary>
        /// <param name="instrumentId">ID of instrument to connect daybatch file for.</param>
        /// <returns>DaybatchFile object.</returns>
        private IDaybatchFile GetDaybatchFile(Guid instrumentId)
        {
            // If no instrument id has been given, create generic TimeZoneHelper without time zone data.
            TimeZoneHelper timeHelper = new TimeZoneHelper(null);

            // Instrument specified, so can connect to instrument's daybatch file.
            if (instrumentId != Guid.Empty)
            {
                var config = this.GetInstrumentConfiguration(instrumentId);

                // The time zone collection of the instrument replaces the generic helper so that
                // the daybatch day follows CATI time rather than UTC.
                timeHelper = new TimeZoneHelper(this.GetCatiSpecification(config).TimeZoneCollection);
            }

            // Get the current CATI time.
            var currentJulianDate = new JulianDate(timeHelper.ConvertUtcToCatiTime(this.Clock.GetCurrent()));

            // The Julian day number fixes which day the daybatch file refers to; it is computed
            // once, at construction.
            return new DaybatchFile(this.GetDeployFolder(), instrumentId, currentJulianDate.JulianNumber, this.Clock, timeHelper);
        }

        #region Events

        public virtual bool LogToEvents()
        {
            return true;
        }

        public virtual void BeforeAction()
        {
            // An event is written only when logging is on, the message is non-empty and a daybatch
            // exists, so actions with the default empty message log nothing at start.
            if (this.LogToEvents())
            {
                string eventsMessage = this.GetEventsMessage(EventType.ActionStart);

                if (!string.IsNullOrEmpty(eventsMessage) && this.DaybatchFile != null && this.DaybatchFile.DaybatchPresent())
                {
                    this.DaybatchFile.AddEventsRecord(EventType.ActionStart, this.GetEventsPrimaryKey(), null, null, this.GetEventsUser(), this.GetEventsActionName(), true, eventsMessage);
                }
            }
        }

        public virtual void AfterAction(S response)
        {
            // Closes the ActionStart event of BeforeAction; the response tells whether the action succeeded.
            if (this.LogToEvents())
            {
                string eventsMessage = this.GetEventsMessage(EventType.ActionEnd);

                if (!string.IsNullOrEmpty(eventsMessage) && this.DaybatchFile != null && this.DaybatchFile.DaybatchPresent())
                {
                    this.DaybatchFile.AddEventsRecord(EventType.ActionEnd, this.GetEventsPrimaryKey(), null, null, this.GetEventsUser(), this.GetEventsActionName(), response.GetResult().IsSucceeded, eventsMessage);
                }
            }
        }

        /// <summary>
        /// Create message for events file. This must be overridden in concrete classes.
        /// </summary>
        /// <param name="eventType">Type of event to add message for.</param>
        /// <returns>String containing description of event.</returns>
        public virtual string GetEventsMessage(EventType eventType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the primary key for the parameters of the action.
        /// </summary>
        /// <returns>Primary key as string, or empty string.</returns>
        public virtual string GetEventsPrimaryKey()
        {
            return string.Empty;
        }

        /// <summary>
        /// Get username for calls to other services.
        /// </summary>
        /// <returns>Username as string, or empty string.</returns>
        public virtual string GetEventsUser()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the action. Used in events.
        /// </summary>
        /// <returns>Name of action.</returns>
        public virtual string GetEventsActionName()
        {
            // Defaults to the action interface type name, for example IAddDaybatchRecordAction,
            // unless a derived class overrides it.
            return typeof(T).Name;
        }

        #endregion

        #region Session Service Calls

        /// <summary>
        /// Has no body; calling it has no effect.
        /// </summary>
        public void ReportUserActivity()
        {
        }

        #endregion

        #region Data Service Calls

        /// <summary>
        /// Obtains a record from the database.
        /// </summary>
        /// <param name="dataModel">Datamodel with record definition.</param>
        /// <param name="instrumentId">Instrument ID for session service.</param>
        /// <param name="primaryKey">Primary key of record to obtain.</param>
        /// <param name="serverParkName">Name of server park for instrument.</param>
        /// <param name="forceDataService">
        ///     Whether or not to force reading from the data service.
        /// </param>
        public DataRecordSource GetDataRecord(IPreparedDatamodel dataModel, Guid instrumentId, string primaryKey, string serverParkName, bool forceDataService = false)
        {
            // A null datamodel yields null rather than an empty record; callers treat null as
            // "record not found".
            if (dataModel == null)
            {
                return null;
            }

            DataRecordSource dataRecordSource = new DataRecordSource();
            // The record is created empty first, so if neither source has data the caller gets a
            // blank record with its Source left unset.
            dataRecordSource.DataRecord = DataFactory.CreateRecord(dataModel);

            // Try to read data from session service
            SessionInfo2 sessionInfo = ((ISessionServiceJune2015)this.SessionService).GetInfoByKeyValue2(instrumentId.ToString(), primaryKey);

            // Session content takes priority over the database unless forceDataService is set, or
            // the session holds no content.
            if (!forceDataService && sessionInfo != null && sessionInfo.Content.Length > 0)
            {
                using (MemoryStream stream = new MemoryStream(sessionInfo.Content))
                {
                    dataRecordSource.DataRecord.ReadCompressedData(stream);
                    dataRecordSource.Source = RecordSource.SessionService;
                    dataRecordSource.SessionInfo = sessionInfo;
                }
            }
            else
            {
                // Try to read data from database. DBKeyName is always assumed to be 'PRIMARY'.
                string escapedKey = primaryKey == null ? null : primaryKey.Replace("'", "''");
                string recordFilter = string.Format("[KeyName] = '{0}' AND [KeyValue] = '{1}'", "PRIMARY", escapedKey);

                var response = ((IDataServiceNovember2015)this.DataService).ExecuteQueryAction2(
                    new QuerySettingsResponseAction()
                                      {
                                          NumberOfRecords = 1, 
                                          IncludeDataStream = true, 
                                          RecordFilter = recordFilter,
                                          State = new DataContract.Common.State.DataState()
                                          {
                                              InstrumentId = instrumentId,
                                              ServerPark = serverParkName
                                          }
                    });

                // Any failed, null or empty query result leaves the blank record in place and
                // returns without an error.
                if (response != null && response.GetResult() != null && response.GetResult().IsSucceeded && response.DataRows != null)
                {
                    var dataRows = response.DataRows.ToList();

                    if (dataRows.Count > 0)
                    {
                        // Only the first row is used; NumberOfRecords is 1 in any case.
                        CaseDataProvider.FillDataRecordFromStream(dataRecordSource.DataRecord, dataRows.First());

                        dataRecordSource.Source = RecordSource.DataService;
                    }
                }
            } 

            return dataRecordSource;
        }

        #endregion

        #region Resources

        /// <summary>
        /// Returns resource-like string to be parsed by client.
        /// </summary>
        /// <param name="key">Key of system error to be returned.</param>
        /// <returns>String containing resource-like text to be parsed by caller.</returns>
        internal static string GetSystemErrorText(string key)
        {
            // For key "X" this returns "<text key=X/>", which the client resolves to a localized
            // text.
            return string.Format("<text key={0}/>", key);
        }

        #endregion

        #endregion
    }
}
