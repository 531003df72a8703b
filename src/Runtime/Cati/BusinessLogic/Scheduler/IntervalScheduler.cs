/*
 * Runs daybatch scheduling for one instrument on a one-shot five-minute timer. Each tick rebuilds
 * the configuration, specification, time-zone helper, providers and daybatch file, then calls
 * DaybatchScheduler.Schedule. Afterwards the timer re-arms itself only if daybatch entries were
 * issued within the last hour; otherwise it logs a sleep event and stays stopped until Start is
 * called again. The _busy flag and Timer.Enabled together keep Start from arming a second run
 * while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
    /// <summary>
    /// Perform daybatch processing at set intervals, disable when in idle mode
    /// </summary>
    public class IntervalScheduler
    {
        private Guid _instrumentId;
        /// <summary>
        /// With AutoReset false the timer fires once per Start, and the tick decides whether to
        /// start it again.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// This flag is true for the whole tick, because Timer.Enabled is already false after Stop
        /// and cannot on its own show that work is running.
        /// </summary>
        private bool _busy;

        public IntervalScheduler(Guid instrumentId)
        {
            _instrumentId = instrumentId;
            _timer = new Timer();
            // Five minutes is 300000 milliseconds.
            _timer.Interval = TimeSpan.FromMinutes(5).TotalMilliseconds;
            _timer.Elapsed += IntervalTimer_elapsed;
            _timer.AutoReset = false;
        }
        private void IntervalTimer_elapsed(object sender, ElapsedEventArgs e)
        {
            _busy = true;
            _timer.Stop();

            // The file is declared outside the try so NextTimerRequired can still inspect it after
            // a failure; it stays null if setup failed before it was created.
            Daybatch.IDaybatchFile daybatchFile = null;

            try 
            {
                Configuration.BusinessLogic.IInstrumentConfiguration 
                    config = new Configuration.BusinessLogic.ConfigurationLogic().GetInstrumentConfiguration(_instrumentId.ToString());
                
                // store UTC time and convert to Instrument/Catibase datetime
                DateTime currentUtcTime = DateTime.UtcNow;
                
                Specification.ICatiSpecification specification = Specification.IO.CatiSpecificationCache.Instance.GetSpecification(config);
                Timing.TimeZoneHelper timeZoneHelper = new Timing.TimeZoneHelper(specification.TimeZoneCollection);
                // The Julian day number, which selects the day's daybatch file, comes from
                // Cati-local time rather than from UTC.
                Timing.JulianDate jd = new Timing.JulianDate(timeZoneHelper.ConvertUtcToCatiTime(currentUtcTime));

                Daybatch.ICaseDataProvider dataProvider = GetDataProvider(config);
                Identity.ICatiIdentityProvider identityProvider = GetIdentityProvider(config, false);

                daybatchFile = new Daybatch.DaybatchFile(GetDeployFolder(), _instrumentId, jd.JulianNumber, new Timing.UtcClock(), timeZoneHelper);
                DaybatchScheduler dbScheduler = new DaybatchScheduler(daybatchFile, specification, dataProvider, identityProvider, currentUtcTime);
                SelectResult result = new SelectResult();
                dbScheduler.Schedule(-1, false, false, result, _instrumentId);
            } 
            catch (Exception ex) 
            {
                // Any failure in setup or scheduling is only traced, so the re-arm decision below
                // still runs.
                System.Diagnostics.Trace.TraceError("Error in IntervalScheduler " + ex.ToString());
            } 

            // check before ending loop if the captured daybatch events exceed our threshold
            if (NextTimerRequired(daybatchFile))
            {
                // Another five-minute wait follows; the tick repeats in this cycle while activity
                // stays recent.
                _timer.Start();
            }
            else if (daybatchFile != null)
            {
                // The sleep event is written once, when the loop stops. After a failure that left
                // no daybatch file, the loop stops without any event.
                daybatchFile.AddEventsRecord(BusinessLogic.Enums.EventType.Information, string.Empty, _instrumentId, null, null, string.Empty, "Scheduler", true, "Scheduler going to sleep.");
            }

            // Clearing the flag after the re-arm decision lets a later Start call arm the timer
            // again.
            _busy = false;
        }
        /// <summary>
        /// A null file returns false. Otherwise the latest IssuedAt is compared with the current
        /// time, and the method returns true if less than 60 minutes have passed. For example, with
        /// a latest entry at 10:00, a check at 10:45 gives 45 minutes and returns true, while 11:05
        /// returns false. A latest time at or after now, or any exception, also returns true.
        /// </summary>
        private bool NextTimerRequired(Daybatch.IDaybatchFile db)
        {
            if (db == null)
            {
                return false;
            }

            IList<Daybatch.DaybatchFileEntry> items = db.GetEntries();
            try
            {
                // Max throws InvalidOperationException on an empty list; the catch below turns
                // that into a true result.
                DateTime max = items.Max(entry => entry.IssuedAt);

                if (DateTime.Now > max)
                {
                    TimeSpan ts = DateTime.Now - max;
                    return ts.TotalMinutes < 60;  // requested to be a hardcoded value
                }
            }
            catch (Exception) 
            {
                // timers should not kill the service
            }
            // This is reached when the latest entry is not before now or when reading the entries
            // failed.
            return true;
        }
        /// <summary>
        /// Realm referse to allocated specification
        /// </summary>
        public Guid InstrumentId
        {
            get { return _instrumentId; }
        }

        private string GetDeployFolder()
        {
            string deployFolder = string.Empty;

            string appsettingsDeployFolder = PritaNor.Blaise.Shared.Util.ConfigurationManager.AppSettings["DeployFolder"];

            // The DeployFolder setting must be present and rooted; the result is that folder
            // combined with the Settings folder name. Otherwise the exception is caught by the
            // tick, and the loop goes to sleep.
            if (!string.IsNullOrEmpty(appsettingsDeployFolder) && System.IO.Path.IsPathRooted(appsettingsDeployFolder))
                deployFolder = System.IO.Path.Combine(appsettingsDeployFolder, PritaNor.Blaise.Constants.FolderNames.Settings);
            else
                throw new Exception("No 'DeployFolder' specified in configuration. This is necessary to store the daybatch file.");

            return deployFolder;
        }

        private Daybatch.ICaseDataProvider GetDataProvider(Configuration.BusinessLogic.IInstrumentConfiguration config)
        {
            // The metadata is fetched from the cache by the instrument's meta file name; anything
            // that is not a prepared datamodel raises ArgumentException.
            Meta.Runtime.IPreparedDatamodel datamodel = PritaNor.Blaise.Meta.Caching.CacheContext.CacheInstance.GetMetaEntity(config.MetaFileName, true) as Meta.Runtime.IPreparedDatamodel;
            if (datamodel == null)
            {
                throw new ArgumentException("Could not load datamodel for instrument " + config.InstrumentId);
            }

            // For now call with the service token, user login is not governed by the session service, more by the IIS/Windows credentials.
            Security.BlaiseTokens tokens = PritaNor.Blaise.Security.ClientProxy.TokenProvider.GetServiceToken();
            // Both proxies target the instrument's server park and share the same service token.
            Runtime.Data.ClientProxy.DataServiceServerParkClientProxy dataService = new Runtime.Data.ClientProxy.DataServiceServerParkClientProxy(config.ServerParkName, tokens, true);
            Runtime.Session.ClientProxy.SessionServiceServerParkClientProxy sessionService = new Runtime.Session.ClientProxy.SessionServiceServerParkClientProxy(config.ServerParkName, tokens, true);

            return new Daybatch.CaseDataProvider(datamodel, dataService, sessionService, config);
        }

        private Identity.ICatiIdentityProvider GetIdentityProvider(Configuration.BusinessLogic.IInstrumentConfiguration config, bool preloadIdentities)
        {
            // preloadIdentities is passed through unchanged; the tick passes false.
            return new Identity.CatiIdentityProvider(new Security.Management.ClientProxy.SecurityManagementServiceClientProxy(Security.ClientProxy.TokenProvider.GetServiceToken()), preloadIdentities);
        }
        /// <summary>
        /// Start does nothing while a tick runs or the timer is already armed; a running tick makes
        /// its own re-arm decision.
        /// </summary>
        public void Start()
        {
            if (!_busy && !_timer.Enabled)
            {
                _timer.Start();
            }
        }
    }
}
