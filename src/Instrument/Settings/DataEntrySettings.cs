/*
 * Holds the data-entry options for one data model and keeps related options consistent. Setters
 * cross-link the route information sources, error reachability, CATI and login, and reject choices
 * the model cannot support, such as access modes or session deletion without a PRIMARY key.
 * Construction applies a behaviour preset through Init, which overwrites route-related values
 * chosen earlier. Each setter compares the old and new values and raises Changed only on a real
 * change. Settings are written to and read from a single XML element whose attributes carry the
 * options, either through IXmlSerializable or through the string helpers.
 */
using PritaNor.Blaise.Instrument.Settings;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Instrument.Settings
{
    /// <summary>
    /// Implements IIdentifiableObject with Key equal to Name, so an owning collection can index
    /// settings by name.
    /// </summary>
    public class DataEntrySettings : IXmlSerializable, PritaNor.Blaise.Shared.Collections.IIdentifiableObject
    {
        private string _startParallelName;
        private string _name;
        /// <summary>
        /// When set, Name changes are handed to its ReplaceKey with the old and new names instead
        /// of being stored here.
        /// </summary>
        private PritaNor.Blaise.Shared.Collections.IReplaceKey _owner;
        /// <summary>
        /// May be null; every model-dependent check is skipped until a model is attached.
        /// </summary>
        private PritaNor.Blaise.Meta.Model.IDataModel _datamodel;
        /// <summary>
        /// Expression and reachability sources are tied. Init makes them equal, and the setters
        /// keep two rules: reachability RuntimeRouteStatus implies expression RuntimeRouteStatus,
        /// and expression DatamodelDefinition implies reachability DatamodelDefinition.
        /// </summary>
        private RouteInformationSource _expressionRouteInformationSource;
        private ExpressionEvaluationBehaviour _expressionEvaluationBehaviour;
        private RouteInformationSource _reachabilityRouteInformationSource;
        private ErrorsReachabilityInfluence _errorsReachabilityInfluence;
        private RouteFilter _routeFilter;
        private FormAccessMode _formAccessMode;
        private StartFieldAction _startFieldAction;
        private string _tracePath;
        private PageRefreshMode _pageResfeshMode;
        private bool _hideSpecialAnswerFirstTime;
        private bool _hideSpecialAnswerWhenResponse;
        private PritaNor.Blaise.Layout.Shared.AuditTrailLevel _auditTrailLevel;
        private bool _applyRecordLocking;
        private CultureSource _cultureSource;
        private CompareEvaluationBehaviour _compareEvaluationBehaviour;
        /// <summary>
        /// Minutes; the setter rejects values above MaxSessionTimeout but has no lower bound.
        /// </summary>
        private int _sessionTimeout;
        private bool _saveOnTimeout;
        private bool _deleteSessionOnTimeout;
        private bool _saveOnQuit;
        private bool _deleteSessionOnQuit;
        /// <summary>
        /// Coupled with _useCati: through the setters, CATI on forces login on and login off forces
        /// CATI off.
        /// </summary>
        private bool _loginRequired;
        private bool _useCati;

        /// <summary>
        /// Name of the one element that ReadXml expects and WriteXml produces.
        /// </summary>
        internal const string xmlElementName = "DataEntrySettings";

        private const string xmlName = "Name";
        private const string xmlStartParallelName = "StartParallelName";
        private const string xmlStartFieldAction = "StartFieldAction";
        private const string xmlInitialLanguageName = "InitialLanguageName"; // Not used anymore
        private const string xmlUsePreviousRouteStatus = "UsePreviousRouteStatus"; // Not used anymore
        private const string xmlRouteStatusValueInfluence = "RouteStatusValueInfluence"; // Not used anymore
        private const string xmlInvolvedFieldRouteInformationSource = "InvolvedFieldRouteInformationSource"; // Not used anymore
        private const string xmlExpressionRouteInformationSource = "ExpressionRouteInformationSource";
        private const string xmlExpressionEvaluationBehaviour = "ExpressionEvaluationBehaviour";
        private const string xmlReachabilityRouteInformationSource = "ReachabilityRouteInformationSource";
        private const string xmlRouteFilter = "RouteFilter";
        private const string xmlSessionMode = "SessionMode"; // Not used anymore
        private const string xmlErrorsReachabilityInfluence = "ErrorsReachabilityInfluence";
        private const string xmlFormAccessMode = "FormAccessMode";
        private const string xmlTracePath = "TracePath";
        private const string xmlPageRefreshMode = "PageRefreshMode";
        private const string xmlHideSpecialAnswerFirstTime = "HideSpecialAnswerFirstTime";
        private const string xmlHideSpecialAnswerWhenResponse = "HideSpecialAnswerWhenResponse";
        private const string xmlAuditTrailLevel = "AuditTrailLevel";
        private const string xmlApplyRecordLocking = "ApplyRecordLocking";
        private const string xmlCultureSource = "CultureSource";
        /// <summary>
        /// Read and written with this exact spelling, so changing it makes previously written XML
        /// fall back to Strict on read.
        /// </summary>
        private const string xmlCompareEvaluationBehaviour = "CompareEvalationBehaviour";
        private const string xmlSessionTimeout = "SessionTimeout";
        private const string xmlSaveOnTimeout = "SaveOnTimeout";
        private const string xmlDeleteSessionOnTimeout = "DeleteSessionOnTimeout";
        private const string xmlSaveOnQuit = "SaveOnQuit";
        private const string xmlDeleteSessionOnQuit = "DeleteSessionOnQuit";
        private const string xmlLoginRequired = "LoginRequired";
        private const string xmlUseCati = "UseCati";
        /// <summary>
        /// Enforced by the SessionTimeout setter.
        /// </summary>
        public const int MaxSessionTimeout = 480; // 8 hours in minutes

        #region ctor

        /// <summary>
        /// Defaults to strict interviewing with the name taken from that behaviour.
        /// </summary>
        public DataEntrySettings(PritaNor.Blaise.Meta.Model.IDataModel datamodel)
            : this(datamodel, DataEntryBehaviour.StrictInterviewing)
        {
        }

        public DataEntrySettings(PritaNor.Blaise.Meta.Model.IDataModel datamodel, DataEntryBehaviour behaviour)
            : this(datamodel, behaviour, null)
        {
        }

        /// <summary>
        /// Field defaults are set first and Init runs last, so the behaviour preset decides the
        /// route and error settings. Model-based initialisation runs only when a model is given,
        /// and no listener can be attached yet.
        /// </summary>
        public DataEntrySettings(PritaNor.Blaise.Meta.Model.IDataModel datamodel, DataEntryBehaviour behaviour, string name)
        {
            _datamodel = datamodel;
            if (datamodel != null)
            {
                InitLanguage();
            }
            _startParallelName = string.Empty;
            _startFieldAction = StartFieldAction.FirstField;
            // Form Access Mode 
            _formAccessMode = FormAccessMode.New;
            if (datamodel != null)
            {
                InitFormAccessMode();
            }

            _expressionEvaluationBehaviour = ExpressionEvaluationBehaviour.PretendResultsAreAlwaysCorrect;
            // Assigned before Init so that a non-empty name passed in survives; a null or empty
            // name is replaced by the behaviour's name.
            _name = name;
            _hideSpecialAnswerFirstTime = false;
            _hideSpecialAnswerWhenResponse = false;
            _pageResfeshMode = PageRefreshMode.PageSwitch;
            _auditTrailLevel = PritaNor.Blaise.Layout.Shared.AuditTrailLevel.None;
            _applyRecordLocking = false;
            _cultureSource = CultureSource.DatamodelLanguage; // CASE:VID 110099
            _compareEvaluationBehaviour = CompareEvaluationBehaviour.Strict;
            // Zero is within the setter's range, and ReadXmlAttributes also falls back to 0 when
            // the attribute is missing.
            _sessionTimeout = 0;

            Init(behaviour);
        }

        /// <summary>
        /// Set by the owning collection; while it is set, Name assignments go through ReplaceKey.
        /// </summary>
        internal PritaNor.Blaise.Shared.Collections.IReplaceKey Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        private void InitLanguage()
        {
            if (_datamodel.Languages.Count > 0)
            {
                InitialLanguageName = _datamodel.Languages[0].Name;
            }
            else
            {
                InitialLanguageName = string.Empty;
            }

        }

        /// <summary>
        /// Picks TryGet when the model defines a PRIMARY key and New otherwise. Both are valid for
        /// that model, so the FormAccessMode setter it calls does not throw here. Requires
        /// _datamodel to be non-null.
        /// </summary>
        private void InitFormAccessMode()
        {
            if (_datamodel.KeyDefinitions.IndexOf("PRIMARY") >= 0)
            {
                FormAccessMode = FormAccessMode.TryGet; // Try get is the more friendly option :)
            }
            else
            {
                FormAccessMode = FormAccessMode.New;
            }
        }

        public PritaNor.Blaise.Meta.Model.IDataModel DataModel
        {
            get
            {
                return _datamodel;
            }
            set
            {
                // Assigned before the checks below so they judge the new model. Assigning null
                // re-checks nothing and leaves all current values in place.
                _datamodel = value;
                if (value != null)
                {
                    // Initialize first language
                    if (!IsValidLanguageName(InitialLanguageName))
                    {
                        InitLanguage();
                    }

                    // Initialize Form Access Mode
                    if (!IsValidFormAccessMode(FormAccessMode))
                    {
                        // A mode other than New becomes invalid when the new model lacks a PRIMARY
                        // key; re-initialising then lands on New and raises Changed.
                        InitFormAccessMode();
                    }

                    // Disable record locking if no key defined
                    if (!HasPrimaryKey)
                    {
                        // Written to the field, so clearing record locking raises no Changed
                        // event. The two session flags below go through their setters and raise it
                        // if they were true; assigning false skips the delete-session check.
                        _applyRecordLocking = false;
                        DeleteSessionOnQuit = false;
                        DeleteSessionOnTimeout = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a preset for the behaviour and can be called again later. It overwrites error
        /// reachability, reachability source and route filter, then copies the reachability source
        /// into the expression source, but keeps a non-empty Name. Any behaviour other than the two
        /// interviewing ones gets the editing preset.
        /// </summary>
        public void Init(DataEntryBehaviour behaviour)
        {
            switch (behaviour)
            {
                case DataEntryBehaviour.FreeInterviewing:
                    {
                        SetDefaultFreeInterviewingValues();
                        break;
                    }
                case DataEntryBehaviour.StrictInterviewing:
                    {
                        SetDefaultStrictInterviewingValues();
                        break;
                    }
                default:
                    {
                        SetDefaultEditingValues();
                        break;
                    }
            }
            // Set expression and reachability graph information source to same value
            _expressionRouteInformationSource = _reachabilityRouteInformationSource;
            // Check if a Name is assigned. Otherwise this name can be used to choose which settings must be used.
            // Set name according to behaviour.
            if (string.IsNullOrEmpty(Name))
            {
                // Example: Init(DataEntryBehaviour.FreeInterviewing) on unnamed settings sets Name
                // to "FreeInterviewing"; with no owner this goes through SetKey and raises
                // Changed.
                Name = GetDefaultName(behaviour);
            }
        }

        /// <summary>
        /// Returns the enum member name, so a value not defined in DataEntryBehaviour yields null.
        /// </summary>
        public static string GetDefaultName(DataEntryBehaviour behaviour)
        {
            return Enum.GetName(typeof(DataEntryBehaviour), behaviour);
        }

        /// <summary>
        /// Setting MustBeSolvedImmediately first forces the reachability source, and through it the
        /// expression source, to RuntimeRouteStatus before the common values are applied.
        /// </summary>
        private void SetDefaultStrictInterviewingValues()
        {
            // restrict answers - check reachable fields
            // ErrorsReachabiltyInfluence
            ErrorsReachabilityInfluence = ErrorsReachabilityInfluence.MustBeSolvedImmediately;

            // now set common values
            SetDefaultInterviewingValues();
        }

        /// <summary>
        /// Same as strict except that errors need not be solved immediately; None moves no route
        /// source by itself.
        /// </summary>
        private void SetDefaultFreeInterviewingValues()
        {
            // restrict answers
            // ErrorsReachabiltyInfluence
            ErrorsReachabilityInfluence = ErrorsReachabilityInfluence.None;

            // now set common values
            SetDefaultInterviewingValues();
        }

        /// <summary>
        /// Reachability becomes RuntimeRouteStatus, which also moves the expression source when it
        /// changes. RouteStatusValueInfluence then reads ConsiderOffRouteFieldsEmpty, because it is
        /// derived from the expression source.
        /// </summary>
        private void SetDefaultInterviewingValues()
        {
            // check reachable fields
            // while asking fields RouteInformationSource should be RuntimeRouteStatus
            ReachabilityRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;
            // check if involved fields are reachable
            InvolvedFieldRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;

            // don't update the fields according to their status
            RouteStatusValueInfluence = RouteStatusValueInfluence.ConsiderOffRouteFieldsEmpty;

            // skip fields which should be skippped according to their status
            RouteFilter = RouteFilter.Ask; // CASE:727875
        }

        /// <summary>
        /// Moving reachability away from RuntimeRouteStatus resets error reachability influence to
        /// None, matching the value set just before; Init aligns the expression source afterwards.
        /// </summary>
        private void SetDefaultEditingValues()
        {
            // ErrorsReachabiltyInfluence
            ErrorsReachabilityInfluence = ErrorsReachabilityInfluence.None;

            // check reachable fields
            // while asking fields RouteInformationSource should be Datamodel
            ReachabilityRouteInformationSource = RouteInformationSource.DatamodelDefinition;
            // check if involved fields are reachable
            InvolvedFieldRouteInformationSource = RouteInformationSource.DatamodelDefinition;

            // don't update the fields according to their status
            RouteStatusValueInfluence = RouteStatusValueInfluence.None;

            // skip fields which should be skippped according to their status
            RouteFilter = RouteFilter.Ask;
        }

        /// <summary>
        /// Gives strict interviewing defaults named "StrictInterviewing" with no model;
        /// XmlSerializer needs a public parameterless constructor for IXmlSerializable types.
        /// </summary>
        public DataEntrySettings()
            : this(null)
        {
        }

        #endregion ctor

        #region properties

        public string Name
        {
            get { return _name; }
            set
            {
                // A change in letter case alone is ignored entirely: renaming "StrictInterviewing"
                // to "strictinterviewing" keeps the old casing and raises nothing.
                if (!StringComparer.OrdinalIgnoreCase.Equals(_name, value))
                {
                    if (_owner != null)
                    {
                        // With an owner, _name is not assigned here; the old and new names are
                        // passed to ReplaceKey instead.
                        _owner.ReplaceKey(_name, value);
                    }
                    else
                    {
                        SetKey(value);
                    }
                }
            }
        }

        // this name can be used to start another parallel if current record has been previously interviewed
        public string StartParallelName
        {
            get { return _startParallelName; }
            set
            {
                // The change flag is computed before validation. For PRIMARY in any letter case
                // the exception is thrown before the field is touched, so the old value stays.
                // Null and empty are accepted.
                bool changed = !StringComparer.OrdinalIgnoreCase.Equals(_startParallelName, value);
                if (!string.IsNullOrEmpty(value) && StringComparer.OrdinalIgnoreCase.Equals(value, "PRIMARY"))
                {
                    throw new ArgumentException("Primary Key Parallel is not allowed as start parallel");
                }
                _startParallelName = value;

                NotifyChangeIfNeeded(changed);
            }
        }

        public StartFieldAction StartFieldAction
        {
            get { return _startFieldAction; }
            set
            {

                // The boxed enums are not strings, so the comparer falls back to ordinary value
                // equality.
                bool changed = !StringComparer.OrdinalIgnoreCase.Equals(_startFieldAction, value);
                _startFieldAction = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public string InitialLanguageName
        {
            get { return string.Empty; }
            set { ; }
        }

        /// <summary>
        /// With languages defined, only a name found by the list's IndexOf is valid. With none,
        /// only the empty string is valid, so null fails. Requires _datamodel to be non-null.
        /// </summary>
        private bool IsValidLanguageName(string value)
        {
            if (_datamodel.Languages.Count > 0)
            {
                return _datamodel.Languages.IndexOf(value) >= 0;
            }
            else
            {
                return StringComparer.OrdinalIgnoreCase.Equals(value, string.Empty);
            }
        }

        public RouteStatusValueInfluence RouteStatusValueInfluence
        {
            // Derived on every read: an expression source of RuntimeRouteStatus gives
            // ConsiderOffRouteFieldsEmpty, and any other source gives None.
            get
            {
                var expressionInformationSource = this.ExpressionRouteInformationSource;
                if (expressionInformationSource == RouteInformationSource.RuntimeRouteStatus)
                {
                    return RouteStatusValueInfluence.ConsiderOffRouteFieldsEmpty;
                }
                else
                {
                    return RouteStatusValueInfluence.None;
                }
            }
            set { ; }
        }

        public bool UsePreviousRouteStatus
        {
            get { return false; }
            set { ; }
        }

        public RouteInformationSource ExpressionRouteInformationSource
        {
            get { return _expressionRouteInformationSource; }
            set
            {
                bool changed = !(value == _expressionRouteInformationSource);
                _expressionRouteInformationSource = value;
                // Switching to DatamodelDefinition drags reachability along without a separate
                // event, and a changed reachability resets error influence to None. Example: from
                // the strict preset, both sources end at DatamodelDefinition, errors at None, with
                // one Changed. Switching to RuntimeRouteStatus leaves reachability alone.
                if (changed && value == RouteInformationSource.DatamodelDefinition)
                {
                    SetReachabilityRouteInformationSource(RouteInformationSource.DatamodelDefinition, false);
                }
                NotifyChangeIfNeeded(changed);
            }
        }

        public RouteInformationSource InvolvedFieldRouteInformationSource
        {
            // Mirrors the expression source.
            get { return ExpressionRouteInformationSource; }
            set { ; }
        }

        public ExpressionEvaluationBehaviour ExpressionEvaluationBehaviour
        {
            get { return _expressionEvaluationBehaviour; }
            set { ; }
        }

        /// <summary>
        /// Virtual so a subclass can override it; the base setter delegates with notification on.
        /// </summary>
        public virtual RouteInformationSource ReachabilityRouteInformationSource
        {
            get { return _reachabilityRouteInformationSource; }
            set { SetReachabilityRouteInformationSource(value); }
        }

        /// <summary>
        /// Applies the cross-field rules only on a real change: RuntimeRouteStatus forces the
        /// expression source to RuntimeRouteStatus, and any other source resets error influence to
        /// None. The side fields are written directly, so at most one event is raised, and none
        /// when notify is false, as the coupled setters pass.
        /// </summary>
        private void SetReachabilityRouteInformationSource(RouteInformationSource value, bool notify = true)
        {
            bool changed = !(value == _reachabilityRouteInformationSource);
            _reachabilityRouteInformationSource = value;
            if (changed)
            {
                if (value == RouteInformationSource.RuntimeRouteStatus)
                {
                    _expressionRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;
                }
                else
                {
                    _errorsReachabilityInfluence = ErrorsReachabilityInfluence.None;
                }
            }
            NotifyChangeIfNeeded(notify && changed);
        }

        public RouteFilter RouteFilter
        {
            get { return _routeFilter; }
            set
            {
                bool changed = !(value == _routeFilter);
                _routeFilter = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public ErrorsReachabilityInfluence ErrorsReachabilityInfluence
        {
            get { return _errorsReachabilityInfluence; }
            set
            {
                bool changed = !(value == _errorsReachabilityInfluence);
                _errorsReachabilityInfluence = value;
                // MustBeSolvedImmediately needs runtime route status, so reachability and, through
                // it, the expression source become RuntimeRouteStatus. Other values leave the
                // sources alone, and only one Changed results.
                if (changed && value == ErrorsReachabilityInfluence.MustBeSolvedImmediately)
                {
                    SetReachabilityRouteInformationSource(RouteInformationSource.RuntimeRouteStatus, false);
                }
                NotifyChangeIfNeeded(changed);
            }
        }

        public FormAccessMode FormAccessMode
        {
            get { return _formAccessMode; }
            set
            {
                bool changed = !(value == _formAccessMode);
                // Validated only on a real change and only with a model attached. Modes other than
                // New need a PRIMARY key, so reassigning the current value does not throw, and
                // without a model any mode is accepted.
                if (changed && _datamodel != null && !IsValidFormAccessMode(value))
                {
                    // Form Access Mode can not be used in this datamodel, so throw an exception
                    throw new ArgumentException("Form Access Mode not allowed");
                }
                _formAccessMode = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        /// <summary>
        /// Raises no Changed event; it is written to XML only when non-empty and reads back as null
        /// when absent.
        /// </summary>
        public string TracePath
        {
            get { return _tracePath; }
            set { _tracePath = value; }
        }

        public PageRefreshMode PageRefreshMode
        {
            get { return _pageResfeshMode; }
            set
            {
                bool changed = !(value == _pageResfeshMode);
                _pageResfeshMode = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool HideSpecialAnswerFirstTime
        {
            get { return _hideSpecialAnswerFirstTime; }
            set
            {
                bool changed = !(value == _hideSpecialAnswerFirstTime);
                _hideSpecialAnswerFirstTime = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool HideSpecialAnswerWhenResponse
        {
            get { return _hideSpecialAnswerWhenResponse; }
            set
            {
                bool changed = !(value == _hideSpecialAnswerWhenResponse);
                _hideSpecialAnswerWhenResponse = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public PritaNor.Blaise.Layout.Shared.AuditTrailLevel AuditTrailLevel
        {
            get { return _auditTrailLevel; }
            set
            {
                bool changed = !(value == _auditTrailLevel);
                _auditTrailLevel = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        /// <summary>
        /// Not checked against the model here; the DataModel setter clears it when the model has no
        /// PRIMARY key.
        /// </summary>
        public bool ApplyRecordLocking
        {
            get { return _applyRecordLocking; }
            set
            {
                bool changed = !(value == _applyRecordLocking);
                _applyRecordLocking = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public CultureSource CultureSource
        {
            get { return _cultureSource; }
            set
            {
                bool changed = !(value == _cultureSource);
                _cultureSource = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public SessionMode SessionMode
        {
            get { return SessionMode.MultiUser; }
            set { }
        }

        public CompareEvaluationBehaviour CompareEvaluationBehaviour
        {
            get { return _compareEvaluationBehaviour; }
            set
            {
                bool changed = !(value == _compareEvaluationBehaviour);
                _compareEvaluationBehaviour = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public int SessionTimeout
        {
            get { return _sessionTimeout; }
            set
            {
                // Only the upper bound is checked, before anything changes: 480 is accepted, while
                // 481 throws and leaves the old value. Negative values pass.
                if (value > MaxSessionTimeout)
                    throw new ArgumentOutOfRangeException(string.Format("Maximum SessionTimeout is {0}. Specify -1 if sessions should not expire.", MaxSessionTimeout));
                bool changed = !(value == _sessionTimeout);
                _sessionTimeout = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool SaveOnTimeout
        {
            get { return _saveOnTimeout; }
            set
            {
                bool changed = !(value == _saveOnTimeout);
                _saveOnTimeout = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool SaveOnQuit
        {
            get { return _saveOnQuit; }
            set
            {
                bool changed = !(value == _saveOnQuit);
                _saveOnQuit = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool DeleteSessionOnTimeout
        {
            get { return _deleteSessionOnTimeout; }
            set
            {
                bool changed = !(value == _deleteSessionOnTimeout);
                // Checked only when switching on, and turning it off is always allowed.
                // VerifyDeleteSession throws before the field changes.
                if (changed & value)
                {
                    VerifyDeleteSession();
                }
                _deleteSessionOnTimeout = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool DeleteSessionOnQuit
        {
            get { return _deleteSessionOnQuit; }
            set
            {
                bool changed = !(value == _deleteSessionOnQuit);
                // Same rule as DeleteSessionOnTimeout: only enabling is checked.
                if (changed & value)
                {
                    VerifyDeleteSession();
                }
                _deleteSessionOnQuit = value;
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool LoginRequired
        {
            get { return _loginRequired; }
            set
            {
                bool changed = !(value == _loginRequired);
                _loginRequired = value;
                // Turning login off also turns CATI off, so through these setters UseCati does not
                // stay true without LoginRequired. One Changed event covers both fields.
                if (changed && !value)
                {
                    _useCati = false;
                }
                NotifyChangeIfNeeded(changed);
            }
        }

        public bool UseCati
        {
            get { return _useCati; }
            set
            {
                bool changed = !(value == _useCati);
                _useCati = value;
                // Enabling CATI forces login on; disabling CATI leaves login as it is.
                if (changed && value)
                {
                    _loginRequired = true;
                }
                NotifyChangeIfNeeded(changed);
            }
        }

        /// <summary>
        /// Throws ArgumentException when the attached model has no PRIMARY key; it passes when no
        /// model is attached.
        /// </summary>
        private void VerifyDeleteSession()
        {
            // Be sure DeleteSession can be used
            if (!IsDeleteSessionAllowed)
            {
                throw new ArgumentException("Delete Session not allowed");
            }
        }

        private bool HasPrimaryKey
        {
            // Dereferences _datamodel, so callers check it for null first.
            get { return _datamodel.KeyDefinitions.IndexOf("PRIMARY") >= 0; }
        }

        /// <summary>
        /// New needs no key and is accepted for every model; other modes need PRIMARY.
        /// </summary>
        private bool IsValidFormAccessMode(FormAccessMode value)
        {
            // First time write access is always possible, primary key not required
            return value == FormAccessMode.New || HasPrimaryKey;
        }

        // CASE:132354 - if there is no primary key,deletesession option must not be enabled 
        private bool IsDeleteSessionAllowed
        {
            // Without a model, deletion is allowed so the flags can be set early; the DataModel
            // setter clears them later if the model lacks a PRIMARY key.
            get { return _datamodel == null || HasPrimaryKey; }
        }

        #endregion properties


        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // Null is the usual IXmlSerializable answer when no schema is provided.
            return null;
        }

        /// <summary>
        /// Read DataEntrySettings from xml
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Not optional: a reader not positioned on a DataEntrySettings element makes
            // ReadStartElement throw.
            ReadXml(reader, false);
        }

        /// <summary>
        /// Read DataEntrySettings from xml
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="isOptional">When this DataEntrySettings is optional.</param>
        protected internal void ReadXml(System.Xml.XmlReader reader, bool isOptional)
        {
            if (reader.IsStartElement(xmlElementName))
            {
                // Captured before ReadStartElement, which moves the reader past the start tag;
                // after that IsEmptyElement no longer describes this element.
                bool isEmptyElement = reader.IsEmptyElement;
                // Attributes are read while the reader still sits on the start tag.
                this.ReadXmlAttributes(reader);
                reader.ReadStartElement();
                if (!isEmptyElement)
                {
                    // No child elements are expected; any element before the end tag makes
                    // ReadEndElement throw.
                    reader.ReadEndElement();
                }
            }
            else if (!isOptional)
            {
                // Raises the XmlException for a wrong or missing element. When isOptional is true,
                // the reader is left untouched and the current values remain.
                reader.ReadStartElement(xmlElementName);
            }
        }

        /// <summary>
        /// Write DataEntrySettings to Xml
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // One element with every value as an attribute and no children, the shape that ReadXml
            // consumes.
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the attributes of the element into the XmlWriter
        /// </summary>
        /// <param name="writer">The XmlWriter to write to</param>
        protected internal virtual void WriteXmlAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString(xmlName, this.Name);
            writer.WriteAttributeString(xmlStartParallelName, this.StartParallelName);
            writer.WriteAttributeString(xmlStartFieldAction, Enum.GetName(typeof(StartFieldAction), this.StartFieldAction));
            writer.WriteAttributeString(xmlExpressionRouteInformationSource, Enum.GetName(typeof(RouteInformationSource), this.ExpressionRouteInformationSource));
            writer.WriteAttributeString(xmlExpressionEvaluationBehaviour, Enum.GetName(typeof(ExpressionEvaluationBehaviour), this.ExpressionEvaluationBehaviour));
            writer.WriteAttributeString(xmlReachabilityRouteInformationSource, Enum.GetName(typeof(RouteInformationSource), this.ReachabilityRouteInformationSource));
            writer.WriteAttributeString(xmlRouteFilter, System.Xml.XmlConvert.ToString((int)this.RouteFilter));
            writer.WriteAttributeString(xmlErrorsReachabilityInfluence, Enum.GetName(typeof(ErrorsReachabilityInfluence), this.ErrorsReachabilityInfluence));
            writer.WriteAttributeString(xmlFormAccessMode, Enum.GetName(typeof(FormAccessMode), this.FormAccessMode));
            // A null or empty trace path writes no attribute.
            if (!string.IsNullOrEmpty(this.TracePath))
            {
                writer.WriteAttributeString(xmlTracePath, this.TracePath);
            }
            writer.WriteAttributeString(xmlPageRefreshMode, Enum.GetName(typeof(PageRefreshMode), this.PageRefreshMode));
            writer.WriteAttributeString(xmlHideSpecialAnswerFirstTime, System.Xml.XmlConvert.ToString(this.HideSpecialAnswerFirstTime));
            writer.WriteAttributeString(xmlHideSpecialAnswerWhenResponse, System.Xml.XmlConvert.ToString(this.HideSpecialAnswerWhenResponse));
            writer.WriteAttributeString(xmlAuditTrailLevel, Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.AuditTrailLevel), this.AuditTrailLevel));
            writer.WriteAttributeString(xmlApplyRecordLocking, System.Xml.XmlConvert.ToString(this.ApplyRecordLocking));
            writer.WriteAttributeString(xmlCultureSource, Enum.GetName(typeof(CultureSource), this.CultureSource));
            writer.WriteAttributeString(xmlCompareEvaluationBehaviour, Enum.GetName(typeof(CompareEvaluationBehaviour), this.CompareEvaluationBehaviour));
            writer.WriteAttributeString(xmlSessionTimeout, System.Xml.XmlConvert.ToString(this.SessionTimeout));
            writer.WriteAttributeString(xmlSaveOnQuit, System.Xml.XmlConvert.ToString(this.SaveOnQuit));
            writer.WriteAttributeString(xmlSaveOnTimeout, System.Xml.XmlConvert.ToString(this.SaveOnTimeout));
            writer.WriteAttributeString(xmlDeleteSessionOnQuit, System.Xml.XmlConvert.ToString(this.DeleteSessionOnQuit));
            writer.WriteAttributeString(xmlDeleteSessionOnTimeout, System.Xml.XmlConvert.ToString(this.DeleteSessionOnTimeout));
            writer.WriteAttributeString(xmlLoginRequired, System.Xml.XmlConvert.ToString(this.LoginRequired));
            writer.WriteAttributeString(xmlUseCati, System.Xml.XmlConvert.ToString(this.UseCati));
        }

        /// <summary>
        /// Reads the attributes of the element from the XmlReader
        /// </summary>
        /// <param name="reader">The XmlReader to read from</param>
        protected internal virtual void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            // Name and StartParallelName become null when absent. The enum attributes up to
            // FormAccessMode are required, because Enum.Parse throws on a missing value and
            // matches member names case-sensitively.
            _name = reader.GetAttribute(xmlName);
            _startParallelName = reader.GetAttribute(xmlStartParallelName);
            _startFieldAction = (StartFieldAction)Enum.Parse(typeof(StartFieldAction), reader.GetAttribute(xmlStartFieldAction));
            _expressionRouteInformationSource = (RouteInformationSource)Enum.Parse(typeof(RouteInformationSource), reader.GetAttribute(xmlExpressionRouteInformationSource));
            _reachabilityRouteInformationSource = (RouteInformationSource)Enum.Parse(typeof(RouteInformationSource), reader.GetAttribute(xmlReachabilityRouteInformationSource));
            // Stored as an integer, matching WriteXmlAttributes.
            _routeFilter = (RouteFilter)System.Xml.XmlConvert.ToInt32(reader.GetAttribute(xmlRouteFilter));
            _errorsReachabilityInfluence = (ErrorsReachabilityInfluence)Enum.Parse(typeof(ErrorsReachabilityInfluence), reader.GetAttribute(xmlErrorsReachabilityInfluence));
            _formAccessMode = (FormAccessMode)Enum.Parse(typeof(FormAccessMode), reader.GetAttribute(xmlFormAccessMode));
            _tracePath = reader.GetAttribute(xmlTracePath);
            // From here on the attributes are optional; when one is absent, most fields keep their
            // current value.
            string xmlValue = reader.GetAttribute(xmlPageRefreshMode);
            if (xmlValue != null)
            {
                _pageResfeshMode = (PageRefreshMode)Enum.Parse(typeof(PageRefreshMode), xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlHideSpecialAnswerFirstTime);
            if (xmlValue != null)
            {
                _hideSpecialAnswerFirstTime = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlHideSpecialAnswerWhenResponse);
            if (xmlValue != null)
            {
                _hideSpecialAnswerWhenResponse = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlAuditTrailLevel);
            if (xmlValue != null)
            {
                _auditTrailLevel = (PritaNor.Blaise.Layout.Shared.AuditTrailLevel)Enum.Parse(typeof(PritaNor.Blaise.Layout.Shared.AuditTrailLevel), xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlApplyRecordLocking);
            if (xmlValue != null)
            {
                _applyRecordLocking = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlCultureSource);
            if (xmlValue != null)
            {
                _cultureSource = (CultureSource)Enum.Parse(typeof(CultureSource), xmlValue);
            }
            else
            {
                // A missing culture source reads as Client rather than the DatamodelLanguage a new
                // instance starts with.
                _cultureSource = CultureSource.Client;
            }
            xmlValue = reader.GetAttribute(xmlCompareEvaluationBehaviour);
            if (xmlValue != null)
            {
                _compareEvaluationBehaviour = (CompareEvaluationBehaviour)Enum.Parse(typeof(CompareEvaluationBehaviour), xmlValue);
            }
            else
            {
                // Compare behaviour and session timeout reset to Strict and 0 when absent instead
                // of keeping the current value.
                _compareEvaluationBehaviour = CompareEvaluationBehaviour.Strict;
            }
            xmlValue = reader.GetAttribute(xmlSessionTimeout);
            if (xmlValue != null)
            {
                _sessionTimeout = System.Xml.XmlConvert.ToInt32(xmlValue);
            }
            else
            {
                _sessionTimeout = 0;
            }
            xmlValue = reader.GetAttribute(xmlSaveOnTimeout);
            if (xmlValue != null)
            {
                _saveOnTimeout = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlSaveOnQuit);
            if (xmlValue != null)
            {
                _saveOnQuit = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlDeleteSessionOnTimeout);
            if (xmlValue != null)
            {
                _deleteSessionOnTimeout = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlDeleteSessionOnQuit);
            if (xmlValue != null)
            {
                _deleteSessionOnQuit = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlLoginRequired);
            if (xmlValue != null)
            {
                _loginRequired = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
            xmlValue = reader.GetAttribute(xmlUseCati);
            if (xmlValue != null)
            {
                _useCati = System.Xml.XmlConvert.ToBoolean(xmlValue);
            }
        }

        /// <summary>
        /// Raised synchronously after the field is updated, so handlers already see the new value.
        /// </summary>
        public event EventHandler<ChangeEventArgs> Changed;

        /// <summary>
        /// Central gate for events: false does nothing, which lets coupled updates suppress extra
        /// notifications.
        /// </summary>
        private void NotifyChangeIfNeeded(bool isChanged)
        {
            if (isChanged)
            {
                if (this.Changed != null)
                    this.Changed(this, new ChangeEventArgs());
            }
        }

        /// <summary>
        /// Read settings from (ini file content) string
        /// </summary>
        /// <param name="xml"></param>
        public void ReadFromString(string xml)
        {
            // Null and empty input both throw ArgumentNullException.
            if (!string.IsNullOrEmpty(xml))
            {
                using (System.IO.StringReader reader = new System.IO.StringReader(xml))
                {
                    System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(reader);
                    // With no resolver, external references in the XML are not resolved.
                    xmlReader.XmlResolver = null;
                    try
                    {
                        // A non-optional read, so the text must start with a DataEntrySettings
                        // element.
                        ReadXml(xmlReader);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
            else
            {
                throw new ArgumentNullException("xml");
            }
        }

        /// <summary>
        /// Write settings to (ini file content) string
        /// </summary>
        /// <returns></returns>
        public string WriteToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // No declaration and no indentation, so the result is just the single element, such as
            // <DataEntrySettings Name="StrictInterviewing" ... />, which ReadFromString accepts.
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = false;
            settings.Encoding = System.Text.Encoding.Unicode;
            settings.OmitXmlDeclaration = true;
            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(builder, settings))
            {
                try
                {
                    WriteXml(xmlWriter);
                }
                finally
                {
                    xmlWriter.Close();
                }
            }
            // Read after the writer is closed, so all buffered output has been flushed into the
            // builder.
            return builder.ToString();
        }

        /// <summary>
        /// The identity for IIdentifiableObject is the Name.
        /// </summary>
        public string Key
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Stores the name without involving the owner. A change in case alone is stored but raises
        /// no Changed event: "Main" to "MAIN" updates _name silently.
        /// </summary>
        public void SetKey(string value)
        {
            bool changed = !StringComparer.OrdinalIgnoreCase.Equals(_name, value);
            _name = value;
            NotifyChangeIfNeeded(changed);
        }
    }
}
