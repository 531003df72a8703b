/*
 * Holds the per-record settings used while checking and routing: language, active parallel, data
 * entry settings, CATI/CAWI flags, route sources, evaluation behaviours, trace path and a seedable
 * random generator. Several getters prefer the selected data entry settings over local fields, so
 * their setters only change fallbacks. Setters raise Changed, named after the XML attribute, only
 * on a real change. Settings are stored as attributes of one XML element. ReadXml assigns fields
 * directly, so FinalizeReadXml must run afterwards to restore the active parallel. Changing
 * ActiveParallelName validates the target and moves the active and route-determining flags between
 * parallels.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Data.DataStructure
{
    public class CheckSettings : ICheckSettings
    {
        /// <summary>
        /// Zero-based; ActiveLanguageValue exposes it as index+1.
        /// </summary>
        private int _activeLanguageIndex;
        /// <summary>
        /// Empty or null means the main parallel, "PRIMARY" means the primary-key parallel, and any
        /// other name means a block parallel; see ActiveParallelKind.
        /// </summary>
        private string _activeParallelName;

        private string _dataEntrySettingsName;
        /// <summary>
        /// Position of the settings named by _dataEntrySettingsName within _dataEntrySettings; null
        /// means not yet resolved, and CurrentDataEntrySettings resolves it on first use.
        /// </summary>
        private int? _dataEntrySettingsIndex;

        private bool _isCawi;
        private bool _isCati;

        private string _tracePath;
        private TraceRules _traceRules;

        private RouteInformationSource _expressionRouteInformationSource;
        private ExpressionEvaluationBehaviour _expressionEvaluationBehaviour;
        private RouteInformationSource _reachabilityRouteInformationSource;
        private CompareEvaluationBehaviour _compareEvaluationBehaviour;
        //
        private ILanguageCollection _languages;
        private IDataEntrySettingsCollection _dataEntrySettings;
        /// <summary>
        /// True when the data model has a PRIMARY key; the primary-key parallel is then the initial
        /// parallel.
        /// </summary>
        private bool _hasKeyParallel;
        private readonly HierarchicalDataRecord _record;

        // Randomseed for planned Random function
        private int? _randomseed;

        /// <summary>
        /// Generator built from _randomseed; it is rebuilt lazily after a reseed or after reading
        /// from XML.
        /// </summary>
        private Random _myRandom;
        /// <summary>
        /// Number of times the Random getter has returned the seeded generator, so a rebuilt
        /// generator can skip ahead to the same point in its sequence.
        /// </summary>
        private int _myRandomUse;

        /// <summary>
        /// contructor
        /// </summary>
        /// <param name="record"></param>
        protected internal CheckSettings(HierarchicalDataRecord record)
        {
            ActiveCheckKind = CheckKind.Check; // default
            _expressionRouteInformationSource = RouteInformationSource.RuntimeRouteStatus; // default
            _expressionEvaluationBehaviour = ExpressionEvaluationBehaviour.UseResultStatus; // default
            _activeLanguageIndex = 0; // default
            _activeParallelName = String.Empty; // default
            _reachabilityRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;
            _compareEvaluationBehaviour = CompareEvaluationBehaviour.Strict;
            _isCati = false; //default
            _isCawi = false; // default

            // A null record leaves only the defaults: no languages, no data entry settings and no
            // key parallel.
            if (record != null)
            {
                IPreparedDatamodel model = record.DataModel;
                if (model != null)
                {
                    // _languages stays null when the model defines no languages, and the
                    // ActiveLanguageIndex setter then ignores every value.
                    if (model.Languages.Count > 0)
                    {
                        _languages = model.Languages;
                    }
                    _hasKeyParallel = model.Keys.IndexOf("PRIMARY") >= 0;
                    if (_hasKeyParallel) // data model with a keyseries
                    { // Primary parallel is active as default
                        _activeParallelName = "PRIMARY";
                        record.FormStatus = FormStatus.RouteNotCompleted; // The standard status for a newly opened case
                    }

                    // The first data entry settings become current by default, with their index
                    // already resolved.
                    if (model.DataEntrySettings.Count > 0)
                    {
                        _dataEntrySettings = model.DataEntrySettings;
                        _dataEntrySettingsName = _dataEntrySettings[0].Name;
                        _dataEntrySettingsIndex = 0;
                    }
                }
                _record = record;
            }
        }

        internal void InitializeForCheck()
        {
            ActiveCheckKind = CheckKind.Check;
        }

        internal CheckKind ActiveCheckKind { get; set; }

        public RouteInformationSource ExpressionRouteInformationSource // used for execute rules
        {
            // While data entry settings are selected they supply this value; the setter only
            // changes the local fallback, so an assignment may not alter what the getter returns.
            get
            {
                if (CurrentDataEntrySettings != null)
                {
                    return CurrentDataEntrySettings.ExpressionRouteInformationSource;
                }

                return _expressionRouteInformationSource;
            }
            set
            {
                bool isChanged = value != _expressionRouteInformationSource;
                _expressionRouteInformationSource = value;
                // Switching the expression source to RuntimeRouteStatus also forces the
                // reachability source to RuntimeRouteStatus, without a separate Changed event for
                // it.
                if (isChanged && value == RouteInformationSource.RuntimeRouteStatus)
                { // change also reachability value
                    _reachabilityRouteInformationSource = RouteInformationSource.RuntimeRouteStatus;
                }
                NotifyChangeIfNeeded(isChanged, xmlExpressionRouteInformationSource);
            }
        }

        public virtual RouteInformationSource ReachabilityRouteInformationSource // used for reachability of fieldbased questions
        {
            get
            {
                if (CurrentDataEntrySettings != null)
                {
                    return
                        CurrentDataEntrySettings.ReachabilityRouteInformationSource;
                }

                return _reachabilityRouteInformationSource;
            }
            set
            {
                bool isChanged = value != _reachabilityRouteInformationSource;
                _reachabilityRouteInformationSource = value;
                // Switching reachability to DatamodelDefinition also forces the expression source
                // to DatamodelDefinition, raising only this property's Changed event.
                if (isChanged && value == RouteInformationSource.DatamodelDefinition)
                { // change also expression route status
                    _expressionRouteInformationSource = RouteInformationSource.DatamodelDefinition;
                }
                NotifyChangeIfNeeded(isChanged, xmlReachabilityRouteInformationSource);
            }
        }

        /// <summary>
        /// set active language by its index (not by its value, which is index+1)
        /// </summary>
        public int ActiveLanguageIndex
        {
            get
            {
                return _activeLanguageIndex;
            }
            set
            {
                // Out-of-range values, and any value when the model has no languages, are ignored
                // without an exception or event.
                if (_languages != null)
                {
                    if (value >= 0 && value < _languages.Count)
                    {
                        bool isChanged = _activeLanguageIndex != value;
                        _activeLanguageIndex = value;
                        NotifyChangeIfNeeded(isChanged, xmlActiveLanguageIndex);
                    }
                }
            }
        }

        public string ActiveParallelName
        {
            get { return _activeParallelName; }
            set
            {
                // Names are compared case-insensitively; setting the same name in any casing is a
                // no-op with no event.
                bool isChanged = !StringComparer.OrdinalIgnoreCase.Equals(_activeParallelName, value);
                if (isChanged)
                {
                    // The old kind and the old active parallel are captured before the name
                    // changes, because both are derived from _activeParallelName.
                    ParallelKind oldActiveParallelKind = ActiveParallelKind;
                    CheckParallel currentActiveParallel = _record.GetActiveParallel();
                    // An empty name selects the main parallel, and "PRIMARY" skips validation when
                    // the model has a key; both skip the checks below.
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (!(_hasKeyParallel && StringComparer.OrdinalIgnoreCase.Equals(value, "PRIMARY")))
                        {
                            // The name must resolve to a BlockParallel; otherwise
                            // ArgumentException is thrown and nothing has changed yet.
                            if (!(_record.Parallels.GetBlockParallel(value) is BlockParallel parallel))
                            {
                                throw new ArgumentException(String.Format("Not allowed parallelname {0}",value));
                            }

                            // execute Main rules to be able to determine canbeActive
                            if (_record.MainParallel.IsExecuteRulesNeeded(this))
                            {
                                _record.ExecuteRules(_record.MainParallel);
                            }

                            // This throws after the main rules may already have run, but before
                            // any name or flag has changed.
                            if(!parallel.CanBeActive)
                            {
                                throw new ArgumentException(String.Format("Parallel {0} is not on route", value));
                            }
                        }
                    }
                    // set new active parallel, name could be changed
                    _activeParallelName = value;
                    // Order matters. Clearing DeterminesRouteStatus on the old parallel also
                    // clears its IsActive. The parallel then looked up by the new name becomes
                    // active, which also makes it route-determining.
                    currentActiveParallel.DeterminesRouteStatus = false;
                    _record.GetActiveParallel().IsActive = true;
                    // Between two block parallels this is skipped, since the previous one already
                    // lost its flags above. Example: moving from Main to Block re-enables route
                    // determination for the block parallels.
                    if (ActiveParallelKind != oldActiveParallelKind)
                    { // changed active parallel kind, so manage route status determination of parallels
                        if (oldActiveParallelKind == ParallelKind.Block)
                        {
                            Parallels.DeterminesRouteStatus = false; // make all blockparallels inactive
                        }
                        if (ActiveParallelKind == ParallelKind.Block)
                        {
                            Parallels.DeterminesRouteStatus = true; // reconstruct blockparallel.isactive per item
                        }
                    }
                    NotifyChangeIfNeeded(isChanged, xmlActiveParallelName);
                }
            }
        }

        private IModeCollection Modes
        {
            get
            {
                IMultiModePreparedDatamodel mmm = _record.MultiModelDatamodel;
                return mmm != null ? mmm.Modes : null;
            }
        }

        /// <summary>
        /// access to parallels for other actions in CheckSettings
        /// </summary>
        private ParallelCollection Parallels
        {
            get { return _record.Parallels as ParallelCollection; }
        }

        public ParallelKind ActiveParallelKind
        {
            get
            {
                // Derived only from the name, without checking _hasKeyParallel: empty or null
                // gives Main, "PRIMARY" in any casing gives PrimaryKey, and anything else gives
                // Block.
                if (String.IsNullOrEmpty(ActiveParallelName))
                {
                    return ParallelKind.Main;
                }
                if (StringComparer.OrdinalIgnoreCase.Equals(ActiveParallelName, "PRIMARY"))
                {
                    return ParallelKind.PrimaryKey;
                }
                return ParallelKind.Block;
            }
        }

        internal int ActiveLanguageValue
        {
            // Example: index 0 corresponds to value 1. The setter goes through
            // ActiveLanguageIndex, so its range check and Changed event apply.
            get { return _activeLanguageIndex + 1; }
            set { ActiveLanguageIndex = value - 1; }
        }

        public ExpressionEvaluationBehaviour ExpressionEvaluationBehaviour
        {
            // Only the selected data entry settings, the constructor default or ReadXml determine
            // the returned value.
            get
            {
                if (CurrentDataEntrySettings != null)
                {
                    return CurrentDataEntrySettings.ExpressionEvaluationBehaviour;
                }

                return _expressionEvaluationBehaviour;
            }
// ReSharper disable once ValueParameterNotUsed
            set
            {
            }
        }

        /// <summary>
        /// Default false: is this application in CATI-mode
        /// </summary>
        public bool IsCati
        {
            get
            {
                return _isCati;
            }
            set
            {
                bool isChanged = (value != _isCati);
                _isCati = value;
                NotifyChangeIfNeeded(isChanged, xmlIsCati);
            }
        }

        /// <summary>
        /// Default false: is this application in CAWI-mode
        /// </summary>
        public bool IsCawi
        {
            get
            {
                return _isCawi;
            }
            set
            {
                bool isChanged = (value != _isCawi);
                _isCawi = value;
                NotifyChangeIfNeeded(isChanged, xmlIsCawi);
            }
        }

        /// <summary>
        /// compare before evaluate rules
        /// </summary>
        public CompareEvaluationBehaviour CompareEvaluationBehaviour
        {
            get
            {
                if (CurrentDataEntrySettings != null)
                {
                    return CurrentDataEntrySettings.CompareEvaluationBehaviour;
                }

                return _compareEvaluationBehaviour;
            }
            // Protected and silent: no Changed event is raised.
            protected set
            {
                _compareEvaluationBehaviour = value;
            }
        }

        #region INotifyChange Members

        public event EventHandler<PropertyChangedEventArgs> Changed;

        /// <summary>
        /// notify propagation of property value changed
        /// </summary>
        /// <param name="isChanged">flag when something was changed</param>
        /// <param name="propertyName">name of the changed property</param>
        private void NotifyChangeIfNeeded(bool isChanged, string propertyName)
        {
            // Handlers receive the XML attribute constant as the property name, for example
            // "IsCawi".
            if (isChanged && Changed != null)
            {
                Changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // The element is required here; if the reader is on another element, ReadStartElement
            // throws XmlException.
            ReadXml(reader, false);
        }

        protected internal void ReadXml(XmlReader reader, bool isOptional)
        {
            // Attributes are read before ReadStartElement because that call moves the reader past
            // the start tag. An empty element is consumed entirely by ReadStartElement, so no end
            // element is read.
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmpty = reader.IsEmptyElement;
                ReadXmlAttributes(reader);
                reader.ReadStartElement();
                if (!isEmpty)
                {
                    reader.ReadEndElement();
                }
            }
            else if (!isOptional)
            {
                // Reached only when the element is absent and required; naming the expected
                // element makes the reader throw XmlException.
                reader.ReadStartElement(xmlElementName);
            }
        }

        private const string xmlElementName = "CheckSettings";

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// These names form the stored attribute format; changing any of them makes previously
        /// written data unreadable by ReadXmlAttributes.
        /// </summary>
        private const string xmlActiveParallelName = "ActiveParallelName";
        private const string xmlInstrumentName = "InstrumentName";
        private const string xmlActiveLanguageIndex = "ActiveLanguageIndex";
        private const string xmlExpressionRouteInformationSource = "ExpressionRouteInformationSource";
        private const string xmlExpressionEvaluationBehaviour = "ExpressionEvaluationBehaviour";
        private const string xmlReachabilityRouteInformationSource = "ReachabilityRouteInformationSource";
        private const string xmlIsCati = "IsCati";
        private const string xmlIsCawi = "IsCawi";
        private const string xmlTracePath = "TracePath";
        private const string xmlDataEntrySettingsName = "DataEntrySettingsName";
        private const string xmlCompareEvaluationBehaviour = "CompareEvalationBehaviour";
        private const string xmlRandomseed = "Randomseed";
        private const string xmlRandomUse = "RandomUse";

        protected internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            // The getters are written, so the stored values are the effective ones, which may come
            // from the selected data entry settings rather than the local fields.
            writer.WriteAttributeString(xmlActiveLanguageIndex, XmlConvert.ToString(ActiveLanguageIndex));
            writer.WriteAttributeString(xmlActiveParallelName, ActiveParallelName);
            if(!String.IsNullOrEmpty(DataEntrySettingsName))
            { // only if used
                writer.WriteAttributeString(xmlDataEntrySettingsName, DataEntrySettingsName);
            }
            writer.WriteAttributeString(xmlExpressionRouteInformationSource, Enum.GetName(typeof(RouteInformationSource), ExpressionRouteInformationSource));
            writer.WriteAttributeString(xmlExpressionEvaluationBehaviour, Enum.GetName(typeof(ExpressionEvaluationBehaviour), ExpressionEvaluationBehaviour));
            writer.WriteAttributeString(xmlReachabilityRouteInformationSource, Enum.GetName(typeof(RouteInformationSource), ReachabilityRouteInformationSource));
            writer.WriteAttributeString(xmlIsCawi, XmlConvert.ToString(IsCawi));
            if(!String.IsNullOrEmpty(TracePath))
            {
                writer.WriteAttributeString(xmlTracePath, TracePath);
            }
            writer.WriteAttributeString(xmlCompareEvaluationBehaviour, Enum.GetName(typeof(CompareEvaluationBehaviour), CompareEvaluationBehaviour));
            // The seed and use count are written together so that reading restores the generator
            // at the same position.
            if (_randomseed != null)
            {
                writer.WriteAttributeString(xmlRandomseed, XmlConvert.ToString(_randomseed.Value));
                writer.WriteAttributeString(xmlRandomUse, XmlConvert.ToString(_myRandomUse));
            }
        }

        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            // Fields are assigned directly, bypassing the setters: there is no validation, no
            // Changed event and no moving of parallel flags. FinalizeReadXml handles the flags. A
            // missing ActiveLanguageIndex or route source attribute makes the conversion throw.
            _activeLanguageIndex = XmlConvert.ToInt32(reader.GetAttribute(xmlActiveLanguageIndex));
            // Null when the attribute is absent, which ActiveParallelKind treats as Main.
            _activeParallelName = reader.GetAttribute(xmlActiveParallelName);
            _dataEntrySettingsName = reader.GetAttribute(xmlDataEntrySettingsName);
            // Clearing the index makes CurrentDataEntrySettings resolve it by name on next access.
            _dataEntrySettingsIndex = null; // unknow
            _expressionRouteInformationSource =
                (RouteInformationSource)
                    Enum.Parse(typeof(RouteInformationSource),
                        reader.GetAttribute(xmlExpressionRouteInformationSource));
            // Optional attributes keep their current value when absent or empty.
            string sx = reader.GetAttribute(xmlExpressionEvaluationBehaviour);
            if (!String.IsNullOrEmpty(sx))
            {
                _expressionEvaluationBehaviour =  (ExpressionEvaluationBehaviour)
                    Enum.Parse(typeof(ExpressionEvaluationBehaviour),
                        sx);
            }
            _reachabilityRouteInformationSource =
                (RouteInformationSource)
                    Enum.Parse(typeof(RouteInformationSource),
                        reader.GetAttribute(xmlReachabilityRouteInformationSource));
            _isCawi = XmlConvert.ToBoolean(reader.GetAttribute(xmlIsCawi));
            _tracePath = reader.GetAttribute(xmlTracePath);
            sx = reader.GetAttribute(xmlCompareEvaluationBehaviour);
            if (!String.IsNullOrEmpty(sx))
            {
                _compareEvaluationBehaviour = (CompareEvaluationBehaviour)
                    Enum.Parse(typeof(CompareEvaluationBehaviour),
                        sx);
            }
            sx = reader.GetAttribute(xmlRandomseed);
            // The use count is read only together with a seed; without a seed attribute, both
            // existing values are kept.
            if (!String.IsNullOrEmpty(sx))
            {
                _randomseed = XmlConvert.ToInt32(sx);
                sx = reader.GetAttribute(xmlRandomUse);
                if (!String.IsNullOrEmpty(sx))
                {
                    _myRandomUse = XmlConvert.ToInt32(sx);
                }
            }
        }

        private CheckParallel InitialParallel
        {
            get
            {
                // The parallel that determines route status from the start: the primary-key
                // parallel when the model has a PRIMARY key, otherwise the main parallel.
                return
                    _hasKeyParallel
                        ? (CheckParallel) _record.PrimaryKeyParallel
                        : _record.MainParallel;
            }
        }

        internal void FinalizeReadXml()
        {
            // If the parallel named by the restored name is already active, nothing changes.
            // Otherwise the initial parallel gives up route determination and activity, and the
            // named one becomes active.
            CheckParallel activeParallel = _record.GetActiveParallel();
            if (!activeParallel.IsActive)
            {
                InitialParallel.DeterminesRouteStatus = false; // Mainparallel and Primary Key DeterminesRouteStatus all the time
                activeParallel.IsActive = true; // make initial parallel active
                if (ActiveParallelKind == ParallelKind.Block)
                {
                    Parallels.DeterminesRouteStatus = true; // reconstruct blockparallel.isactive per item to be sure
                }
            }
        }

        #endregion

        public string DataEntrySettingsName
        {
            get
            {
                return _dataEntrySettingsName;
            }
            set
            {
                SetDataEntrySettingsName(value);
            }
        }

        internal void SetDataEntrySettingsName(string value, bool silent = false)
        {
            // A null or empty name is ignored, so this method cannot clear the selection.
            if (!String.IsNullOrEmpty(value))
            {
                bool isChanged = !StringComparer.OrdinalIgnoreCase.Equals(_dataEntrySettingsName, value);
                if (isChanged)
                {
                    // When the model has no data entry settings, any name is stored unchecked, and
                    // CurrentDataEntrySettings then returns null.
                    if (_dataEntrySettings != null)
                    {
                        int index = _dataEntrySettings.IndexOf(value);
                        if (index < 0)
                        {
                            // In silent mode an unknown name leaves all state unchanged without an
                            // exception; silent also suppresses the Changed event for a valid
                            // change.
                            if (silent)
                            {
                                return;
                            }

                            throw new ArgumentException(String.Format("Invalid DataEntrySettingsName {0}", value));
                        }
                        _dataEntrySettingsIndex = index;
                    }

                    _dataEntrySettingsName = value;
                }

                NotifyChangeIfNeeded(!silent & isChanged, xmlDataEntrySettingsName);
            }
        }

        public IDataEntrySettings CurrentDataEntrySettings
        {
            get
            {
                // The index is resolved lazily after ReadXml. If the name is not found, -1 is
                // cached and null is returned on every call until the name is set again.
                if (_dataEntrySettings != null && !String.IsNullOrEmpty(DataEntrySettingsName))
                {
                    if(!_dataEntrySettingsIndex.HasValue)
                    {
                        _dataEntrySettingsIndex = _dataEntrySettings.IndexOf(DataEntrySettingsName);
                    }
                    if(_dataEntrySettingsIndex>=0)
                    {
                        return _dataEntrySettings[_dataEntrySettingsIndex.Value];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Path to Tracefile for RouteInformationSource.Trace
        /// </summary>
        public string TracePath
        {
            get
            {
                // The selected data entry settings' trace path takes precedence; the setter only
                // changes the fallback.
                if (CurrentDataEntrySettings != null)
                {
                    return CurrentDataEntrySettings.TracePath;
                }

                return _tracePath;
            }
            set
            {
                _tracePath = value;
            }
        }
        public TraceRules TraceRules
        {
            get
            {
                if (!String.IsNullOrEmpty(TracePath))
                {
                    // TraceRules is created on first access from the path at that moment and then
                    // reused; a later TracePath change does not rebuild it.
                    if (_traceRules == null)
                    {
                        _traceRules = new TraceRules(TracePath);
                    }
                    return _traceRules;
                }

                return null;
            }
        }

        internal int RandomSeed
        {
            set
            {
                // A new seed discards the current generator and restarts the use count, so the
                // next access begins the sequence from its start.
                _randomseed = value;
                _myRandom = null;
                _myRandomUse = 0;
            }
        }

        /// <summary>
        /// Unseeded generator shared by every CheckSettings instance.
        /// </summary>
        private static Random _random = new Random();
        public Random Random
        {
            
            get
            {
                // Each access counts as one use. Example: after restoring seed S with RandomUse 3,
                // the rebuilt generator calls Next three times before returning. The replay is
                // exact only when each access draws one value.
                if (_randomseed != null)
                {
                    if (_myRandom == null)
                    {
                        _myRandom = new Random(_randomseed.Value);
                        for (int i = 0; i < _myRandomUse; i++)
                        {
                            _myRandom.Next();
                        }
                    }
                    ++_myRandomUse;
                    return _myRandom;
                }

                return _random;
            }
        }
    }
}
