using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// State of the current interview page: active field and group, language, layout set, data
    /// entry settings and page numbers.
    /// </summary>
    [Serializable]
    public class LayoutModelState : IDataObject, IInterviewState
    {
        Resolution _targetResolution;
        ScaleInfo _scaleInfo;

        List<ParallelInfo> _parallelInfo;
        List<LanguageInfo> _languageInfo;
        List<LayoutSetGroupInfo> _layoutSetGroupInfo;
        List<DataEntrySettingsInfo> _dataEntrySettingsInfo;

        int _previousPageIndex;
        NavigationDirection _navigationDirection;
        int? _formID;

        string _activeFieldName;
        string _activeGroupName;
        IProvideActiveGroupName _groupNameProvider;
        string _languageName;

        public LayoutModelState()
        {
            Init();
        }
        /// <summary>
        /// Shared by both constructors so the lists are never null; MaxPageIndex starts at 1 and
        /// direction at Next.
        /// </summary>
        private void Init()
        {
            _maxPageIndex = 1;
            _previousPageIndex = 0;
            _navigationDirection = NavigationDirection.Forward;
            _formID = null;

            _targetResolution = new Resolution();
            _scaleInfo = new ScaleInfo();

            _parallelInfo = new List<ParallelInfo>();
            _languageInfo = new List<LanguageInfo>();
            _layoutSetGroupInfo = new List<LayoutSetGroupInfo>();
            _dataEntrySettingsInfo = new List<DataEntrySettingsInfo>();
        }

        /// <summary>
        /// Copies only the interview identity and selection names; page indices and the info lists
        /// keep their defaults.
        /// </summary>
        public LayoutModelState(IInterviewState state)
        {
            // Init runs before the null check, so the lists exist before any copied setter uses
            // them.
            Init();
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }
            this.ActiveFieldName = state.ActiveFieldName;
            this.ActualLayoutSetName = state.ActualLayoutSetName;
            this.DataEntrySettingsName = state.DataEntrySettingsName;
            this.FormID = state.FormID;
            this.InstrumentGuid = state.InstrumentGuid;
            this.InstrumentName = state.InstrumentName;
            // The language list is still empty here, so the cached language is null and gets
            // resolved later by ActiveCultureId or ResourceLanguageName.
            this.LanguageName = state.LanguageName;
            this.LayoutSetGroupName = state.LayoutSetGroupName;
            this.ParallelName = state.ParallelName;
            this.RuleSessionId = state.RuleSessionId;
            this.ServerPark = state.ServerPark;
            this.StyleName = state.StyleName;
            this.CustomPageName = state.CustomPageName;
        }

        public string InstrumentName
        {
            get;
            set;
        }

        /// <summary>
        /// The unique instrument guid of the survey
        /// </summary>
        [DisallowInExpression]
        public Guid InstrumentGuid
        {
            get;
            set;
        }

        /// <summary>
        /// The unique instrument guid of the survey
        /// </summary>
        public string InstrumentId
        {
            get
            {
                return this.InstrumentGuid.ToString();
            }
        }

        /// <summary>
        /// The name of the current layoutset
        /// </summary>
        public string ActualLayoutSetName
        {
            get;
            set;
        }
        public string LayoutSetGroupName
        {
            get;
            set;
        }

        public string ParallelName
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the activated language (empty if no language was set).
        /// </summary>
        public string LanguageName
        {
            get
            {
                return _languageName;
            }
            // Refreshes the cached language against the current list; if the list is replaced
            // later the cache may keep the old entry.
            set
            {
                _languageName = value;
                _activeLanguageInfo = _languageInfo.FirstOrDefault(
                    li => string.Equals(li.Name, value, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Sets the name of the field to focus on. Note that this name must be fully qualified. This means that records must be referenced by
        /// their tag names, and that array elements must be referenced by indices.
        /// </summary>
        public string ActiveFieldName
        {
            get
            {
                return _activeFieldName;
            }
            set
            {
                // Clearing the field, or switching to a different field, drops the cached group;
                // setting the same name again keeps it, case-insensitively.
                if (string.IsNullOrEmpty(value) ||
                    !string.IsNullOrEmpty(_activeFieldName) && !_activeFieldName.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    _activeGroupName = null;
                }
                _activeFieldName = value;
            }
        }

        /// <summary>
        /// Resolved lazily through the provider and cached; returns an empty string when there is
        /// no provider or no active field.
        /// </summary>
        public string ActiveGroupName
        {
            get
            {
                if (_activeGroupName != null)
                    return _activeGroupName;

                if (_groupNameProvider != null && !string.IsNullOrEmpty(this.ActiveFieldName))
                {
                    // A provider result of empty is cached too, so it is not recomputed until the
                    // active field changes.
                    _activeGroupName = _groupNameProvider.GetActiveGroupName(this.ActiveFieldName);
                    return _activeGroupName;
                }
                return string.Empty;
            }
        }

        internal void SetActiveGroupNameProvider(IProvideActiveGroupName provider)
        {
            _groupNameProvider = provider;
        }

        /// <summary>
        /// Returns the name of the CBF. Not of real interest by the client, but can be useful for testing.
        /// </summary>
        public string ResourceSetName
        {
            get;
            set;
        }

        public string RuleSessionId
        {
            get;
            set;
        }

        public string ServerPark
        {
            get;
            set;
        }

        public bool IsCawi { get; set; }

        public bool IsCati { get; set; }

        public string DataEntrySettingsName
        {
            get;
            set;
        }

        public PageKind ActivePageKind
        {
            get
            {
                PageKind pageKind = PageKind.General;

                // An empty name gives General; a name matching a PageKind member gives that kind;
                // any other name gives Custom.
                if (!string.IsNullOrEmpty(CustomPageName) && !Enum.TryParse<PageKind>(CustomPageName, out pageKind))
                {
                    pageKind = PageKind.Custom;
                }

                return pageKind;
            }
        }

        public string CustomPageName { get; set; }

        /// <summary>
        /// Empty string when no language matches LanguageName.
        /// </summary>
        public string ActiveCultureId
        {
            get
            {
                if (_activeLanguageInfo == null)
                {
                    _activeLanguageInfo = _languageInfo.FirstOrDefault(
                        li => string.Equals(li.Name, LanguageName, StringComparison.OrdinalIgnoreCase));
                }
                return _activeLanguageInfo == null ? string.Empty : _activeLanguageInfo.CultureID;
            }
        }

        public string ResourceLanguageName
        {
            get
            {
                if (_activeLanguageInfo == null)
                {
                    _activeLanguageInfo = _languageInfo.FirstOrDefault(
                        li => string.Equals(li.Name, LanguageName, StringComparison.OrdinalIgnoreCase));
                }
                // Falls back to LanguageName when no language matches or it has no MappedLanguage.
                return _activeLanguageInfo == null
                    ? LanguageName
                    : string.IsNullOrEmpty(_activeLanguageInfo.MappedLanguage) ? LanguageName : _activeLanguageInfo.MappedLanguage;
            }
        }

        LanguageInfo _activeLanguageInfo;

        /// <summary>
        /// The list of parallel instruments.
        /// </summary>
        [DisallowInExpression]
        public List<ParallelInfo> ParallelInfo
        {
            get
            {
                return this._parallelInfo;
            }
            set
            {
                this._parallelInfo = value;
            }
        }

        /// <summary>
        /// The instrument that is currently being interviewed from the list of parallel instruments, if any, as 
        /// indicated by ParallelName.
        /// </summary>
        public ParallelInfo CurrentParallel
        {
            // Null when ParallelName is null. Otherwise returns the last case-insensitive match,
            // or the first entry when none matches.
            get
            {
                ParallelInfo current = null;
                if (this.ParallelName != null)
                {
                    foreach (var info in this.ParallelInfo)
                    {
                        if (current == null ||
                            StringComparer.OrdinalIgnoreCase.Equals(info.Name, this.ParallelName))
                        {
                            current = info;
                        }
                    }
                }
                return current;
            }
        }

        /// <summary>
        /// The list of available languages in this configuration.
        /// For example, in the SD 'NL' can contain the languages 'Nederlands' and 'English'.
        /// </summary>
        [DisallowInExpression]
        public List<LanguageInfo> LanguageInfo
        {
            get
            {
                return _languageInfo;
            }
            set
            {
                _languageInfo = value;
            }
        }

        /// <summary>
        /// The list of available layoutsets in this configuration.
        /// </summary>
        [DisallowInExpression]
        public List<LayoutSetGroupInfo> LayoutSetGroupInfo
        {
            get
            {
                return this._layoutSetGroupInfo;
            }
            set
            {
                this._layoutSetGroupInfo = value;
            }
        }

        /// <summary>
        /// The list of available dataentrysettings in this configuration.
        /// </summary>
        [DisallowInExpression]
        public List<DataEntrySettingsInfo> DataEntrySettingsInfo
        {
            get
            {
                return _dataEntrySettingsInfo;
            }
            set
            {
                _dataEntrySettingsInfo = value;
            }
        }

        [DisallowInExpression]
        public DataEntrySettingsInfo CurrentDataEntrySettings
        {
            get
            {
                // Same rule as CurrentParallel: the last name match wins, otherwise the first
                // entry; null only for an empty list.
                DataEntrySettingsInfo desInfo = null;
                foreach (var info in _dataEntrySettingsInfo)
                {
                    if (desInfo == null ||
                        StringComparer.OrdinalIgnoreCase.Equals(info.Name, this.DataEntrySettingsName))
                    {
                        desInfo = info;
                    }
                }
                return desInfo;
            }
        }

        public RuntimeSettings RuntimeSettings
        {
            get
            {
                DataEntrySettingsInfo desInfo = CurrentDataEntrySettings;
                if (desInfo != null)
                {
                    return desInfo.RuntimeSettings;
                }
                return null;
            }
        }

        /// <summary>
        /// Whether the value of a Special Answer should be visible or not.
        /// </summary>
        /// <param name="field">The DataField to which the Special Answer belongs.</param>
        /// <returns>True if the value of the Special Answer field should be hidden.</returns>
        public bool HideSpecialAnswers(DataField field)
        {
            // Without runtime settings special answers are always shown.
            if (CurrentDataEntrySettings == null || CurrentDataEntrySettings.RuntimeSettings == null)
            {
                return false;
            }

            var runtimeSettings = CurrentDataEntrySettings.RuntimeSettings;

            // Hidden when unvisited with HideSpecialAnswerFirstTime, or when answered with
            // HideSpecialAnswerWhenResponse.
            return
                (runtimeSettings.HideSpecialAnswerFirstTime && !field.IsVisited) ||
                (runtimeSettings.HideSpecialAnswerWhenResponse && field.DataValue.AnswerStatus == AnswerStatus.Response);
        }

        /// <summary>
        /// PageIndex is the number of the Data Entry Page corresponding to the active screen.
        /// </summary>
        [DisallowInExpression]
        public int PageIndex
        {
            get;
            set;
        }

        /// <summary>
        /// DisplayPageIndex equals PageIndex incremented by one. It is the displayed page index.
        /// </summary>
        public int DisplayPageIndex
        {
            get
            {
                // PageIndex 0 is displayed as page 1.
                return PageIndex + 1;
            }
        }

        int _maxPageIndex;

        /// <summary>
        /// The highest index of a DataEntry page.
        /// </summary>
        public int MaxPageIndex
        {
            get
            {
                return _maxPageIndex;
            }
            set
            {
                // Zero and negative values are ignored, so MaxPageIndex stays at least 1.
                if (value > 0)
                {
                    _maxPageIndex = value;
                }
            }
        }

        /// <summary>
        /// Name of the layout style.
        /// </summary>
        public string StyleName
        {
            get;
            set;
        }

        /// <summary>
        /// The resolution for which the current layout must be scaled.
        /// </summary>
        [DisallowInExpression]
        public Resolution TargetResolution
        {
            get
            {
                return _targetResolution;
            }
            set
            {
                _targetResolution = value;
            }
        }

        /// <summary>
        /// The information (available position of information) used for scaling. 
        /// </summary>
        [DisallowInExpression]
        public ScaleInfo ScaleInfo
        {
            get
            {
                return _scaleInfo;
            }
            set
            {
                _scaleInfo = value;
            }
        }

        /// <summary>
        /// The flow direction of the active language.
        /// </summary>
        public FlowDirection FlowDirection
        {
            get
            {
                // Unlike the cached language, this looks the language up on every read; unknown or
                // unset languages give LeftToRight.
                if (this.LanguageInfo != null && this.LanguageName != null)
                {
                    LanguageInfo languageInfo = this.LanguageInfo.FirstOrDefault(
                        li => StringComparer.OrdinalIgnoreCase.Equals(li.Name, this.LanguageName));

                    if (languageInfo != null)
                    {
                        return languageInfo.IsLeftToRight ?
                            FlowDirection.LeftToRight : FlowDirection.RightToLeft;
                    }
                }
                return FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Index of the previous page
        /// </summary>
        public int PreviousPageIndex
        {
            get
            {
                return _previousPageIndex;
            }
            set
            {
                // Negative values are ignored.
                if (value >= 0)
                {
                    _previousPageIndex = value;
                }
            }
        }

        /// <summary>
        /// Navigation direction at the moment the specific data entry page was activated.
        /// </summary>
        public NavigationDirection NavigationDirection
        {
            get
            {
                return _navigationDirection;
            }
            set
            {
                _navigationDirection = value;
            }
        }

        /// <summary>
        /// Gets and sets the form id of the currently selected questionnaire.
        /// </summary>
        [DisallowInExpression]
        public int? FormID
        {
            get
            {
                return _formID;
            }
            set
            {
                _formID = value;
            }
        }

        /// <summary>
        /// Returns the kind of the data object.
        /// </summary>
        [DisallowInExpression]
        public DataKind Kind
        {
            get
            {
                return DataKind.LayoutModelState;
            }
        }
    }
}
