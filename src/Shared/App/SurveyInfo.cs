/*
 * Extends the deploy SurveyInfo contract with client-side state: where the survey is installed,
 * how it runs, how to reach it and optional run-time parameters. The constructors set defaults.
 * Each Set method copies one setting from a server park definition when it implements the matching
 * interface and reports whether it did. GetAvailableSurveyActions turns the install state into a
 * set of action flags, Url builds an address from Host and Port, and CreateInstrumentData copies
 * the identity into an InstrumentMeta.
 */
using System;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Shared.App
{
    public class SurveyInfo : PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo
    {
        public SurveyInfo(SurveyState state)
        {
            SurveyState = state;
            // Url falls back to the configured ExternalCommunicationPort only when Port is 0, so
            // with this default the configured port is not used unless Port is set to 0.
            Port = 8033;
            DeleteDataAfterUpload = false;
            SyncDataWhenConnected = false;
            SyncSurveysWhenConnected = false;
            SessionMode = SessionMode.Server;
            AuditTrailMode = AuditTrailMode.Server;
        }

        /// <summary>
        /// Only Id and Name are copied from the given contract; every other property keeps the
        /// defaults from the state constructor.
        /// </summary>
        public SurveyInfo(PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo surveyInfo, SurveyState state)
            : this(state)
        {
            Id = surveyInfo.Id;
            Name = surveyInfo.Name;
        }

        public SurveyState SurveyState { get; set; }
        public RunMode RunMode { get; set; }
        public string Binding { get; set; }
        public string Host { get; set; }
        public string RemoteHost { get; set; }
        public int Port { get; set; }
        public string ServerPark { get; set; }
        public string PackageFileName { get; set; }
        public DateTime InstallDate { get; set; }
        public DateTime ServerInstallDate { get; set; }

        //optional run time parameters
        public string KeyValue { get; set; }
        public string Fields { get; set; }
        public string AssignMode { get; set; }
        public string LayoutSet { get; set; }
        public string LayoutSetGroup { get; set; }
        public string DataEntrySettings { get; set; }
        public string StartParallel { get; set; }
        public string Language { get; set; }
        
        public SessionMode SessionMode { get; set; }
        public AuditTrailMode AuditTrailMode { get; set; }
        public bool SyncDataWhenConnected { get; set; }
        public bool SyncSurveysWhenConnected { get; set; }
        public bool DeleteDataAfterUpload { get; set; }
        
        /// <summary>
        /// Clears only KeyValue and Fields; the other optional run-time parameters keep their
        /// values.
        /// </summary>
        public void ClearRuntimeParameters()
        {
            KeyValue = null;
            Fields = null;
        }

        public string Url
        {
            get
            {
                // For example, Host "srv" with Port 8033 gives the configured binding followed by
                // "://srv:8033". With Port 0 the configured port replaces 8033, and an empty or
                // null Host gives an empty string.
                return !string.IsNullOrEmpty(Host)
                    ? string.Format(ConfigurationManager.ExternalBinding + "://{0}:{1}", Host, Port == 0 ? ConfigurationManager.ExternalCommunicationPort : Port)
                    : string.Empty;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} - {1} on {2}", Name, RunMode, ServerPark);
        }

        /// <summary>
        /// The "as" cast yields null both for a null sp and for a definition without IHasRunMode.
        /// In either case RunMode stays unchanged and false is returned. The other Set methods
        /// follow the same pattern for their own setting.
        /// </summary>
        public bool SetRunMode(IServerParkDefinition sp)
        {
            var def = sp as IHasRunMode;
            
            if (def!=null)
            {
                RunMode= def.RunMode;
                return true;
            }
            
            return false;
        }
        
        public bool SetSessionMode(IServerParkDefinition sp)
        {
            var def = sp as IHasSessionMode;
            
            if (def!=null)
            {
                SessionMode = def.SessionMode;
                return true;
            }
            
            return false;
        }
        
        public bool SetAuditTrailMode(IServerParkDefinition sp)
        {
            var def = sp as IHasAuditTrailMode;
            
            if (def!=null)
            {
                AuditTrailMode = def.AuditTrailMode;
                return true;
            }
            
            return false;
        }


        public bool SetDeleteDataAfterUpload(IServerParkDefinition sp)
        {
            var def = sp as IHasDeleteDataAfterUpload;

            if (def != null)
            {
                DeleteDataAfterUpload = def.DeleteDataAfterUpload;
                return true;
            }

            return false;
        }

        public bool SetSyncDataWhenConnected(IServerParkDefinition sp)
        {
            var def = sp as IHasSyncDataWhenConnected;

            if (def != null)
            {
                SyncDataWhenConnected = def.SyncDataWhenConnected;
                return true;
            }

            return false;
        }

        public bool SetSyncSurveysWhenConnected(IServerParkDefinition sp)
        {
            var def = sp as IHasSyncSurveysWhenConnected;

            if (def != null)
            {
                SyncSurveysWhenConnected = def.SyncSurveysWhenConnected;
                return true;
            }

            return false;
        }

        public AvailableSurveyActions GetAvailableSurveyActions(IServerParkDefinition sp, bool hasWifi = true)
        {
            // ShowDetails is in every result; the branches below only add flags.
            AvailableSurveyActions actions = AvailableSurveyActions.ShowDetails;
            var runMode = RunMode.ThickClientWithFallback;
            // The switch tests the local runMode set just above, not the RunMode property, so the
            // thick-client branch is the one that runs.
            switch (runMode)
            {
                case RunMode.ThinClient:
                    if (SurveyState == SurveyState.InstalledOnServer && hasWifi)
                    {
                        actions |= AvailableSurveyActions.Start;
                    }
                    break;
                case RunMode.Disconnected:
                case RunMode.ThickClientWithFallback:
                case RunMode.ThickClient:

                    // For example, a client install with wifi and an install date older than the
                    // server's gives ShowDetails, Start, Install, Remove, UploadData, DeleteData,
                    // DownloadCases and BrowseData. Without wifi, Start is dropped, and Install
                    // remains only because the dates differ.
                    if (SurveyState == SurveyState.InstalledOnClient)
                    {
                        if (hasWifi)
                        {
                            actions |= AvailableSurveyActions.Start;
                            actions |= AvailableSurveyActions.Install;
                        }

                        actions |= AvailableSurveyActions.Remove;

                        if (runMode == RunMode.ThickClient || runMode == RunMode.ThickClientWithFallback)
                        {
                            actions |= AvailableSurveyActions.UploadData;
                            actions |= AvailableSurveyActions.DeleteData;
                        }

                        if (runMode == RunMode.ThickClientWithFallback)
                        {
                            actions |= AvailableSurveyActions.DownloadCases;
                            actions |= AvailableSurveyActions.BrowseData;
                        }

                        // A client copy installed before the server's copy gets Install whether or
                        // not wifi is present.
                        if (InstallDate < ServerInstallDate)
                        {
                            actions |= AvailableSurveyActions.Install;
                        }
                    }

                    if (SurveyState == SurveyState.InstalledOnServer)
                    {
                        // Here the RunMode property is read: a thin-client survey on the server
                        // can be started, and any other mode can only be installed.
                        if (RunMode == RunMode.ThinClient)
                        {
                            actions |= AvailableSurveyActions.Start;
                        }
                        else
                        {
                            actions |= AvailableSurveyActions.Install;
                        }
                    }

                    break;
            }

            return actions;
        }

        public InstrumentMeta CreateInstrumentData()
        {
            // Only the name, id and server park go into the InstrumentMeta; the other fields keep
            // their defaults.
            return new InstrumentMeta()
            {
                InstrumentName = Name,
                InstrumentId = Id,
                ServerPark = ServerPark
            };
        }
    }
}
