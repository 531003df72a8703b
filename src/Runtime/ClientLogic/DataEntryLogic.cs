/*
 * Connects a client's local layout model to a versioned data entry service. It finds out which
 * contract version an endpoint speaks and builds each request in that version's shape. It also
 * turns the service's replies back into local render state and reports them through events.
 * Version detection runs through CheckVersionIfNeeded and NotifyGetVersionResponseCompleted, and
 * stores its result in a process-wide cache keyed by endpoint, so later instances for the same
 * endpoint start with a known version. An outgoing request goes from a public Get...Async method
 * through a version switch to a Create... builder. The builder fills the interview state and the
 * filtered answers, and the request then goes to an abstract transport overload. Start and page
 * replies come back through their Notify... methods, which rebuild RenderState with FillNewState
 * and then raise the completed event or LoginRequired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using Action = PritaNor.Blaise.Layout.Actions.Action;
using ActionKind = PritaNor.Blaise.Layout.Actions.ActionKind;
using Action2 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action2;
using Action3 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action3;
using Action4 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action4;
using Action5 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action5;
using Action6 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action6;
using Action201511 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action201511;
using Action201603 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action201603;
using Action201606 = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.Action201606;
using IAction = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IAction;
using IHasGetActions = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions;
using SetLanguageAction = PritaNor.Blaise.Layout.Actions.SetLanguageAction;
using SetParallelAction = PritaNor.Blaise.Layout.Actions.SetParallelAction;
using SetDeviceFeaturesAction = PritaNor.Blaise.Layout.Actions.SetDeviceFeaturesAction;
using PrintAction = PritaNor.Blaise.Layout.Actions.PrintAction;
using PaperOrientation = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PaperOrientation;
using PaperSize = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PaperSize;
using PageRange = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageRange;
using RouteItem = PritaNor.Blaise.Runtime.DataContract.DataEntry2.RouteItem;
using Group = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Group;
using ParallelInfo = PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo;
using CultureSource = PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.CultureSource;
using ResizeMode = PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet.ResizeMode;
using RouteStatus = PritaNor.Blaise.Data.DataValues.RouteStatus;
using NumberRange = PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues.NumberRange;
using PritaNor.Blaise.Constants;
using static PritaNor.Blaise.Constants.WebDataEntryClients;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.DataKey;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.Values.ObjectValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;
using ShortcutDefinition = PritaNor.Blaise.Layout.Actions.ShortcutDefinition;
using ShortcutKind = PritaNor.Blaise.Layout.Actions.ShortcutKind;
using FieldAssignment = PritaNor.Blaise.Layout.Rules.FieldAssignment;
using ConditionalRule = PritaNor.Blaise.Layout.Rules.ConditionalRule;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using PritaNor.Blaise.Security;
using StreamResponse = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.StreamResponseAction;
using EnumerationType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.EnumerationType;
using NumberType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.NumberType;
using RealType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.RealType;
using SetType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.SetType;
using StringType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.StringType;
using ValueType = PritaNor.Blaise.Runtime.DataContract.DataEntry.ValueTypes.ValueType;
using VoidResponse = PritaNor.Blaise.Runtime.DataContract.DataEntry2.VoidResponse;
using IHasParallels2 = PritaNor.Blaise.Runtime.DataContract.DataEntry2.IHasParallels2;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Logic to be used with Data Entry Server.
    /// </summary>
    public abstract class DataEntryLogic : ServiceLogic
    {
        /// <summary>
        /// Known versions of the data entry server.
        /// </summary>
        protected internal enum ServerVersion
        {
            /// <summary>
            /// Values must keep increasing with release date because IsAtLeast compares them
            /// numerically.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Produced when a version reply names a year and month pair that ExtractServerVersion
            /// does not map and the minimum version does not resolve it either. It counts as
            /// checked, so no new detection runs, but IsSupportedServer rejects it.
            /// </summary>
            NotSupported = 1,
            /// <summary>
            /// Also assigned when the service throws ActionNotSupportedException for the version
            /// call. It is the lowest value that IsSupportedServer accepts.
            /// </summary>
            March2013 = 2,
            September2013 = 3,
            December2013 = 4,
            March2014 = 5,
            June2014 = 6,
            September2014 = 7,
            December2014 = 8,
            June2015 = 9,
            November2015 = 10,
            March2016 = 11,
            /// <summary>
            /// The newest contract this client knows. CurrentServerVersion names it, and
            /// ExtractServerVersion maps an unknown current version whose minimum is March2013 to
            /// it.
            /// </summary>
            June2016 = 12,

            // The numbered names ClientLogicAsync uses: the number is the value
            Version3 = September2013, Version4 = December2013, Version5 = March2014, Version6 = June2014, Version7 = September2014,
            /// <summary>
            /// These aliases share the value of the dated member they name, so IsAtLeast and the
            /// version switches treat Version8 and December2014 as one value. March2013 and
            /// November2015 have no alias.
            /// </summary>
            Version8 = December2014, Version9 = June2015, Version11 = March2016, Version12 = June2016,
        }

        /// <summary>
        /// The current server version.
        /// </summary>
        protected internal const ServerVersion CurrentServerVersion = ServerVersion.June2016;

        /// <summary>
        /// The version detected for this instance, read by every version switch and IsAtLeast check
        /// in this class. The constructor seeds it from the shared cache, and
        /// NotifyGetVersionResponseCompleted overwrites it, even with NotSupported.
        /// </summary>
        protected ServerVersion _version;
        /// <summary>
        /// Copied into the InterviewState of start requests built from runtime parameters. Later
        /// requests take the server park from the model state carried in RenderState instead.
        /// </summary>
        private string _serverPark;

        /// <summary>
        /// Process-wide cache of detected server versions, shared by every instance and keyed by
        /// ToKey. Writes are serialized by _lockObject, but GetVersionInfo reads it without taking
        /// the lock.
        /// </summary>
        private static Dictionary<string, ServerVersion> _serverVersions = new Dictionary<string, ServerVersion>();
        /// <summary>
        /// Serializes the check-then-insert in SetVersionInfo, so two instances that detect the
        /// same endpoint at the same time cannot both insert a value for the same key.
        /// </summary>
        private static object _lockObject = new object();

        /// <summary>
        /// Get the response for a start page request.
        /// </summary>
        public abstract void GetStartResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction action, object userState);

        /// <summary>
        /// Selected by the typed start dispatcher when the action is a GoToStartPageAction2. The
        /// parameter-based overload builds that type for servers from September2014 through
        /// June2015.
        /// </summary>
        public abstract void GetStartResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction2 action, object userState);

        /// <summary>
        /// The newest start contract. The parameter-based overload builds it for servers at
        /// November2015 or later.
        /// </summary>
        public abstract void GetStartResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction3 action, object userState);

        /// <summary>
        /// Send the client's state to the server and receive a new page rendering in response.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction action, RenderState userState);

        /// <summary>
        /// PageResponseAction2 is built only when Version is September2013.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction2 action, RenderState userState);

        /// <summary>
        /// PageResponseAction3 is built only when Version is December2013.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction3 action, RenderState userState);

        /// <summary>
        /// PageResponseAction4 is built for both March2014 and June2014 servers.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction4 action, RenderState userState);

        /// <summary>
        /// PageResponseAction5 is built for September2014. It is the first page contract that
        /// carries LockID and PreserveRecordLock on every action kind.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction5 action, RenderState userState);

        /// <summary>
        /// PageResponseAction6 is built for December2014 servers.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction6 action, RenderState userState);

        /// <summary>
        /// PageResponseAction7 is built for June2015. From this contract on, next-page navigation
        /// travels inside a multi action.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction7 action, RenderState userState);

        /// <summary>
        /// PageResponseAction201511 is built for November2015 servers.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction201511 action, RenderState userState);

        /// <summary>
        /// PageResponseAction201603 is built for March2016 servers.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction201603 action, RenderState userState);

        /// <summary>
        /// PageResponseAction201606 is built for June2016, the value of CurrentServerVersion.
        /// </summary>
        public abstract void GetPageResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PageResponseAction201606 action, RenderState userState);

        /// <summary>
        /// Send the client's state to the server and receive data rows in response.
        /// </summary>
        public abstract void GetDataRowsResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.DataRowsResponseAction action, object userState);

        /// <summary>
        /// Request the server to release the cached interview.
        /// </summary>
        protected abstract void GetVoidResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.VoidResponseAction action, object userState);

        /// <summary>
        /// InterruptSession sends CloseSessionAction2 through this overload for September2014 and
        /// later. Older servers get CloseSessionAction through the overload above.
        /// </summary>
        protected abstract void GetVoidResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.VoidResponseAction2 action, object userState);

        protected abstract void SendVoidResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.VoidResponseAction2 action, object userState);

        /// <summary>
        /// SendVoidResponseAsync(RenderState, Action) sends dial-number requests here, only for
        /// June2016 servers and always with a null userState.
        /// </summary>
        protected abstract void SendVoidResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.VoidResponseAction201606 action, object userState);

        /// <summary>
        /// Send the client's state to the server and receive a data response in response.
        /// </summary>
        protected abstract void GetStreamResponseAsync(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.StreamResponseAction action, object userState);

        /// <summary>
        /// Request the version information of the server.
        /// </summary>
        public abstract void GetVersionResponseAsync(object userState);

        /// <summary>
        /// Raised by NotifyGetStartResponseCompleted for every outcome except a FaultException or a
        /// SecurityAccessDeniedException. Its Result array has the eight entries listed on that
        /// method.
        /// </summary>
        public event EventHandler<GetDataEntryResponseCompletedEventArgs> StartPageCompleted;

        /// <summary>
        /// Raised for every page reply that does not end in a FaultException, cancelled and failed
        /// ones included. On cancellation Result[0] is null; on a failed server result it is the
        /// caller's original state.
        /// </summary>
        public event EventHandler<GetDataEntryResponseCompletedEventArgs> PageCompleted;

        /// <summary>
        /// Result holds a single ISearchResult, which is null unless the server answered Ok.
        /// </summary>
        public event EventHandler<GetDataEntryResponseCompletedEventArgs> DataRowsResponseCompleted;

        /// <summary>
        /// Result is an empty array, so handlers learn the outcome only from Error and Cancelled.
        /// </summary>
        public event EventHandler<GetDataEntryResponseCompletedEventArgs> VoidResponseCompleted;

        /// <summary>
        /// Result holds the stream bytes, the output file name and the success message. All three
        /// are null on failure or cancellation.
        /// </summary>
        public event EventHandler<GetDataEntryResponseCompletedEventArgs> StreamResponseCompleted;

        /// <summary>
        /// Carries the version in use. It is raised synchronously from CheckVersionIfNeeded when
        /// the version is already known, or later from NotifyGetVersionResponseCompleted.
        /// </summary>
        internal event EventHandler<GetVersionResponseCompletedEventArgs> VersionResponseCompleted;

        /// <summary>
        /// Unknown and NotSupported are the only members rejected.
        /// </summary>
        internal static bool IsSupportedServer(ServerVersion version)
        {
            // The versions are listed one by one rather than tested as a range. A member appended
            // to ServerVersion without a case here is unsupported, even though IsAtLeast already
            // ranks it above June2016.
            switch(version)
            {
                case ServerVersion.March2013:
                case ServerVersion.September2013:
                case ServerVersion.December2013:
                case ServerVersion.March2014:
                case ServerVersion.June2014:
                case ServerVersion.September2014:
                case ServerVersion.December2014:
                case ServerVersion.June2015:
                case ServerVersion.November2015:
                case ServerVersion.March2016:
                case ServerVersion.June2016:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Relies on the numeric order of ServerVersion. Unknown (0) and NotSupported (1) sort
        /// below every real version, so IsAtLeast is false for them against any dated version. New
        /// versions must be appended with a higher value than June2016.
        /// </summary>
        protected internal static bool IsAtLeast(ServerVersion actual, ServerVersion required)
        {
            // Example: actual June2015 (9) against required September2014 (7) gives true. Actual
            // Unknown (0) against required March2013 (2) gives false.
            return actual >= required;
        }

        /// <summary>
        /// The endpoint must not be null. Both callers check it before calling.
        /// </summary>
        private static string ToKey(IServerDefinition endpoint)
        {
            // The key is a plain concatenation of name and port, so server "host" on port 8031
            // becomes "host8031". Instances pointing at the same name and port share one cached
            // version.
            return endpoint.ServerName + endpoint.Port;
        }

        /// <summary>
        /// Returns the version cached for the endpoint's name and port. The constructor uses it, so
        /// an instance for an endpoint that was already detected starts checked.
        /// </summary>
        protected internal static ServerVersion GetVersionInfo(IServerDefinition endpoint)
        {
            // A null endpoint, or one never recorded, gives Unknown, which VersionIsChecked treats
            // as "not yet checked".
            if (endpoint != null)
            {
                string key = ToKey(endpoint);
                if (_serverVersions.ContainsKey(key))
                {
                    return _serverVersions[key];
                }
            }

            return ServerVersion.Unknown;
        }

        /// <summary>
        /// Called after each successful detection and after ActionNotSupportedException.
        /// NotSupported is stored like any dated version.
        /// </summary>
        protected internal static void SetVersionInfo(IServerDefinition endpoint, ServerVersion version)
        {
            // Unknown is never stored, so a failed detection is retried by the next
            // CheckVersionIfNeeded instead of being cached.
            if ((endpoint != null) && (version != ServerVersion.Unknown))
            {
                string key = ToKey(endpoint);
                lock(_lockObject)
                {
                    // First writer wins. Once a version is recorded for a key, later detections
                    // for that key never replace it for the rest of the process.
                    if (!_serverVersions.ContainsKey(key))
                    {
                        _serverVersions[key] = version;
                    }
                }
            }
        }

        /// <summary>
        /// A read-only view of _version that every dispatch switch and IsAtLeast test in this class
        /// reads.
        /// </summary>
        protected internal ServerVersion Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// CheckVersionIfNeeded uses this to choose between a network call and raising the
        /// completed event from the known value.
        /// </summary>
        protected bool VersionIsChecked
        {
            get
            {
                // Unknown is the only value meaning "no version yet". NotSupported counts as
                // checked.
                return _version != ServerVersion.Unknown;
            }
        }

        /// <summary>
        /// The endpoint and tokens go to ServiceLogic. GetVersionInfo turns a null endpoint into
        /// Unknown.
        /// </summary>
        protected DataEntryLogic(IServerDefinition endpoint, string serverPark, BlaiseTokens tokens)
            : base(endpoint, tokens)
        {
            _serverPark = serverPark;
            // Picks up a version detected earlier by another instance for the same endpoint.
            // Otherwise Version stays Unknown until CheckVersionIfNeeded completes, and requests
            // built before then use the oldest contract.
            _version = GetVersionInfo(endpoint);
        }

        /// <summary>
        /// The server park given at construction. It is stamped into the InterviewState of start
        /// requests built from runtime parameters.
        /// </summary>
        public string ServerPark
        {
            get
            {
                return _serverPark;
            }
        }

        /// <summary>
        /// Indicated if data contract results are preferred in complex event handlers.
        /// </summary>
        public bool PreferDataContractResults
        {
            // Read once per start or page reply, when the notify method decides whether to build
            // local rules and shortcuts. Changing it affects only replies handled afterwards.
            get; set;
        }

        /// <summary>
        /// All requests of this class go to the DataEntry2 service address, whatever the detected
        /// contract version.
        /// </summary>
        protected override string Address
        {
            get
            {
                return ServiceNames.DataEntry2Address;
            }
        }

        /// <summary>
        /// Builds a start request from loose arguments. The contract class is chosen from Version,
        /// runtime parameters are sorted onto either the interview state or the action, and the
        /// result goes through the typed dispatcher. While Version is still Unknown, the oldest
        /// GoToStartPageAction is sent.
        /// </summary>
        public void GetStartResponseAsync(Guid instrumentId, Dictionary<string, string> runtimeParameters, string cultureID, ClientFeatures features, object userState, char fieldValueSeparator, string instrumentName, string lockID)
        {
            // A fresh state: a start request carries no earlier model state, only the instrument
            // identity, the CAWI flag and whatever runtime parameters the loop below sets.
            InterviewState state = new InterviewState();
            state.InstrumentId = instrumentId;
            // Uses the server park passed to the constructor, not one from any RenderState.
            state.ServerPark = ServerPark;
            state.InstrumentName = instrumentName;
            // Only the Netweb device marks the interview as CAWI. Null features give false.
            state.IsCawi = (features != null) && (features.Device == Device.Browser);

            // Typed as the interface, so the parameter loop below can set Features, KeyValues,
            // StartFields and the other members the same way for all three contract versions.
            PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IGoToStartPageAction action = null;
            // The newest contract is tested first. November2015 and later use
            // GoToStartPageAction3, September2014 up to June2015 use GoToStartPageAction2, and
            // everything older, including Unknown, uses GoToStartPageAction.
            if (IsAtLeast(Version, ServerVersion.November2015))
            {
                // CultureID is set for each of the three versions. Everything after the version
                // choice goes through IGoToStartPageAction members only.
                action = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction3() { CultureID = cultureID };
            }
            else if (IsAtLeast(Version, ServerVersion.September2014))
            {
                action = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction2() { CultureID = cultureID };
            }
            else
            {
                action = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.GoToStartPageAction() { CultureID = cultureID };
            }

            if (features != null)
            {
                // The client features are converted to a dictionary and sent for every start
                // contract version. Page requests, by contrast, drop them for September2013 and
                // older.
                action.Features = features.ToDictionary();
            }

            if (runtimeParameters != null)
            {
                // Parameter names are matched case-insensitively. Unrecognized names are ignored.
                // If a name appears twice, the later pair wins.
                foreach(KeyValuePair<string, string> runtimeParameter in runtimeParameters)
                {
                    // DataEntrySettings, LayoutSetGroup and Language go into the interview state.
                    // LayoutSet, StartParallel, KeyValue, Fields and AssignMode go onto the action
                    // itself.
                    if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "DataEntrySettings"))
                    {
                        // Values are stored as given, even when empty. Only KeyValue, Fields,
                        // AssignMode and SessionId check their values before using them.
                        state.DataEntrySettingsName = runtimeParameter.Value;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "LayoutSetGroup"))
                    {
                        state.LayoutSetGroupName = runtimeParameter.Value;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "Language"))
                    {
                        state.LanguageName = runtimeParameter.Value;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "LayoutSet"))
                    {
                        action.DesiredLayoutSetName = runtimeParameter.Value;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "StartParallel"))
                    {
                        action.StartParallelName = runtimeParameter.Value;
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "KeyValue"))
                    {
                        if (!string.IsNullOrEmpty(runtimeParameter.Value))
                        {
                            List<string> values = new List<string>();

                            // i starts at -1 so the first segment starts at 0. Each pass takes the
                            // text up to the next key separator. Zero-length segments are skipped
                            // because they need i > j. The loop stops once the separator index is
                            // no longer positive.
                            int i=-1;
                            do
                            {
                                int j = i + 1;
                                i = KeyUtils.GetValueSeparatorIndex(runtimeParameter.Value, j);
                                if (i > j)
                                {
                                    // Takes the i - j characters between the previous separator
                                    // and this one, excluding both separators.
                                    values.Add(runtimeParameter.Value.Substring(j, i - j));
                                }
                            }
                            while (i > 0);
                            
                            // KeyValues and LockID are set only when the KeyValue parameter is
                            // non-empty. An empty KeyValue leaves both untouched.
                            action.KeyValues = values;

                            // Only start actions that implement IHasLockID carry the lock ID. For
                            // other start actions the lockID argument is dropped.
                            IHasLockID lockAction = action as IHasLockID;
                            if (lockAction != null)
                            {
                                lockAction.LockID = lockID;
                            }
                        }
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "Fields"))
                    {
                        // The expected layout is: field name, fieldValueSeparator, value, key
                        // separator, repeated. Names are trimmed but values are not.
                        List<UntypedFieldData> list = new List<UntypedFieldData>();
                        if (!string.IsNullOrEmpty(runtimeParameter.Value))
                        {
                            int i = -1;
                            do
                            {
                                int j = i + 1;
                                // Guards IndexOf against a start index past the end of the string
                                // after the last pair.
                                if (runtimeParameter.Value.Length > j)
                                {
                                    // This finds the field-value separator passed in by the
                                    // caller, a single character. It is not the key separator that
                                    // KeyUtils finds between pairs.
                                    i = runtimeParameter.Value.IndexOf(fieldValueSeparator, j);
                                }
                                else
                                {
                                    i = -1;
                                }
                                // A separator found at index 0 (empty first name) or not found at
                                // all ends parsing; anything after that point is ignored.
                                if (i > 0)
                                {
                                    UntypedFieldData value = new UntypedFieldData();
                                    // Example with separator '=' and text " Age=42…": IndexOf
                                    // gives 4, so the name is Substring(0, 4) = " Age", trimmed to
                                    // "Age", and j then moves to 5, the first character of the
                                    // value.
                                    value.FieldName = runtimeParameter.Value.Substring(j, i - j).Trim();
                                    j = i+1;

                                    // The value ends at the next key separator reported by
                                    // KeyUtils, the same helper the KeyValue parsing above uses.
                                    i = KeyUtils.GetValueSeparatorIndex(runtimeParameter.Value, j);
                                    // A pair with an empty value is dropped without adding its
                                    // field name.
                                    if (i > j)
                                    {
                                        value.ValueAsString = runtimeParameter.Value.Substring(j, i - j);
                                        list.Add(value);
                                    }
                                }
                            }
                            while ((i > 0) && (i < runtimeParameter.Value.Length));

                            // StartFields is set only for a non-empty parameter. It can still be
                            // an empty list if no pair parsed.
                            action.StartFields = list;
                        }
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "AssignMode"))
                    {
                        FieldsAssignMode assignMode;

                        // Case-insensitive parse. An unrecognized mode leaves the action's default
                        // AssignMode.
                        if (Enum.TryParse(runtimeParameter.Value, true, out assignMode))
                        {
                            action.AssignMode = assignMode;
                        }
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(runtimeParameter.Key, "SessionId"))
                    {
                        Guid sessionId;
                        // The session ID is kept as the caller's original string, but only when it
                        // parses as a GUID. Otherwise no rule session ID is set.
                        if (Guid.TryParse(runtimeParameter.Value, out sessionId))
                        {
                            state.RuleSessionId = runtimeParameter.Value;
                        }
                    }
                }
            }

            // State is attached last so the runtime parameters above are already copied into it.
            action.State = state;
            // The concrete type chosen above decides which abstract transport overload the typed
            // dispatcher calls.
            GetStartResponseAsync(action, userState);
        }

        public void GetStartResponseAsync(IGoToStartPageAction action, object userState)
        {
            // The newest contract type is tested first. Null or any other implementation sends
            // nothing and raises no event.
            if (action is GoToStartPageAction3)
            {
                // The as cast cannot give null here, because the is test just before it succeeded.
                // The same holds for the two branches below.
                GetStartResponseAsync(action as GoToStartPageAction3, userState);
            }
            else if (action is GoToStartPageAction2)
            {
                GetStartResponseAsync(action as GoToStartPageAction2, userState);
            }
            else if (action is GoToStartPageAction)
            {
                GetStartResponseAsync(action as GoToStartPageAction, userState);
            }
        }

        /// <summary>
        /// Returns null when the page does not expose shortcuts. startResponse itself must not be
        /// null.
        /// </summary>
        protected IEnumerable<IShortcutDefinition> GetDatacontractShortcutDefinitions(IPageResponse startResponse)
        {
            // If PageItf itself is null, the as cast gives null and the method returns null.
            IHasGetShortcuts hasShortcuts = startResponse.PageItf as IHasGetShortcuts;
            if (hasShortcuts != null)
            {
                return hasShortcuts.GetShortcuts();
            }

            return null;
        }

        /// <summary>
        /// Both notify methods call this only when PreferDataContractResults is false. A null input
        /// gives null rather than an empty collection, so the shortcuts container can tell "none
        /// sent" from "none defined".
        /// </summary>
        protected ICollection<ShortcutDefinition> GetShortcutDefinitions(IEnumerable<IShortcutDefinition> iShortcuts, RenderState newState)
        {
            if (iShortcuts != null)
            {
                return ConvertShortcuts(iShortcuts, newState);
            }
            return null;
        }

        /// <summary>
        /// Converted shortcuts get a PageContextProvider bound to newState, so they resolve types
        /// against the state built from the same response.
        /// </summary>
        private ICollection<ShortcutDefinition> ConvertShortcuts(IEnumerable<IShortcutDefinition> shortcuts, RenderState newState)
        {
            if (shortcuts == null)
            {
                return null;
            }

            ShortcutDefinitionCollection target = new ShortcutDefinitionCollection();
            target.TypeContextProvider = new PageContextProvider(newState);

            // Shortcuts are converted one at a time, in the order the reply lists them, and handed
            // to the collection's Add.
            foreach(IShortcutDefinition shortcut in shortcuts)
            {
                target.Add(ConvertShortcut(shortcut));
            }
            return target;
        }

        /// <summary>
        /// Builds a layout-side ShortcutDefinition field by field. Key, modifier flags, gesture and
        /// speech command are copied unchanged; only the kind and the actions need converting.
        /// </summary>
        private ShortcutDefinition ConvertShortcut(IShortcutDefinition shortcut)
        {
            ShortcutDefinition target = new ShortcutDefinition();

            // Kinds are mapped by enum member name. A data-contract kind with no same-named
            // ShortcutKind member makes Enum.Parse throw.
            target.Kind = (ShortcutKind) Enum.Parse(typeof(ShortcutKind), shortcut.Kind.ToString());
            target.Key = shortcut.Key;
            target.Shift = shortcut.Shift;
            target.Ctrl = shortcut.Ctrl;
            target.Alt = shortcut.Alt;
            target.Gesture = shortcut.Gesture;
            target.SpeechCommand = shortcut.SpeechCommand;

            // Shortcuts without an OnExecute owner, or whose owner returns no actions, are added
            // with an empty action list.
            IHasGetActions getActionsOwner = shortcut.GetOnExecute();
            if (getActionsOwner != null)
            {
                IEnumerable<IAction> actions = getActionsOwner.GetActions();
                if (actions != null)
                {
                    // This relies on a new ShortcutDefinition's EventHandler being an
                    // ActionsEventHandler; otherwise the as cast gives null and the Add throws.
                    // Each data-contract action becomes one converted action, in order.
                    foreach(IAction action in actions)
                    {
                        ((target.EventHandler as ActionsEventHandler).Actions).Add(ActionDataContractConvert.Convert(action));
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Null response, or a page that lacks IHasGetComputablePropertyDefinitions, gives null
        /// instead of an empty array.
        /// </summary>
        protected IComputablePropertyDefinition[] GetComputablePropertyDefinitions(IPageResponse startResponse)
        {
            IComputablePropertyDefinition[] result = null;
            // Unlike the shortcut and rule getters, this one accepts a null response.
            IHasGetComputablePropertyDefinitions hasProps = startResponse != null ? (startResponse.PageItf as IHasGetComputablePropertyDefinitions) : null;
            if (hasProps != null)
            {
                result = hasProps.GetComputablePropertyDefinitions();
            }
            return result;
        }

        /// <summary>
        /// Builds the local state from a start-page reply and raises StartPageCompleted. The
        /// event's Result array holds, in order: state, control, defs, rules container, key value,
        /// shortcuts container, instrument URL and web client kind.
        /// </summary>
        protected void NotifyGetStartResponseCompleted(
             object sender
            ,Exception exception
            ,bool cancelled
            ,IPageResponse startResponse
            ,object userState
            )
        {
            // Every output starts null or at its fallback, so a cancelled or failed call still
            // produces the full eight-entry Result array.
            RenderState state = null;
            IBaseControl control = null;
            IComputablePropertyDefinition[] defs = null;
            IEnumerable<IRule> iRules = null;
            RuleCollection localRules = null;
            string keyValue = null;
            IEnumerable<IShortcutDefinition> iShortcuts = null;
            ICollection<ShortcutDefinition> shortcuts = null;
            string instrumentURL = null;
            // AspForms is the client kind used whenever the reply does not name one that parses.
            WebDataEntryClient webDataEntryClient = WebDataEntryClient.AspForms;

            // error starts as the transport exception. FillNewState replaces it with an
            // ArgumentException when the server reports failure.
            Exception error = exception;
            if (exception == null && !cancelled)
            {
                // null original state: a start reply always builds state from scratch.
                state = FillNewState(null, startResponse, out error, out control, out keyValue);
                // The instrument URL and client kind are read even when FillNewState reported a
                // server failure. Only the reply's type decides whether they are present.
                IHasInstrumentURL hasURL = startResponse as IHasInstrumentURL;
                if (hasURL != null)
                {
                    instrumentURL = hasURL.InstrumentURL;
                    // A missing, empty or unrecognized client name falls back to Generic. TryParse
                    // here is case-sensitive.
                    if (!string.IsNullOrEmpty(hasURL.WebDataEntryClient))
                    {
                        if (!Enum.TryParse(hasURL.WebDataEntryClient, out webDataEntryClient))
                        {
                            webDataEntryClient = WebDataEntryClient.AspForms;
                        }
                    }
                }
                // Definitions, rules and shortcuts are read only when the reply carried a control,
                // so a failed reply or a page without control leaves them null.
                if (control != null)
                {
                    defs = GetComputablePropertyDefinitions(startResponse);
                    iRules = GetDatacontractLocalRules(startResponse);
                    iShortcuts = GetDatacontractShortcutDefinitions(startResponse);
                    // When data-contract results are preferred, the local conversions are skipped.
                    // The containers then carry only the data-contract side, with the local side
                    // null.
                    if (!PreferDataContractResults)
                    {
                        localRules = GetLocalRules(iRules);
                        // Uses the state just built, so the shortcuts' page context belongs to
                        // this same reply.
                        shortcuts = GetShortcutDefinitions(iShortcuts, state);
                    }
                }
            }

            // Any FaultException suppresses StartPageCompleted. Only the two codes below raise
            // LoginRequired; other fault codes produce no notification at all.
            if (error is FaultException)
            {
                FaultException faultException = error as FaultException;
                // string.Equals compares ordinally, so the fault code must match exactly,
                // including case.
                if (faultException.Code.Name.Equals("action_requires_login"))
                {
                    // LoginRequired with no reason marks an action that needs a login. The
                    // refresh-token case below sets Reason, so handlers can tell the two apart.
                    FireLoginRequired(new LoginRequiredEventArgs());
                }
                else if (faultException.Code.Name.Equals("refresh_token_invalid"))
                {
                    FireLoginRequired(new LoginRequiredEventArgs { Reason="refresh_token_invalid"});
                }
            }
            else if (!(error is SecurityAccessDeniedException))
            {
                // Reached for every other outcome, so cancelled and failed start calls still reach
                // the handler. A SecurityAccessDeniedException ends the method with no event at
                // all.
                if (StartPageCompleted != null)
                {
                    // Unlike the page path, the rules and shortcuts containers are always created
                    // here, even when both of their parts are null.
                    StartPageCompleted(sender, new GetDataEntryResponseCompletedEventArgs(new object[] { state, control, defs
                        ,new RulesContainer(iRules, localRules)
                        ,keyValue
                        ,new ShortcutsContainer(iShortcuts, shortcuts)
                        ,instrumentURL
                        ,webDataEntryClient
                        }, error, cancelled, userState));
                }
            }
        }

        private static IEnumerable<IRule> GetDatacontractLocalRules(IPageResponse pageResponse)
        {
            // pageResponse must not be null. A page without IHasGetRules gives null, which
            // GetLocalRules passes through.
            IHasGetRules hasRules = pageResponse.PageItf as IHasGetRules;
            if (hasRules != null)
            {
                return hasRules.GetRules();
            }

            return null;
        }

        /// <summary>
        /// Null in gives null out, so "no rules sent" can be told apart from an empty rule set.
        /// </summary>
        private static RuleCollection GetLocalRules(IEnumerable<IRule> iRules)
        {
            if (iRules == null)
            {
                return null;
            }

            RuleCollection result = new RuleCollection();
            AddLocalRules(result, iRules);
            return result;
        }

        /// <summary>
        /// Walks a rule list in order and appends each converted rule. It serves both the top level
        /// and the two branches of a conditional.
        /// </summary>
        private static void AddLocalRules(RuleCollection target, IEnumerable<IRule> source)
        {
            if (source != null)
            {
                foreach(IRule rule in source)
                {
                    AddLocalRules(target, rule);
                }
            }
        }

        /// <summary>
        /// Only field assignments with a field name and right-hand side, and conditionals with a
        /// condition and then-branch, are converted. Any other rule is dropped silently.
        /// </summary>
        private static void AddLocalRules(RuleCollection rules, IRule rule)
        {
            IFieldAssignment assignment = rule as IFieldAssignment;
            if (assignment != null
              && !string.IsNullOrEmpty(assignment.FieldName)
              && (assignment.GetRightHandSide() != null))
            {
                Expression rightHandSide = ExpressionDataContractConvert.ConvertExpression(assignment.GetRightHandSide());
                // PropertyName is copied without any check. Only FieldName and the right-hand side
                // are required for an assignment to be kept.
                FieldAssignment local = new FieldAssignment {
                    FieldName = assignment.FieldName
                   ,PropertyName = assignment.PropertyName
                   ,RightHandSide = rightHandSide
                };

                rules.Add(local);
            }
            else
            {
                // Tested only when the rule is not a usable assignment. A rule implementing both
                // interfaces with a valid assignment is therefore converted as an assignment.
                IConditionalRule conditionalRule = rule as IConditionalRule;
                if (conditionalRule != null
                    && (conditionalRule.GetCondition() != null)
                    && (conditionalRule.GetThenBranch() != null))
                {
                    Expression condition = ExpressionDataContractConvert.ConvertExpression(conditionalRule.GetCondition());
                    ConditionalRule local = new ConditionalRule { Condition = condition };
                    // Branches are converted recursively into the new rule's own collections. A
                    // null else-branch leaves ElseBranch empty.
                    AddLocalRules(local.ThenBranch, conditionalRule.GetThenBranch());
                    AddLocalRules(local.ElseBranch, conditionalRule.GetElseBranch());

                    // Added after both branches are filled, so nested rules end up inside the
                    // conditional and not in the outer collection.
                    rules.Add(local);
                }
            }
        }

        /// <summary>
        /// Request a new page response from the server.
        /// </summary>
        /// <param name="renderState">Current state.</param>
        /// <param name="action">Action.</param>
        /// <param name="inputControlFields">Optional list of field names that we had set input focus previously.</param>
        /// <param name="features">Client features.</param>
        public void GetPageResponseAsync(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            // Dispatch on the detected version. Unknown, NotSupported and March2013 all fall to
            // the oldest contract. March2014 and June2014 share PageResponseAction4.
            switch (Version)
            {
                // Each case builds the contract shape of that version and hands it to the typed
                // dispatcher, which picks the transport overload by runtime type. A null action
                // makes every builder return null, which the dispatcher ignores, so nothing is
                // sent.
                case ServerVersion.June2016:
                    // renderState is also passed as the userState argument.
                    // NotifyGetPageResponseCompleted casts it back to RenderState and merges the
                    // reply into a copy of its model state.
                    GetPageResponseAsync(CreatePageResponseAction201606(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.March2016:
                    GetPageResponseAsync(CreatePageResponseAction201603(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.November2015:
                    GetPageResponseAsync(CreatePageResponseAction201511(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.June2015:
                    GetPageResponseAsync(CreatePageResponseAction7(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.December2014:
                    GetPageResponseAsync(CreatePageResponseAction6(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.September2014:
                    GetPageResponseAsync(CreatePageResponseAction5(renderState, action, inputControlFields, features, controlID, lockID, preserveRecordLock), renderState);
                    break;
                case ServerVersion.March2014:
                case ServerVersion.June2014:
                    // The version 4 contract has no lock fields, so lockID and preserveRecordLock
                    // are dropped here.
                    GetPageResponseAsync(CreatePageResponseAction4(renderState, action, inputControlFields, features, controlID), renderState);
                    break;
                case ServerVersion.December2013:
                    // From December2013 down, controlID is dropped. For September2013 and older
                    // the features are not sent either.
                    GetPageResponseAsync(CreatePageResponseAction3(renderState, action, inputControlFields, features), renderState);
                    break;
                case ServerVersion.September2013:
                    GetPageResponseAsync(CreatePageResponseAction2(renderState, action, inputControlFields, null), renderState);
                    break;
                default:
                    GetPageResponseAsync(CreatePageResponseAction(renderState, action, inputControlFields, null), renderState);
                    break;
            }
        }

        /// <summary>
        /// Request a new page response from the server.
        /// </summary>
        /// <param name="renderState">Current state.</param>
        /// <param name="actions">Actions.</param>
        /// <param name="features">Client features.</param>
        /// <param name="inputControlFields">Optional list of field names that we had set input focus previously.</param>
        public void GetPageResponseAsync(RenderState renderState, IList<Action> actions, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            // Same version table as the single-action overload. This overload passes features for
            // every version.
            switch (Version)
            {
                case ServerVersion.June2016:
                    // When the list holds exactly one action, each list builder falls back to its
                    // single-action builder. A one-item list can therefore still produce a
                    // dedicated navigation or setting contract.
                    GetPageResponseAsync(CreatePageResponseAction201606(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.March2016:
                    GetPageResponseAsync(CreatePageResponseAction201603(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.November2015:
                    GetPageResponseAsync(CreatePageResponseAction201511(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.June2015:
                    GetPageResponseAsync(CreatePageResponseAction7(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.December2014:
                    GetPageResponseAsync(CreatePageResponseAction6(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.September2014:
                    GetPageResponseAsync(CreatePageResponseAction5(renderState, actions, features, controlID, lockID, preserveRecordLock, inputControlFields), renderState);
                    break;
                case ServerVersion.March2014:
                case ServerVersion.June2014:
                    // As in the single-action overload, version 4 gets no lock ID or record-lock
                    // flag.
                    GetPageResponseAsync(CreatePageResponseAction4(renderState, actions, features, controlID, inputControlFields), renderState);
                    break;
                case ServerVersion.December2013:
                    GetPageResponseAsync(CreatePageResponseAction3(renderState, actions, features, inputControlFields), renderState);
                    break;
                case ServerVersion.September2013:
                    GetPageResponseAsync(CreatePageResponseAction2(renderState, actions, features, inputControlFields), renderState);
                    break;
                default:
                    // A null list makes the builder return null, and nothing is sent. In this
                    // oldest builder an empty list sends a multi action with no actions.
                    GetPageResponseAsync(CreatePageResponseAction(renderState, actions, features, inputControlFields), renderState);
                    break;
            }
        }

        /// <summary>
        /// Create the appropriate SelectRecordAction based on the server version.
        /// </summary>
        /// <param name="fieldName">Name of the key field.</param>
        /// <param name="externalFields">Contains the previous state of the key fields.</param>
        /// <param name="inputControlFields">Contains all input control field names.</param>
        public static SelectRecordAction CreateSelectRecordAction(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            // Always builds the oldest contract regardless of Version. CreateISelectRecordAction
            // picks the matching one.
            SelectRecordAction result = new SelectRecordAction() { FieldName = fieldName };
            // Each SelectRecordAction builder fills the same three members the same way: model
            // state, filtered answers from CreateInterviewData, and the external key fields
            // converted by DataContractConvert. Only the contract class differs.
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Returns the interface, so callers need not know which version was chosen. While Version
        /// is still Unknown, the result equals that of CreateSelectRecordAction.
        /// </summary>
        public ISelectRecordAction CreateISelectRecordAction(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            // Same version mapping as GetPageResponseAsync. Unknown, NotSupported and March2013
            // get the oldest SelectRecordAction.
            switch (Version)
            {
                case ServerVersion.June2016:
                    return CreateSelectRecordAction201606(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.March2016:
                    return CreateSelectRecordAction201603(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.November2015:
                    return CreateSelectRecordAction201511(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.June2015:
                    return CreateSelectRecordAction7(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.December2014:
                    return CreateSelectRecordAction6(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.September2014:
                    return CreateSelectRecordAction5(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.March2014:
                case ServerVersion.June2014:
                    return CreateSelectRecordAction4(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.December2013:
                    return CreateSelectRecordAction3(renderState, fieldName, externalFields, inputControlFields);
                case ServerVersion.September2013:
                    return CreateSelectRecordAction2(renderState, fieldName, externalFields, inputControlFields);
                default:
                    return CreateSelectRecordAction(renderState, fieldName, externalFields, inputControlFields);
            }
        }

        /// <summary>
        /// Built only for September2013 servers.
        /// </summary>
        private static SelectRecordAction2 CreateSelectRecordAction2(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction2 result = new SelectRecordAction2() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built only for December2013 servers.
        /// </summary>
        private static SelectRecordAction3 CreateSelectRecordAction3(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction3 result = new SelectRecordAction3() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for March2014 and June2014 servers.
        /// </summary>
        private static SelectRecordAction4 CreateSelectRecordAction4(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction4 result = new SelectRecordAction4() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for September2014 servers.
        /// </summary>
        private static SelectRecordAction5 CreateSelectRecordAction5(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction5 result = new SelectRecordAction5() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for December2014 servers.
        /// </summary>
        private static SelectRecordAction6 CreateSelectRecordAction6(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction6 result = new SelectRecordAction6() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for June2015 servers.
        /// </summary>
        private static SelectRecordAction7 CreateSelectRecordAction7(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction7 result = new SelectRecordAction7() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for November2015 servers.
        /// </summary>
        private static SelectRecordAction201511 CreateSelectRecordAction201511(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction201511 result = new SelectRecordAction201511() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for March2016 servers.
        /// </summary>
        private static SelectRecordAction201603 CreateSelectRecordAction201603(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction201603 result = new SelectRecordAction201603() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Built for June2016 servers, the newest known version.
        /// </summary>
        private static SelectRecordAction201606 CreateSelectRecordAction201606(RenderState renderState, string fieldName, IEnumerable<IFieldData> externalFields, IEnumerable<string> inputControlFields)
        {
            SelectRecordAction201606 result = new SelectRecordAction201606() { FieldName = fieldName };
            result.State = CreateInterviewState(renderState);
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.Fields = DataContractConvert.ToFieldDataList(externalFields);
            return result;
        }

        /// <summary>
        /// Create a new request for a new page.
        /// </summary>
        /// <param name="renderState">Current state.</param>
        /// <param name="action">GUI action causing new request.</param>
        /// <param name="inputControlFields">Contains all input control field names.</param>
        public static PageResponseAction CreatePageResponseAction(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null)
        {
            // Stays null when action is null. The typed dispatcher then sends nothing.
            PageResponseAction result = null;
            if (action != null)
            {
                // Dedicated contract types exist for the listed kinds. Every other kind is wrapped
                // as a single converted action in a MultiPageAction, which also carries the client
                // features.
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        // The cast relies on Kind matching the runtime class of the action. A
                        // SetLanguage kind on another class throws InvalidCastException. The same
                        // holds for the SetParallel and SetDeviceFeatures casts.
                        result = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SetLanguageAction() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SetParallelAction() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        // The action's own Features value is copied directly. The separate
                        // features parameter is used only in the multi-action branch.
                        result = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.SetDeviceFeaturesAction() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        // Navigation actions carry no payload beyond the state and answers set
                        // after the switch.
                        result = new GoToNextPageAction();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction();
                        break;
                    default:
                        MultiPageAction resultMP = new MultiPageAction();
                        // The converter receives null for its second and third arguments, here and
                        // in every other single-action builder.
                        resultMP.Actions = new Runtime.DataContract.Common.EventHandling.Action[]{ ActionDataContractConvert.Convert(action, null, null)};
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        result = resultMP;
                        break;
                }

                // Set after the switch so every branch carries state and answers. A null action
                // returns null without touching renderState.
                result.State = CreateInterviewState(renderState);
                // CreateInterviewData filters the answers by route status, answer state and
                // inputControlFields, so not every field of renderState is sent.
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            }

            return result;
        }

        /// <summary>
        /// Same shape as the oldest builder, with the version 2 classes. GetPageResponseAsync
        /// passes null features for September2013, so this multi action then carries no Features.
        /// </summary>
        public static PageResponseAction2 CreatePageResponseAction2(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null)
        {
            PageResponseAction2 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction2() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction2() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction2() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        result = new GoToNextPageAction2();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction2();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction2();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction2();
                        break;
                    default:
                        MultiPageAction2 resultMP = new MultiPageAction2();
                        resultMP.Actions = new Action2[] { ActionDataContractConvert.Convert2(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            }

            return result;
        }

        /// <summary>
        /// Version 3 builder, used for December2013. Its structure matches version 2, and it
        /// receives the caller's features from both page overloads.
        /// </summary>
        public static PageResponseAction3 CreatePageResponseAction3(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null)
        {
            PageResponseAction3 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction3() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction3() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction3() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        result = new GoToNextPageAction3();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction3();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction3();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction3();
                        break;
                    default:
                        MultiPageAction3 resultMP = new MultiPageAction3();
                        resultMP.Actions = new Action3[] { ActionDataContractConvert.Convert3(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            }

            return result;
        }

        /// <summary>
        /// Version 4 builder, chosen for both March2014 and June2014 servers.
        /// </summary>
        public static PageResponseAction4 CreatePageResponseAction4(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null)
        {
            PageResponseAction4 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction4() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction4() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction4() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        result = new GoToNextPageAction4();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction4();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction4();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction4();
                        break;
                    default:
                        MultiPageAction4 resultMP = new MultiPageAction4();
                        resultMP.Actions = new Action4[] { ActionDataContractConvert.Convert4(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        // From version 4 on, only the multi-action branch carries ControlID. The
                        // dedicated navigation and setting actions never send it.
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            }

            return result;
        }

        /// <summary>
        /// Version 5 builder, used for September2014 servers.
        /// </summary>
        public static PageResponseAction5 CreatePageResponseAction5(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction5 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction5() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction5() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction5() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        result = new GoToNextPageAction5();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction5();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction5();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction5();
                        break;
                    default:
                        MultiPageAction5 resultMP = new MultiPageAction5();
                        // Version 5 reuses the version 4 action converter.
                        resultMP.Actions = new Action4[] { ActionDataContractConvert.Convert4(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                // From version 5 on, lock ID and record-lock preservation are sent with every
                // action kind, not only the multi-action one.
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// Version 6 builder, used for December2014 servers.
        /// </summary>
        public static PageResponseAction6 CreatePageResponseAction6(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction6 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction6() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction6() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction6() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.NextPage:
                        result = new GoToNextPageAction6();
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction6();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction6();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction6();
                        break;
                    default:
                        MultiPageAction6 resultMP = new MultiPageAction6();
                        // Version 6 pairs with the Action5 converter; the contract and converter
                        // numbers differ by one from here on.
                        resultMP.Actions = new Action5[] { ActionDataContractConvert.Convert5(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// Version 7 builder, used for June2015 servers.
        /// </summary>
        public static PageResponseAction7 CreatePageResponseAction7(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction7 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction7() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction7() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction7() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    // From version 7 on, GoToNextPage has no dedicated case, so it goes through
                    // the multi-action default branch with features and ControlID.
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction7();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction7();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction7();
                        break;
                    default:
                        MultiPageAction7 resultMP = new MultiPageAction7();
                        resultMP.Actions = new Action6[] { ActionDataContractConvert.Convert6(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// November2015 builder. It has the same case list as version 7, so next-page navigation
        /// goes through the multi-action branch.
        /// </summary>
        public static PageResponseAction201511 CreatePageResponseAction201511(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction201511 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction201511() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction201511() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction201511() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction201511();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction201511();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction201511();
                        break;
                    default:
                        MultiPageAction201511 resultMP = new MultiPageAction201511();
                        resultMP.Actions = new Action201511[] { ActionDataContractConvert.Convert201511(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// March2016 builder. Its case list and its lock handling match the November2015 builder.
        /// </summary>
        public static PageResponseAction201603 CreatePageResponseAction201603(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction201603 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction201603() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction201603() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction201603() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction201603();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction201603();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction201603();
                        break;
                    default:
                        MultiPageAction201603 resultMP = new MultiPageAction201603();
                        resultMP.Actions = new Action201603[] { ActionDataContractConvert.Convert201603(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }

                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// June2016 builder, the one CurrentServerVersion selects.
        /// </summary>
        public static PageResponseAction201606 CreatePageResponseAction201606(RenderState renderState, Action action, IEnumerable<string> inputControlFields, ClientFeatures features = null, string controlID = null, string lockID = null, bool preserveRecordLock = false)
        {
            PageResponseAction201606 result = null;
            if (action != null)
            {
                switch (action.Kind)
                {
                    case ActionKind.SetLanguage:
                        result = new SetLanguageAction201606() { LanguageName = ((SetLanguageAction)action).Language.TypedValue };
                        break;
                    case ActionKind.SetParallel:
                        result = new SetParallelAction201606() { ParallelName = ((SetParallelAction)action).Parallel.TypedValue };
                        break;
                    case ActionKind.SetDeviceFeatures:
                        result = new SetDeviceFeaturesAction201606() { Features = ((SetDeviceFeaturesAction)action).Features };
                        break;
                    case ActionKind.PreviousPage:
                        result = new GoToPreviousPageAction201606();
                        break;
                    case ActionKind.FirstPage:
                        result = new GoToFirstPageAction201606();
                        break;
                    case ActionKind.LastPage:
                        result = new GoToEndPageAction201606();
                        break;
                    default:
                        MultiPageAction201606 resultMP = new MultiPageAction201606();
                        resultMP.Actions = new Action201606[] { ActionDataContractConvert.Convert201606(action, null, null) };
                        if (features != null)
                        {
                            resultMP.Features = features.ToDictionary();
                        }
                        resultMP.ControlID = controlID;
                        result = resultMP;
                        break;
                }
                result.State = CreateInterviewState(renderState);
                result.InterviewData = CreateInterviewData(renderState, inputControlFields);
                result.LockID = lockID;
                result.PreserveRecordLock = preserveRecordLock;
            }

            return result;
        }

        /// <summary>
        /// Newest contract tested first. An unrecognized type or null sends nothing and raises no
        /// PageCompleted.
        /// </summary>
        public void GetPageResponseAsync(IPageResponseAction action, RenderState userState)
        {
            if (action is PageResponseAction201606)
            {
                // The as cast cannot give null here, because the is test just succeeded. The same
                // holds for every branch below.
                GetPageResponseAsync(action as PageResponseAction201606, userState);
            }
            else if (action is PageResponseAction201603)
            {
                GetPageResponseAsync(action as PageResponseAction201603, userState);
            }
            else if (action is PageResponseAction201511)
            {
                GetPageResponseAsync(action as PageResponseAction201511, userState);
            }
            else if (action is PageResponseAction7)
            {
                GetPageResponseAsync(action as PageResponseAction7, userState);
            }
            else if (action is PageResponseAction6)
            {
                GetPageResponseAsync(action as PageResponseAction6, userState);
            }
            else if (action is PageResponseAction5)
            {
                GetPageResponseAsync(action as PageResponseAction5, userState);
            }
            else if (action is PageResponseAction4)
            {
                GetPageResponseAsync(action as PageResponseAction4, userState);
            }
            else if (action is PageResponseAction3)
            {
                GetPageResponseAsync(action as PageResponseAction3, userState);
            }
            else if (action is PageResponseAction2)
            {
                GetPageResponseAsync(action as PageResponseAction2, userState);
            }
            else if (action is PageResponseAction)
            {
                GetPageResponseAsync(action as PageResponseAction, userState);
            }
        }

        /// <summary>
        /// Merges a page reply into a copy of the caller's state, passed as userState, and raises
        /// PageCompleted. The result array has the same order as the start event.
        /// </summary>
        protected void NotifyGetPageResponseCompleted(object sender, Exception exception, bool cancelled, PritaNor.Blaise.Runtime.DataContract.DataEntry2.IPageResponse pageResponse, object userState)
        {
            // The same outputs as the start path, plus separate container variables, because here
            // the containers are created only when their parts exist.
            RenderState state = null;
            IBaseControl control = null;
            IComputablePropertyDefinition[] defs = null;
            IEnumerable<IRule> iRules = null;
            RuleCollection localRules = null;
            RulesContainer rules = null;
            string keyValue = null;
            IEnumerable<IShortcutDefinition> iShortcuts = null;
            ICollection<ShortcutDefinition> shortcuts = null;
            ShortcutsContainer shortcutsContainer = null;

            // Starts as the transport exception. FillNewState overwrites it with null on success,
            // or with an ArgumentException when the server reports failure.
            Exception error = exception;
            string instrumentURL = null;
            WebDataEntryClient webDataEntryClient = WebDataEntryClient.AspForms;
            if (exception == null && !cancelled)
            {
                // userState must be a RenderState or null; any other type makes this cast throw.
                state = FillNewState((RenderState)userState, pageResponse, out error, out control, out keyValue);
                // Client kind parsing works as in the start path: a case-sensitive TryParse with
                // AspForms as the fallback.
                IHasInstrumentURL hasURL = pageResponse as IHasInstrumentURL;
                if (hasURL != null)
                {
                    instrumentURL = hasURL.InstrumentURL;
                    instrumentURL = hasURL.InstrumentURL;
                    if (!string.IsNullOrEmpty(hasURL.WebDataEntryClient))
                    {
                        if (!Enum.TryParse(hasURL.WebDataEntryClient, out webDataEntryClient))
                        {
                            webDataEntryClient = WebDataEntryClient.AspForms;
                        }
                    }
                }
                if (control != null)
                {
                    // Definitions, rules and shortcuts are read only when a control came back. A
                    // failed or cancelled reply leaves all of them null.
                    defs = GetComputablePropertyDefinitions(pageResponse);
                    iRules = GetDatacontractLocalRules(pageResponse);
                    iShortcuts = GetDatacontractShortcutDefinitions(pageResponse);
                    if (!PreferDataContractResults)
                    {
                        localRules = GetLocalRules(iRules);
                        shortcuts = GetShortcutDefinitions(iShortcuts, state);
                    }
                    // Unlike the start path, containers stay null when the page sent no rules or
                    // shortcuts.
                    if (iRules != null)
                    {
                        rules = new RulesContainer(iRules, localRules);
                    }
                    if (iShortcuts != null)
                    {
                        shortcutsContainer = new ShortcutsContainer(iShortcuts, shortcuts);
                    }
                }
            }

            // Any FaultException suppresses PageCompleted. Only the two known codes raise
            // LoginRequired.
            if (error is FaultException)
            {
                FaultException faultException = error as FaultException;
                if (faultException.Code.Name.Equals("action_requires_login"))
                {
                    FireLoginRequired(new LoginRequiredEventArgs());
                }
                else if (faultException.Code.Name.Equals("refresh_token_invalid"))
                {
                    FireLoginRequired(new LoginRequiredEventArgs { Reason="refresh_token_invalid"});
                }
            }
            else if (PageCompleted != null)
            {
                // Unlike the start path, there is no SecurityAccessDeniedException test here, so
                // that exception reaches PageCompleted as Error. userState is forwarded unchanged,
                // so handlers see the caller's original RenderState beside the new state in
                // Result[0].
                PageCompleted(sender, new GetDataEntryResponseCompletedEventArgs(new object[] { state, control, defs, rules, keyValue, shortcutsContainer, instrumentURL, webDataEntryClient }, error, cancelled, userState));
            }
        }

        /// <summary>
        /// Initiate the process of searching in the external datamodel for matching records.
        /// </summary>
        /// <param name="state">Current interview state.</param>
        /// <param name="datamodelName">Name of the datamodel to read records from.</param>
        /// <param name="dataName">Name of the data to read records from.</param>
        /// <param name="activeKey">Name of the currently active key.</param>
        /// <param name="searchTerm">Search term for the current key.</param>
        /// <param name="maxResults">Maximum number of records to return..</param>
        /// <param name="startIndex">Optional starting index, to request a lowerlimited number of components.</param>
        /// <param name="fieldFilter">Set of field names to return.</param>
        /// <param name="userState">The userState is passed to the handler of OnDataRowsResponseCompleted, for convenience.</param>
        public void GetSearchResult(LayoutModelState state, string datamodelName, string dataName, string activeKey, string searchTerm, int maxResults, int? startIndex, IEnumerable<string> fieldFilter, object userState)
        {
            // A null state is allowed here: CopyModelState skips a null source, so the request
            // gets an InterviewState with every member at its default.
            ReadExternalRecordsAction action = new ReadExternalRecordsAction();
            // Only model state is sent. No answers go with a search request.
            action.State = CreateInterviewState(state);
            action.DataFileName = dataName;
            action.DatamodelFileName = datamodelName;
            // maxResults is sent as given. No lower bound is applied here, so 0 or a negative
            // number reaches the server unchanged.
            action.MaxResults = maxResults;
            // A null start index leaves the paging start to the server.
            action.StartIndex = startIndex;
            action.FieldFilter = fieldFilter;
            // The search term travels as the key value of the named active key.
            action.SearchKey = new KeyValueKey() { ActiveKeyName = activeKey, KeyValue = searchTerm };

            // Results are delivered later through DataRowsResponseCompleted.
            GetDataRowsResponseAsync(action, userState);
        }

        /// <summary>
        /// dataRowsResponse is read only when the call was not cancelled and raised no transport
        /// error. Otherwise it is never touched and may be null.
        /// </summary>
        protected void NotifyGetDataRowsResponseCompleted(object sender, Exception exception, bool cancelled, PritaNor.Blaise.Runtime.DataContract.DataEntry2.DataRowsResponse dataRowsResponse, object userState)
        {
            ISearchResult result = null;
            Exception error = exception;
            if (!cancelled && (exception == null))
            {
                // A non-Ok server result becomes an ArgumentException carrying the server's
                // message, and the search result stays null.
                if (dataRowsResponse.Result.Result == ResultCode.Ok)
                {
                    // SearchResultConvert turns the reply's rows into the ISearchResult placed in
                    // Result[0].
                    result = SearchResultConvert.ExtractSearchResult(dataRowsResponse);
                }
                else
                {
                    error = new ArgumentException(dataRowsResponse.Result.ErrorMessage);
                }
            }

            // Raised on every outcome, including cancellation and transport errors.
            if (DataRowsResponseCompleted != null)
            {
                DataRowsResponseCompleted(sender, new GetDataEntryResponseCompletedEventArgs(new object[] { result }, error, cancelled, userState));
            }
        }

        /// <summary>
        /// Request the server to release the session.
        /// </summary>
        /// <param name="renderState">Current interview state.</param>
        /// <param name="userState">A userState to pass with the request.</param>
        public void InterruptSession(RenderState renderState, object userState, string lockID)
        {
            // September2014 and later get CloseSessionAction2 with the lock ID. Older servers get
            // no lock ID.
            if (IsAtLeast(Version, ServerVersion.September2014))
            {
                CloseSessionAction2 action = new CloseSessionAction2();
                action.State = CreateInterviewState(renderState);
                action.LockID = lockID;
                GetVoidResponseAsync(action, userState);
            }
            else
            {
                CloseSessionAction action = new CloseSessionAction();
                action.State = CreateInterviewState(renderState);
                GetVoidResponseAsync(action, userState);
            }
        }

        protected void NotifyGetVoidResponseCompleted(object sender, Exception exception, bool cancelled, VoidResponse voidResponse, object userState)
        {
            Exception error = exception;
            if (!cancelled && (exception == null))
            {
                // Only UniqueKeyError is turned into an error. Every other result code is reported
                // as success.
                if (voidResponse.Result.Result == ResultCode.UniqueKeyError)
                {
                    error = new ArgumentException(voidResponse.Result.ErrorMessage);
                }
            }

            if (VoidResponseCompleted != null)
            {
                // Raised on every outcome. Result is empty because a void call returns nothing but
                // its status.
                VoidResponseCompleted(sender, new GetDataEntryResponseCompletedEventArgs(new object[] { }, error, cancelled, userState));
            }
        }

        public void SendVoidResponseAsync(RenderState renderState, Action action)
        {
            // Before June2016 the call does nothing and raises no event. A non-dial action yields
            // a null request.
            if (IsAtLeast(Version, ServerVersion.June2016))
            {
                // A non-dial action gives a null request, which is still passed to the abstract
                // transport overload with a null userState.
                SendVoidResponseAsync(CreateVoidResponseAction(renderState, action), null);
            }
        }

        public void GetStreamResponseAsync(RenderState renderState, Action action, IEnumerable<string> inputControlFields, object userState)
        {
            // Before June2015 nothing is sent and StreamResponseCompleted is never raised.
            if (IsAtLeast(Version, ServerVersion.June2015))
            {
                // A non-print action gives a null request, which is still passed to the abstract
                // transport overload.
                GetStreamResponseAsync(CreateStreamResponseAction(renderState, action, inputControlFields), userState);
            }
        }

        public static StreamResponse CreateStreamResponseAction(RenderState renderState, Action action, IEnumerable<string> inputControlFields)
        {
            StreamResponse result = null;
            // Only print actions produce a request. Any other action gives null.
            if (action is PrintAction)
            {
                PrintAction printAction = action as PrintAction;
                // Each print option is read through TypedValue, so every option property on the
                // print action must be non-null.
                PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PrintAction resultPrint = new PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.PrintAction();
                resultPrint.State = CreateInterviewState(renderState);
                resultPrint.InterviewData = CreateInterviewData(renderState, inputControlFields);
                resultPrint.LayoutSetGroup = printAction.LayoutSetGroup.TypedValue;
                resultPrint.LayoutSet = printAction.LayoutSet.TypedValue;
                resultPrint.Language = printAction.Language.TypedValue;
                resultPrint.Style = printAction.Style.TypedValue;
                resultPrint.DataEntrySettings = printAction.DataEntrySettings.TypedValue;
                // Paper orientation, size and page range are mapped by member name. A layout value
                // without a same-named contract member makes Enum.Parse throw.
                resultPrint.Orientation = (PaperOrientation) Enum.Parse(typeof(PaperOrientation), Enum.GetName(typeof(PritaNor.Blaise.Layout.Types.PaperOrientation), printAction.Orientation.TypedValue));
                resultPrint.PaperSize = (PaperSize) Enum.Parse(typeof(PaperSize), Enum.GetName(typeof(PritaNor.Blaise.Layout.Types.PaperSize), printAction.PaperSize.TypedValue));
                // The four include flags are copied one to one from their typed values.
                resultPrint.IncludeKeyParallel = printAction.IncludeKeyParallel.TypedValue;
                resultPrint.IncludeMainParallel = printAction.IncludeMainParallel.TypedValue;
                resultPrint.IncludeParallels = printAction.IncludeParallels.TypedValue;
                resultPrint.IncludeCurrentParallel = printAction.IncludeCurrentParallel.TypedValue;
                resultPrint.PageRange = (PageRange) Enum.Parse(typeof(PageRange), Enum.GetName(typeof(PritaNor.Blaise.Layout.Types.PageRange), printAction.PageRange.TypedValue));

                // The culture is taken from the calling thread when the request is built, not from
                // the interview language.
                resultPrint.CultureID = Thread.CurrentThread.CurrentCulture.Name;
                resultPrint.OutputFileName = printAction.OutputFileName.TypedValue;
                resultPrint.SuccessMessageKey = printAction.SuccessMessageKey.TypedValue;
                result = resultPrint;
            }
            return result;
        }

        /// <summary>
        /// Only DialNumberAction maps to a void request. The result carries model state but no
        /// answers, because no InterviewData is set.
        /// </summary>
        public static VoidResponseAction201606 CreateVoidResponseAction(RenderState renderState, Action action)
        {
            VoidResponseAction201606 result = null;
            if (action is DialNumberAction)
            {
                DialNumberAction dialNumberAction = action as DialNumberAction;
                DialNumberAction201606 resultDial = new DialNumberAction201606();
                resultDial.State = CreateInterviewState(renderState);
                resultDial.Interviewer = dialNumberAction.Interviewer.TypedValue;
                resultDial.Number = dialNumberAction.Number.TypedValue;
                resultDial.AdditionalInfo = dialNumberAction.AdditionalInfo.TypedValue;

                result = resultDial;
            }
            return result;
        }

        protected void NotifyGetStreamResponseCompleted(object sender, Exception exception, bool cancelled, IStreamResponse streamResponse, object userState)
        {
            Exception error = exception;
            byte[] streamData = null;
            string fileName = null;
            string successMessage = null;
            if (!cancelled && (exception == null))
            {
                // The stream response must also implement IPageResponse, or this cast throws.
                if (((IPageResponse)streamResponse).GetResult().IsSucceeded)
                {
                    streamData = streamResponse.StreamData;
                    fileName = streamResponse.OutputFileName;
                    successMessage = streamResponse.SuccessMessage;
                }
                else
                {
                    // On failure no data, file name or message is passed. Only the
                    // ArgumentException carries the server text.
                    error = new ArgumentException(((IPageResponse)streamResponse).GetResult().ErrorMessage);
                }
            }

            if (StreamResponseCompleted != null)
            {
                // Result always has three entries. All of them stay null on failure or
                // cancellation.
                StreamResponseCompleted(sender, new GetDataEntryResponseCompletedEventArgs(new Object[] { streamData, fileName, successMessage }, error, cancelled, userState));
            }
        }

        private static InterviewState CreateInterviewState(RenderState state)
        {
            // renderState must not be null.
            return CreateInterviewState(state.LayoutModelState);
        }

        /// <summary>
        /// A null model state gives an InterviewState with default members, because CopyModelState
        /// skips a null source.
        /// </summary>
        private static InterviewState CreateInterviewState(LayoutModelState state)
        {
            InterviewState result = new InterviewState();

            CopyModelState(state, result);

            return result;
        }

        /// <summary>
        /// Builds the answers part of a request from renderState.Fields. It sends only fields whose
        /// route status or answer state matters, plus the names of checks that are still
        /// suppressed.
        /// </summary>
        private static InterviewData CreateInterviewData(RenderState renderState, IEnumerable<string> inputControlFields) 
        {
            InterviewData result = new InterviewData();

            List<FieldDataEx> fields = new List<FieldDataEx>();

            // NOTE: inputControlFields is referring to input values that were set during previous experimental renderings,
            // so the answers are the last state of the main instrument (not the last state of the experimental rendering(s)).
            // Otherwise, we would always want to send all known answers along.
            foreach (DataField field in renderState.Fields)
            {
                bool send = false;
                // Hidden, inactive and required fields always go along so the server sees their
                // route status. Other fields are filtered below.
                switch (field.RouteStatus)
                {
                    case RouteStatus.Keep:
                    case RouteStatus.OffRoute:
                    case RouteStatus.Ask:
                        {
                            // These fields should pass the status property, even when not otherwise needed (let server decide).
                            send = true;
                            break;
                        }
                    default:
                        {
                            // A null list sends every answered or visited field. Otherwise a field
                            // must be listed; names are matched case-insensitively. Example: with
                            // list {"Age"} an answered field "age" is sent, while an answered
                            // "Name" is not.
                            if ((inputControlFields == null) || inputControlFields.Contains(field.Name, StringComparer.OrdinalIgnoreCase))
                            {
                                // These fields should pass the answer state, but only if they are needed (to reduce size of HTTP-request).
                                // So we pass controls with answers, or controls that were visited (it doesn't matter if the field gets passed back
                                // with or without answer - it's just for commit-logic, so the last one has prio).
                                send = (field.AnswerStatus != AnswerStatus.Empty) || field.IsVisited;
                            }
                            break;
                        }
                }

                if (send) 
                {
                    FieldDataEx data = new FieldDataEx();
                    // The field type comes from the field's current data value. The same type
                    // converts the answer, so name, type and answer stay consistent.
                    data.BasicFieldDefinition = new PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition.BasicFieldDefinition(field.Name, DataContractConvert.ToFieldDefinitionType(field.DataValue.DataType));
                    data.Answer = DataContractConvert.DataValueToAnswerValue(field.DataValue, data.BasicFieldDefinition.FieldType);

                    // Property values are converted with the type of each property's own value,
                    // not the field's type.
                    if (field.HasFieldProperties)
                    {
                        List<FieldPropertyData> propertyAnswers = new List<FieldPropertyData>();
                        foreach (FieldProperty property in field.FieldProperties)
                        {
                            FieldPropertyData p = new FieldPropertyData
                            {
                                Name = property.Name,
                                Value = DataContractConvert.DataValueToAnswerValue(property.DataValue, DataContractConvert.ToFieldDefinitionType(property.DataValue.DataType))
                            };
                            propertyAnswers.Add(p);
                        }
                        data.FieldPropertyValues = propertyAnswers;
                    }

                    fields.Add(data);
                }
            }
            // Set even when no field qualified, which gives an empty collection rather than null.
            result.Fields = new FieldDataExCollection { FieldData = fields };

            List<string> suppressedChecks = new List<string>();
            // Only checks still marked suppressed are sent by name. Unsuppressed entries are left
            // out, not sent as false.
            foreach (UpdateCheck check in renderState.SuppressedChecks)
            {
                if (check.IsSuppressed)
                {
                    suppressedChecks.Add(check.Name);
                }
            }
            // Set even when empty, so every request lists the checks the client still suppresses,
            // possibly none.
            result.SuppressedChecks = suppressedChecks;

            return result;
        }

        private static PageResponseAction CreatePageResponseAction(RenderState renderState, IList<Action> actions, ClientFeatures features, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            // A single action goes through the single-action builder so it can use a dedicated
            // contract type. Zero actions yield a multi action with an empty list.
            if (actions.Count == 1)
            {
                return CreatePageResponseAction(renderState, actions[0], inputControlFields, features);
            }

            List<Runtime.DataContract.Common.EventHandling.Action> runtimeActions = new List<Runtime.DataContract.Common.EventHandling.Action>();
            foreach(Action action in actions)
            {
                Runtime.DataContract.Common.EventHandling.Action runtimeAction = ActionDataContractConvert.Convert(action, null, null);
                // Actions the converter cannot map are skipped; in this oldest overload they are
                // never sent as null.
                if (runtimeAction != null)
                {
                    runtimeActions.Add(runtimeAction);
                }
            }

            // Like the oldest single-action contract, this multi action has no ControlID, no lock
            // ID and no lock flag.
            MultiPageAction result = new MultiPageAction { Actions = runtimeActions };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// From version 2 on, the whole list goes to the converter in one call. Whether unmappable
        /// actions are skipped then depends on ActionDataContractConvert, not on this method.
        /// </summary>
        private static PageResponseAction2 CreatePageResponseAction2(RenderState renderState, IList<Action> actions, ClientFeatures features, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction2(renderState, actions[0], inputControlFields, features);
            }

            MultiPageAction2 result = new MultiPageAction2 { Actions = ActionDataContractConvert.Convert2(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// List builder used for December2013 servers.
        /// </summary>
        private static PageResponseAction3 CreatePageResponseAction3(RenderState renderState, IList<Action> actions, ClientFeatures features, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction3(renderState, actions[0], inputControlFields, features);
            }

            MultiPageAction3 result = new MultiPageAction3 { Actions = ActionDataContractConvert.Convert3(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// Version 4 list builder. controlID is set on the multi action, with no lock data.
        /// </summary>
        private static PageResponseAction4 CreatePageResponseAction4(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction4(renderState, actions[0], inputControlFields, features, controlID);
            }

            MultiPageAction4 result = new MultiPageAction4 { Actions = ActionDataContractConvert.Convert4(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// Version 5 list builder. Like the single-action version, it reuses the version 4
        /// converter and adds the lock ID and flag.
        /// </summary>
        private static PageResponseAction5 CreatePageResponseAction5(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction5(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction5 result = new MultiPageAction5 { Actions = ActionDataContractConvert.Convert4(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// Version 6 list builder, using the Action5 converter.
        /// </summary>
        private static PageResponseAction6 CreatePageResponseAction6(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction6(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction6 result = new MultiPageAction6 { Actions = ActionDataContractConvert.Convert5(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// Version 7 list builder, using the Action6 converter.
        /// </summary>
        private static PageResponseAction7 CreatePageResponseAction7(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction7(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction7 result = new MultiPageAction7 { Actions = ActionDataContractConvert.Convert6(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// List builder used for November2015 servers.
        /// </summary>
        private static PageResponseAction201511 CreatePageResponseAction201511(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction201511(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction201511 result = new MultiPageAction201511 { Actions = ActionDataContractConvert.Convert201511(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// List builder used for March2016 servers.
        /// </summary>
        private static PageResponseAction201603 CreatePageResponseAction201603(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction201603(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction201603 result = new MultiPageAction201603 { Actions = ActionDataContractConvert.Convert201603(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// List builder used for June2016 servers.
        /// </summary>
        private static PageResponseAction201606 CreatePageResponseAction201606(RenderState renderState, IList<Action> actions, ClientFeatures features, string controlID, string lockID, bool preserveRecordLock, IEnumerable<string> inputControlFields)
        {
            if (actions == null)
            {
                return null;
            }

            if (actions.Count == 1)
            {
                return CreatePageResponseAction201606(renderState, actions[0], inputControlFields, features, controlID, lockID, preserveRecordLock);
            }

            MultiPageAction201606 result = new MultiPageAction201606 { Actions = ActionDataContractConvert.Convert201606(actions, null, null) };
            result.InterviewData = CreateInterviewData(renderState, inputControlFields);
            result.State = CreateInterviewState(renderState);
            result.ControlID = controlID;
            result.LockID = lockID;
            result.PreserveRecordLock = preserveRecordLock;
            if (features != null)
            {
                result.Features = features.ToDictionary();
            }
            return result;
        }

        /// <summary>
        /// Copy an instrument's settings to a corresponding RenderState.
        /// </summary>
        private static void CopyInstrumentSettings(IInstrumentSettings instrumentSettings, RenderState target)
        {
            // Null settings leave the target untouched.
            if (instrumentSettings == null)
            {
                return;
            }

            if (instrumentSettings.Languages != null)
            {
                // Each list is cleared only when the server sent that list. A missing list keeps
                // what the state already had. CopyModelState shares these lists by reference, so
                // clearing here also empties the original state's list.
                target.LayoutModelState.LanguageInfo.Clear();
                foreach(Language language in instrumentSettings.Languages)
                {
                    // Each language is copied member by member into a new LanguageInfo; the server
                    // objects are not kept.
                    target.LayoutModelState.LanguageInfo.Add(new LanguageInfo
                    { 
                        CultureID = language.CultureID
                       ,Name = language.Name
                       ,IsLeftToRight = language.IsLeftToRight
                       ,Description = language.Description
                       ,MappedLanguage = language.MappedLanguage
                    });
                }
            }

            // Layout set groups are rebuilt from scratch. A group's ActualLayoutSet is set only if
            // one of its sets matches the state's actual layout set name.
            if (instrumentSettings.GetLayoutSetGroups() != null)
            {
                target.LayoutModelState.LayoutSetGroupInfo.Clear();
                foreach(ILayoutSetGroup group in instrumentSettings.GetLayoutSetGroups())
                {
                    LayoutSetGroupInfo groupInfo = new LayoutSetGroupInfo { Name = group.Name };
                    if (group.GetLayoutSets() != null)
                    {
                        foreach(ILayoutSet layoutSet in group.GetLayoutSets())
                        {
                            LayoutSetInfo setInfo = new LayoutSetInfo { Name = layoutSet.Name };

                            // Resource set and style names are copied into new layout settings.
                            // ScaleInfo stays unset when the server sent none.
                            setInfo.Settings = new PritaNor.Blaise.Layout.RenderInformation.LayoutSettings { ResourceSetName = layoutSet.ResourceSetName, StyleName = layoutSet.StyleName };
                            if (layoutSet.ScaleInfo != null)
                            {
                                // Every resize mode other than Continuous maps to Absolute.
                                setInfo.Settings.ScaleInfo = new PritaNor.Blaise.Layout.Shared.ScaleInfo { ResizeMode = (layoutSet.ScaleInfo.ResizeMode == ResizeMode.Continuous) ? PritaNor.Blaise.Layout.Shared.ResizeMode.Continuous : PritaNor.Blaise.Layout.Shared.ResizeMode.Absolute
                                    , X = layoutSet.ScaleInfo.X, Y = layoutSet.ScaleInfo.Y
                                };
                            }

                            IHasCondition hasCondition = layoutSet as IHasCondition;
                            // A layout set with a condition gets it converted to a local
                            // expression. Sets without one get no condition.
                            if ((hasCondition != null) && (hasCondition.Condition != null))
                            {
                                setInfo.SetCondition(ExpressionDataContractConvert.ConvertExpression(hasCondition.Condition));
                            }

                            groupInfo.LayoutSets.Add(setInfo);
                            // The actual layout set is matched by name, case-insensitively. Its
                            // resource set always replaces the current one, but its style is used
                            // only when no style is set yet.
                            if (StringComparer.OrdinalIgnoreCase.Equals(target.LayoutModelState.ActualLayoutSetName, layoutSet.Name))
                            {
                                target.LayoutModelState.ResourceSetName = layoutSet.ResourceSetName;
                                if (string.IsNullOrEmpty(target.LayoutModelState.StyleName))
                                {
                                    target.LayoutModelState.StyleName = layoutSet.StyleName;
                                }
                                groupInfo.ActualLayoutSet = setInfo;
                            }
                        }
                    }

                    // Each group is added even when it has no layout sets or no matching set, in
                    // which case its ActualLayoutSet stays unset.
                    target.LayoutModelState.LayoutSetGroupInfo.Add(groupInfo);
                }
            }

            // Data entry settings are rebuilt the same way. Each entry's client settings go
            // through CopyClientSettings, which may give null.
            IEnumerable<IDataEntrySettings> settings = instrumentSettings.GetDataEntrySettings();
            if (settings != null)
            {
                target.LayoutModelState.DataEntrySettingsInfo.Clear();
                foreach(IDataEntrySettings setting in settings)
                {
                    DataEntrySettingsInfo info = new DataEntrySettingsInfo { Name = setting.Name };
                    info.RuntimeSettings = CopyClientSettings(setting.GetClientSettings());

                    target.LayoutModelState.DataEntrySettingsInfo.Add(info);
                }
            }
        }

        /// <summary>
        /// Null client settings give null RuntimeSettings for that entry.
        /// </summary>
        private static PritaNor.Blaise.Layout.RenderInformation.RuntimeSettings CopyClientSettings(IClientSettings clientSettings)
        {
            if (clientSettings == null)
            {
                return null;
            }

            // Every page refresh mode other than NoPageRefresh maps to PageRefresh.
            PritaNor.Blaise.Layout.RenderInformation.RuntimeSettings result = new PritaNor.Blaise.Layout.RenderInformation.RuntimeSettings
            {
                HideSpecialAnswerFirstTime = clientSettings.HideSpecialAnswerFirstTime
               ,HideSpecialAnswerWhenResponse = clientSettings.HideSpecialAnswerWhenResponse
               ,SolveErrorsImmediately = clientSettings.SolveErrorsImmediately
               ,RefreshMode = (clientSettings.PageRefreshMode == PageRefreshMode.NoPageRefresh) ? RefreshMode.NoPageRefresh : RefreshMode.PageRefresh
            };
            IHasAuditTrailLevel hasLevel = clientSettings as IHasAuditTrailLevel;
            if (hasLevel != null)
            {
                // Audit trail level and culture source are mapped by member name. A missing
                // same-named member makes Enum.Parse throw.
                result.AuditTrailLevel = (PritaNor.Blaise.Layout.Shared.AuditTrailLevel) Enum.Parse(typeof(PritaNor.Blaise.Layout.Shared.AuditTrailLevel), Enum.GetName(typeof(PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings.AuditTrailLevel), hasLevel.AuditTrailLevel));
            }
            // Record locking and culture source exist only on ClientSettings3. For older settings
            // they keep their defaults.
            if (clientSettings is ClientSettings3)
            {
                ClientSettings3 cs3 = clientSettings as ClientSettings3;
                result.ApplyRecordLocking = cs3.ApplyRecordLocking;
                result.CultureSource = (PritaNor.Blaise.Layout.RenderInformation.CultureSource)Enum.Parse(typeof(PritaNor.Blaise.Layout.RenderInformation.CultureSource), Enum.GetName(typeof(CultureSource), cs3.CultureSource));
            }

            return result;
        }

        /// <summary>
        /// Copy a list of parallels to LayoutModelState.
        /// </summary>
        private static void CopyParallels(IEnumerable<ParallelInfo> parallels, LayoutModelState target)
        {
            // A null list keeps the current parallels. A non-null list, even an empty one,
            // replaces them.
            if (parallels != null)
            {
                target.ParallelInfo.Clear();
                foreach (ParallelInfo info in parallels)
                {
                    target.ParallelInfo.Add(new PritaNor.Blaise.Layout.RenderInformation.ParallelInfo { CanBeActive = info.CanBeActive, Description = info.Description, IsActive = info.IsActive, Name = info.Name });
                }
            }
        }

        /// <summary>
        /// Copy a list of parallels to LayoutModelState.
        /// </summary>
        private static void CopyParallels(IEnumerable<ParallelInfo2> parallels, LayoutModelState target)
        {
            // Same replace-when-sent rule as the ParallelInfo overload, with each parallel's role
            // texts added.
            if (parallels != null)
            {
                target.ParallelInfo.Clear();
                foreach (ParallelInfo2 info in parallels)
                {
                    PritaNor.Blaise.Layout.RenderInformation.ParallelInfo parallel = new PritaNor.Blaise.Layout.RenderInformation.ParallelInfo { CanBeActive = info.CanBeActive, Description = info.Description, IsActive = info.IsActive, Name = info.Name };
                    if (info.RoleTexts != null)
                    {
                        foreach(RoleText roleText in info.RoleTexts)
                        {
                            // Entries without a role are skipped. If a role repeats, the later
                            // text wins.
                            if (!string.IsNullOrEmpty(roleText.Role))
                            {
                                parallel.RoleTexts[roleText.Role] = roleText.Text;
                            }
                        }
                    }

                    target.ParallelInfo.Add(parallel);
                }
            }
        }

        /// <summary>
        /// Get state from IPageResponse.
        /// </summary>
        public static RenderState GetStateAndControl(IPageResponse pageResponse, out Exception error, out IBaseControl control)
        {
            // FillNewState's key value output is dropped here. With a null original state, a
            // failed reply returns null and sets error.
            string keyValue;
            return FillNewState(null, pageResponse, out error, out control, out keyValue);
        }

        /// <summary>
        /// Merge state from an IPageResponse to a new or existing RenderState
        /// </summary>
        /// <param name="originalState">Original RenderState.</param>
        /// <param name="pageResponse">IPageResponse containing new state.</param>
        /// <param name="error">Reference to contain error condition.</param>
        /// <param name="control">Updated IBaseControl from data contract.</param>
        /// <returns>New RenderState if the response succeeded, else the original.</returns>
        private static RenderState FillNewState(RenderState originalState, IPageResponse pageResponse, out Exception error, out IBaseControl control, out string keyValue)
        {
            // The outputs are cleared first, so a failed reply leaves control and keyValue null.
            control = null;
            keyValue = null;
            // On success a new RenderState is always returned. Fields, groups and route items are
            // never copied from originalState, only rebuilt from the reply; only model state
            // carries over.
            if (pageResponse.GetResult().IsSucceeded)
            {
                error = null;

                RenderState result = new RenderState();
                if (originalState != null)
                {
                    CopyModelState(originalState.LayoutModelState, result.LayoutModelState);
                }

                // Applied after the copied model state, so the server's interview state wins for
                // every field it sets.
                CopyInterviewState(pageResponse.InterviewState, result.LayoutModelState);

                IInterviewPage interviewPage = pageResponse.PageItf;
                if (interviewPage != null)
                {
                    // GetControl may return null. The notify methods then skip rules, shortcuts
                    // and property definitions.
                    control = interviewPage.GetControl();
                }

                IHasParallels2 hasParallels = pageResponse as IHasParallels2;
                if (hasParallels != null)
                {
                    // Parallels come from IHasParallels2 when available. Only otherwise are the
                    // BasePageResponse parallels used.
                    CopyParallels(hasParallels.Parallels, result.LayoutModelState);
                }

                IHasKeyValue hasKeyValue = pageResponse as IHasKeyValue;
                if (hasKeyValue != null)
                {
                    keyValue = hasKeyValue.KeyValue;
                }

                IHasGetInstrumentSettings hasSettings = pageResponse as IHasGetInstrumentSettings;
                if (hasSettings != null)
                {
                    // Picks the resource set and, if no style is set yet, the style of the actual
                    // layout set. It uses the ActualLayoutSetName that CopyInterviewState has just
                    // set, so the server's choice decides the match.
                    CopyInstrumentSettings(hasSettings.GetInstrumentSettings(), result);
                }

                IHasNavigationInfo hasNav = pageResponse as IHasNavigationInfo;
                if (hasNav != null)
                {
                    // Applied only when the reply implements IHasNavigationInfo. Otherwise
                    // PreviousPageIndex and NavigationDirection keep the defaults of the new
                    // RenderState, because CopyModelState does not carry them.
                    result.LayoutModelState.PreviousPageIndex = hasNav.PreviousPageIndex;
                    result.LayoutModelState.NavigationDirection = (PritaNor.Blaise.Layout.Shared.NavigationDirection) Enum.Parse(typeof(PritaNor.Blaise.Layout.Shared.NavigationDirection),  Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.NavigationDirection), hasNav.NavigationDirection));
                }

                BasePageResponse pageResponseBase = null;

                // pageResponseBase is set only when IHasParallels2 is absent, so the base-page
                // route items below are used only for that older shape.
                if (hasParallels == null)
                {
                    pageResponseBase = pageResponse as BasePageResponse;
                    if (pageResponseBase != null)
                    {
                        CopyParallels(pageResponseBase.Parallels, result.LayoutModelState);
                    }
                }

                if (interviewPage != null)
                {
                    // Title, page index and route items are set only when the reply carried a
                    // page. Otherwise the new state has none.
                    result.InstrumentTitle = interviewPage.DatamodelText;
                    // The server numbers pages from 1 and local state from 0. Page 3 becomes index
                    // 2.
                    result.LayoutModelState.PageIndex = interviewPage.PageIndex - 1;
                    // MaxPageIndex is copied as sent, without the one-based shift that PageIndex
                    // gets.
                    result.LayoutModelState.MaxPageIndex = interviewPage.MaxPageIndex;

                    if (pageResponseBase == null)
                    {
                        // Without a base page, route items, field property definitions and
                        // sections come from interfaces on the page itself.
                        IHasGetRouteItems hasRouteItems = interviewPage as IHasGetRouteItems;
                        IHasSections hasSections = interviewPage as IHasSections;
                        if (hasRouteItems != null)
                        {
                            IHasFieldPropertyDefinitions fieldPropertiesHolder = interviewPage as IHasFieldPropertyDefinitions;
                            if ((fieldPropertiesHolder != null) && (fieldPropertiesHolder.FieldPropertyDefinitions != null))
                            {
                                // Property definitions are replaced only when the page sends them.
                                // Null entries are skipped.
                                result.Fields.PropertyDefinitions.Clear();
                                foreach (FieldPropertyDefinition201603 def in fieldPropertiesHolder.FieldPropertyDefinitions)
                                {
                                    if (def != null)
                                    {
                                        // GetValueType converts each definition's value type, and
                                        // it throws for a type name that has no local member.
                                        var d = new PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.BaseFieldPropertyDefinition(GetValueType(def.ValueType)) { Name = def.Name };
                                        result.Fields.PropertyDefinitions.Add(d);
                                    }
                                }
                            }

                            // Top-level items go into result.RouteItems, and nested items go into
                            // their groups.
                            AddRouteItems(hasRouteItems.GetRouteItems(), result, result.RouteItems);
                        }

                        if (hasSections != null)
                        {
                            AddSections(hasSections.Sections, result);
                        }
                    }
                    else
                    {
                        // Older base-page replies carry route items on Page and use the concrete
                        // RouteItem overload of AddRouteItems.
                        AddRouteItems(pageResponseBase.Page.RouteItems, result, result.RouteItems);
                    }
                }

                return result;
            }
            else
            {
                // On failure originalState is returned unchanged (null for a start reply), and
                // error carries the server message.
                error = new ArgumentException(pageResponse.GetResult().ErrorMessage);
                return originalState;
            }
        }

        private static void FillNumberType(NumberType source, PritaNor.Blaise.Meta.ValueTypes.INumberType target)
        {
            // Shared by real and integer types. Each server range becomes one local range with
            // both limits set.
            target.MaxLength = source.MaxLength;

            if (source.Ranges != null)
            {
                foreach(NumberRange range in source.Ranges)
                {
                    // Example: a server range 1 to 99 becomes one local NumberRange, with MinValue
                    // 1 and MaxValue 99.
                    PritaNor.Blaise.Meta.ValueTypes.NumberRange r = new PritaNor.Blaise.Meta.ValueTypes.NumberRange();
                    r.MinValue = new RangeLimit(range.MinValue);
                    r.MaxValue = new RangeLimit(range.MaxValue);
                    target.Ranges.Add(r);
                }
            }
        }

        /// <summary>
        /// Maps a contract value type to a meta value type by FieldType. Real, Integer,
        /// Enumeration, Set and String get their details copied; every other type gets a bare
        /// instance from ValueTypeFactory.
        /// </summary>
        private static PritaNor.Blaise.Meta.ValueTypes.ValueType GetValueType(ValueType def)
        {
            switch(def.FieldType)
            {
                case FieldDefinitionType.Real:
                    {
                        RealType source = def as RealType;
                        // Decimals is wrapped in OptionalInteger, as are String's MaxLength and
                        // Set's Cardinality below.
                        PritaNor.Blaise.Meta.ValueTypes.RealType target = new PritaNor.Blaise.Meta.ValueTypes.RealType{ Decimals = new OptionalInteger(source.Decimals) };
                        FillNumberType(source, target);
                        return target;
                    }

                case FieldDefinitionType.Integer:
                    {
                        PritaNor.Blaise.Meta.ValueTypes.IntegerType target = new PritaNor.Blaise.Meta.ValueTypes.IntegerType();
                        // Integer reuses FillNumberType for length and ranges and has no decimals.
                        FillNumberType(def as NumberType, target);
                        return target;
                    }

                case FieldDefinitionType.Enumeration:
                    {
                        EnumerationType source = def as EnumerationType;
                        PritaNor.Blaise.Meta.ValueTypes.EnumerationType target = new PritaNor.Blaise.Meta.ValueTypes.EnumerationType();
                        // Categories keep the server's order and carry only name and code.
                        if (source.Categories != null)
                        {
                            foreach(EnumerationCategory2 source2 in source.Categories)
                            {
                                target.Categories.Add(new PritaNor.Blaise.Meta.ValueTypes.Category { Name = source2.Name, Code = source2.Code });
                            }
                        }
                        return target;
                    }

                case FieldDefinitionType.Set:
                    {
                        SetType source = def as SetType;
                        // Only an enumeration member type survives; any other member type becomes
                        // null through the as cast.
                        return new PritaNor.Blaise.Meta.ValueTypes.SetType { Cardinality = new OptionalInteger(source.Cardinality), MemberType = GetValueType(source.MemberType) as PritaNor.Blaise.Meta.ValueTypes.EnumerationType };
                    }

                case FieldDefinitionType.String:
                    {
                        StringType source = def as StringType;
                        return new PritaNor.Blaise.Meta.ValueTypes.StringType { MaxLength = new OptionalInteger(source.MaxLength) };
                    }
                    
                default:
                    // The remaining types are matched to DataType by member name. A missing name
                    // makes Enum.Parse throw.
                    return PritaNor.Blaise.Meta.ValueTypes.ValueTypeFactory.CreateType((PritaNor.Blaise.Meta.ValueTypes.DataType) Enum.Parse(typeof(PritaNor.Blaise.Meta.ValueTypes.DataType), Enum.GetName(typeof(FieldDefinitionType), def.FieldType)));
            }
        }

        /// <summary>
        /// Merges contract route items into renderState and into the given target collection,
        /// recursing into groups. Fields and groups are matched by name across the whole state, not
        /// per level.
        /// </summary>
        internal static void AddRouteItems(IEnumerable<RouteItem> routeItems, RenderState renderState, RouteItemCollection target)
        {
            if (routeItems != null)
            {
                foreach (RouteItem routeItem in routeItems)
                {
                    PritaNor.Blaise.Layout.RenderInformation.RouteItem item;

                    RichField richField = routeItem as RichField;
                    if (richField != null)
                    {
                        // ExtractDataField builds the local field from the base field and its
                        // errors. The item's route status is set at the end of the loop.
                        PritaNor.Blaise.Layout.RenderInformation.DataField field = RenderInformationConvert.ExtractDataField(richField.BaseField, richField.Errors);
                        item = field;
                        // Fields are unique by name in renderState. A field seen before gets the
                        // new value assigned into the existing object and is not added to target
                        // again.
                        int index = renderState.Fields.IndexOf(field.Name);
                        if (index < 0)
                        {
                            renderState.Fields.Add(field);
                            target.Add(field);
                        }
                        else
                        {
                            PritaNor.Blaise.Layout.RenderInformation.DataField existing = renderState.Fields[index];
                            existing.DataValue.Assign(field.DataValue);
                            item = existing;
                        }
                        if (richField.BaseField.FieldPropertyValues != null)
                        {
                            foreach(FieldPropertyData propData in richField.BaseField.FieldPropertyValues)
                            {
                                FieldProperty prop = field.FieldProperties.GetProperty(propData.Name);
                                if (prop != null)
                                {
                                    // Each value is converted with the data type of the property
                                    // it is assigned to. Names the field does not define are
                                    // ignored.
                                    prop.DataValue.Assign(RenderInformationConvert.ExtractDataValue(propData.Value, prop.DataValue.DataType));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every item that is not a RichField is taken to be a Group.
                        Group dgroup = routeItem as Group;
                        PritaNor.Blaise.Layout.RenderInformation.Group group = new PritaNor.Blaise.Layout.RenderInformation.Group{ Name = dgroup.Name };
                        // An existing group with this name is reused, and the child items are
                        // merged into that group instead of a new one.
                        int index = renderState.Groups.IndexOf(dgroup.Name);
                        if (index < 0)
                        {
                            renderState.Groups.Add(group);
                            target.Add(group);
                        }
                        else
                        {
                            group = renderState.Groups[index];
                        }
                        item = group;

                        AddRouteItems(dgroup.RouteItems, renderState, group.RouteItems);
                    }

                    // Route status is mapped by member name, ignoring case. A name missing in the
                    // local enum makes Enum.Parse throw.
                    item.RouteStatus = (PritaNor.Blaise.Data.DataValues.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), routeItem.RouteStatus), true);
                }
            }
        }

        /// <summary>
        /// Interface-based counterpart of the overload above, used for pages that expose route
        /// items through IHasGetRouteItems.
        /// </summary>
        internal static void AddRouteItems(IEnumerable<IRouteItem> routeItems, RenderState renderState, RouteItemCollection target)
        {
            if (routeItems != null)
            {
                foreach (IRouteItem routeItem in routeItems)
                {
                    PritaNor.Blaise.Layout.RenderInformation.RouteItem item;

                    if (routeItem is IRichField)
                    {
                        IRichField richField = routeItem as IRichField;
                        // The errors come from IHasErrors2 on the same item, so every field item
                        // must implement it.
                        PritaNor.Blaise.Layout.RenderInformation.DataField field = RenderInformationConvert.ExtractDataField(richField.GetBaseField(), (richField as IHasErrors2).Errors);
                        item = field;
                        // Same name-based merge as the concrete overload. A new field is added to
                        // both renderState and target; a known one only gets its value updated.
                        int index = renderState.Fields.IndexOf(field.Name);
                        if (index < 0)
                        {
                            renderState.Fields.Add(field);
                            target.Add(field);
                        }
                        else
                        {
                            PritaNor.Blaise.Layout.RenderInformation.DataField existing = renderState.Fields[index];
                            existing.DataValue.Assign(field.DataValue);
                        }
                        if (richField.GetBaseField().FieldPropertyValues != null)
                        {
                            foreach (FieldPropertyData propData in richField.GetBaseField().FieldPropertyValues)
                            {
                                FieldProperty prop = field.FieldProperties.GetProperty(propData.Name);
                                if (prop != null)
                                {
                                    prop.DataValue.Assign(RenderInformationConvert.ExtractDataValue(propData.Value, prop.DataValue.DataType));
                                }
                            }
                        }
                    }
                    else
                    {
                        IGroup dgroup = routeItem as IGroup;
                        PritaNor.Blaise.Layout.RenderInformation.Group group = new PritaNor.Blaise.Layout.RenderInformation.Group { Name = dgroup.Name };
                        item = group;
                        if (renderState.Groups.IndexOf(dgroup.Name) < 0)
                        {
                            renderState.Groups.Add(group);
                            target.Add(group);
                        }

                        AddRouteItems(dgroup.GetRouteItems(), renderState, group.RouteItems);
                    }

                    // Route status is mapped by the same case-insensitive name match as in the
                    // concrete overload.
                    item.RouteStatus = (PritaNor.Blaise.Data.DataValues.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), routeItem.RouteStatus), true);
                }
            }
        }

        internal static void AddSections(IEnumerable<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section> sections, RenderState renderState)
        {
            if (sections != null)
            {
                // Sections are appended to the page's current collection, never cleared first.
                PritaNor.Blaise.Layout.RenderInformation.SectionCollection target = renderState.Page.Sections;
                foreach (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section section in sections)
                {
                    PritaNor.Blaise.Layout.RenderInformation.Section result = new PritaNor.Blaise.Layout.RenderInformation.Section { Name = section.Name, CanBeActive = section.CanBeActive, IsActive = section.IsActive };
                    // Structure and route status are mapped by member name. A missing name makes
                    // Enum.Parse throw.
                    result.ObjectStructure = (PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectStructure)Enum.Parse(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectStructure), Enum.GetName(typeof(SectionStructure), section.SectionStructure));
                    result.RouteStatus = (PritaNor.Blaise.Data.DataValues.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), Enum.GetName(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus), section.RouteStatus), true);
                    target.Add(result);
                }
            }
        }

        /// <summary>
        /// Carries client-side model state from the previous RenderState into a new one before the
        /// server's interview state is applied. ActiveFieldName, IsCawi, IsCati, the page indexes
        /// and the parallel info are not copied here.
        /// </summary>
        private static void CopyModelState(LayoutModelState state, LayoutModelState target)
        {
            target.ActualLayoutSetName = state.ActualLayoutSetName;
            target.DataEntrySettingsName = state.DataEntrySettingsName;
            target.InstrumentGuid = state.InstrumentGuid;
            target.InstrumentName = state.InstrumentName;
            target.LanguageName = state.LanguageName;
            target.ParallelName = state.ParallelName;
            target.LayoutSetGroupName = state.LayoutSetGroupName;
            target.ResourceSetName = state.ResourceSetName;
            target.RuleSessionId = state.RuleSessionId;
            target.ServerPark = state.ServerPark;
            target.StyleName = state.StyleName;
            target.CustomPageName = state.CustomPageName;
            target.FormID = state.FormID;

            // Info lists are shared by reference, not copied, and only when they are non-empty. An
            // empty source keeps the target's own list.
            if ((state.LanguageInfo != null) && (state.LanguageInfo.Count > 0))
            {
                target.LanguageInfo = state.LanguageInfo;
            }

            if ((state.DataEntrySettingsInfo != null) && (state.DataEntrySettingsInfo.Count > 0))
            {
                target.DataEntrySettingsInfo = state.DataEntrySettingsInfo;
            }

            if ((state.LayoutSetGroupInfo != null) && (state.LayoutSetGroupInfo.Count > 0))
            {
                target.LayoutSetGroupInfo = state.LayoutSetGroupInfo;
            }
        }

        /// <summary>
        /// Applies the server's interview state; a null state leaves the target as CopyModelState
        /// left it. ResourceSetName is not part of it, so it changes only through CopyModelState or
        /// the actual-set match in CopyInstrumentSettings.
        /// </summary>
        private static void CopyInterviewState(InterviewState state, LayoutModelState target)
        {
            if (state != null)
            {
                // CurrentFieldName from the service becomes ActiveFieldName locally, and
                // InstrumentId becomes InstrumentGuid.
                target.ActiveFieldName = state.CurrentFieldName;
                target.ActualLayoutSetName = state.ActualLayoutSetName;
                target.DataEntrySettingsName = state.DataEntrySettingsName;
                target.InstrumentGuid = state.InstrumentId;
                target.InstrumentName = state.InstrumentName;
                // IsCawi and IsCati come only from the server's state. CopyModelState does not
                // carry them, so a reply without interview state leaves both at their defaults.
                target.IsCawi = state.IsCawi;
                target.IsCati = state.IsCati;
                target.LanguageName = state.LanguageName;
                target.ParallelName = state.ParallelName;
                target.LayoutSetGroupName = state.LayoutSetGroupName;
                target.RuleSessionId = state.RuleSessionId;
                target.ServerPark = state.ServerPark;
                target.StyleName = state.StyleName;
                target.CustomPageName = state.CustomPageName;
                target.FormID = state.FormID;
            }
        }

        public static PageKind GetPageKind(string customPageName)
        {
            PageKind result = PageKind.Regular;
            // Null, empty or unrecognized names, matched case-sensitively, give Regular.
            if (string.IsNullOrEmpty(customPageName) || !Enum.TryParse(customPageName, out result))
            {
                result = PageKind.Regular;
            }

            return result;
        }

        public static string GetCustomPageName(PageKind pageKind)
        {
            // Regular maps to the empty string, the inverse of GetPageKind.
            if (pageKind == PageKind.Regular) return string.Empty;
            // Other kinds map to their member name, so GetPageKind(GetCustomPageName(k)) gives
            // back k for every named member.
            return Enum.GetName(typeof(PageKind), pageKind);
        }

        #region Version management
        /// <summary>
        /// Until a version is known, the version switches fall back to the oldest contracts, and
        /// the stream and dial calls send nothing at all.
        /// </summary>
        public void CheckVersionIfNeeded()
        {
            // With a cached version the event is raised synchronously with this instance as
            // sender, before this method returns.
            if (!VersionIsChecked)
            {
                // The reply arrives later through NotifyGetVersionResponseCompleted. This branch
                // raises no event itself.
                GetVersionResponseAsync(null);
            }
            else
            {
                if (VersionResponseCompleted != null)
                {
                    // A cached version is reported with a null userState and no error.
                    VersionResponseCompleted(this, new GetVersionResponseCompletedEventArgs(_version, null, false, null));
                }
            }
        }

        protected void NotifyGetVersionResponseCompleted(object sender, Exception exception, bool cancelled, VersionResponse versionResponse, object userState)
        {
            // A server that lacks the version operation altogether is taken to be March2013, and
            // the error is cleared so listeners see success.
            if (exception is ActionNotSupportedException) // it is not supported at all, so the oldest version
            {
                _version = ServerVersion.March2013;
                SetVersionInfo(EndPoint, _version);
                exception = null;
                cancelled = false;
            }
            else if (!cancelled && exception == null)
            {
                // A successful reply can still give NotSupported, which is cached and counts as
                // checked. A null reply gives Unknown, which is not cached and leaves
                // VersionIsChecked false.
                _version = ExtractServerVersion(versionResponse);
                SetVersionInfo(EndPoint, _version);
            }
            // else ... ignore, so we can set it next time when it works.

            if (VersionResponseCompleted != null)
            {
                // On a transport error or cancellation, _version keeps its previous value,
                // normally Unknown, and the event reports that value together with the error.
                VersionResponseCompleted(sender, new GetVersionResponseCompletedEventArgs(_version, exception, cancelled, userState));
            }
        }

        private static ServerVersion ExtractServerVersion(VersionResponse versionResponse)
        {
            // Example: an unmapped current version with minimum March2013 gives June2016. The same
            // current version with minimum September2014 gives September2014.
            ServerVersion version = ServerVersion.Unknown;
            if (versionResponse != null)
            {
                version = ExtractServerVersion(versionResponse.CurrentVersion);

                // When the current version is not one this client knows, the minimum version
                // decides. A minimum of March2013 is read as fully compatible and mapped to the
                // newest known version.
                if (version == ServerVersion.NotSupported)
                {
                    version = ExtractServerVersion(versionResponse.MinimumVersion);
                    if (version == ServerVersion.March2013)
                    {
                        version = ServerVersion.June2016; // treat 'empty' contract as latest version.
                    }
                }
            }
            return version;
        }

        private static ServerVersion ExtractServerVersion(VersionInfo info)
        {
            if (info != null)
            {
                // Only the year and month pairs listed below map to a version. Any other
                // combination falls through to NotSupported.
                if (info.Year == 2016)
                {
                    if (info.Month == 6)
                        return ServerVersion.June2016;
                    if (info.Month == 3)
                        return ServerVersion.March2016;
                }
                else if (info.Year == 2015)
                {
                    if (info.Month == 11)
                        return ServerVersion.November2015;
                    if (info.Month == 6)
                        return ServerVersion.June2015;
                }
                else if (info.Year == 2014)
                {
                    if (info.Month == 12)
                        return ServerVersion.December2014;
                    if (info.Month == 9)
                        return ServerVersion.September2014;
                    if (info.Month == 6)
                        return ServerVersion.June2014;
                    if (info.Month == 3)
                        return ServerVersion.March2014;
                }
                else if (info.Year == 2013)
                {
                    if (info.Month == 12)
                        return ServerVersion.December2013;
                    if (info.Month == 9)
                        return ServerVersion.September2013;
                    if (info.Month == 3)
                        return ServerVersion.March2013;
                }
            }

            // A null info gives Unknown. An unmatched year or month gives NotSupported, which the
            // caller then resolves using the minimum version.
            return (info == null) ? ServerVersion.Unknown : ServerVersion.NotSupported;
        }
        #endregion
        #region Utility methods

        private static void CopyModelState(LayoutModelState state, InterviewState target)
        {
            // A null model state is skipped, leaving the new InterviewState at its defaults.
            if (state != null)
            {
                // Used for outgoing requests. IsCati is not sent back, while IsCawi is.
                target.CurrentFieldName = state.ActiveFieldName;
                target.ActualLayoutSetName = state.ActualLayoutSetName;
                target.DataEntrySettingsName = state.DataEntrySettingsName;
                target.InstrumentId = state.InstrumentGuid;
                target.InstrumentName = state.InstrumentName;
                target.IsCawi = state.IsCawi;
                target.LanguageName = state.LanguageName;
                target.ParallelName = state.ParallelName;
                target.LayoutSetGroupName = state.LayoutSetGroupName;
                target.RuleSessionId = state.RuleSessionId;
                target.ServerPark = state.ServerPark;
                target.StyleName = state.StyleName;
                target.CustomPageName = state.CustomPageName;
                target.FormID = state.FormID;
            }
        }
        #endregion
    }
}
