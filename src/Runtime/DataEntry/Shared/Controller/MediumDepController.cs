/*
 * Keeps caches of media, control styles and fonts for the current render state, and holds a page
 * back until any missing resources have been fetched asynchronously. UpdateStateAndPage finds what
 * is missing and sends one request, passing the page in a DataEntryState. The reply comes back
 * through SetMediaAndControlStyles and SetMediaDictionary, which fill the caches and then process
 * and finalize that page. When nothing is missing, the page is processed at once. The class also
 * runs goto, set-property and custom actions and layout rules on the client where it can, with two
 * flags guarding against re-entry. Subclasses supply control lookup, property setting and
 * embedded-font handling.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.PropertyValues;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Meta.ValueTypes;

using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Expressions;
using ControlStyle = PritaNor.Blaise.Runtime.DataContract.Resource.ControlStyle;
using SetControlPropertyAction = PritaNor.Blaise.Layout.Actions.SetControlPropertyAction;
using GotoFieldAction = PritaNor.Blaise.Layout.Actions.GotoFieldAction;
using CustomAction = PritaNor.Blaise.Layout.Actions.CustomAction;
using ActionKind = PritaNor.Blaise.Layout.Actions.ActionKind;
using Expression = PritaNor.Blaise.Layout.Expressions.Expression;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public abstract class MediumDepController : DepController
    {
        /// <summary>
        /// Media keyed by name. It is emptied when the language, resource set or style changes (see
        /// DetermineMissingMediaAndControlStyles), so entries always belong to the current
        /// combination.
        /// </summary>
        private MediaElementDictionary _mediaCache = new MediaElementDictionary();
        /// <summary>
        /// Control styles keyed by style name. Only styles with a non-empty name and non-null
        /// PropertyStyles get in, so ApplyControlStyles never sees a style without property styles.
        /// </summary>
        private ControlStyleDictionary _controlStyleCache = new ControlStyleDictionary();
        /// <summary>
        /// Combined fonts. When this is empty and the new page implements IHasToolTipFontName,
        /// UpdateStateAndPage asks for fonts as well.
        /// </summary>
        private FontDictionary _fontCache = new FontDictionary();

        /// <summary>
        /// Set while layout rules run. Assigning field properties can raise change events that lead
        /// back into ExecuteLocalRules, and this flag makes those nested calls return without
        /// running the rules again.
        /// </summary>
        private bool _isExecutingLocalRules;
        /// <summary>
        /// True while GotoField is running, so any GotoField call made during focus changes or page
        /// updates returns at once.
        /// </summary>
        private bool _holdEvents;
        /// <summary>
        /// Arguments of the last StartInterview call, replayed by Login. It stays null until
        /// StartInterview has been called once, and then Login does not restart anything.
        /// </summary>
        private StartInfo _startInfo;

        /// <summary>
        /// Passed to the resource request, which uses it to decide whether embedded font data is
        /// fetched along with the combined fonts.
        /// </summary>
        protected abstract bool EmbeddedFontsNeeded
        {
            get;
        }

        /// <summary>
        /// Called together with ClearResources at the start of each interview, so fonts from an
        /// earlier instrument are not reused.
        /// </summary>
        protected abstract void ClearEmbeddedFonts();

        /// <summary>
        /// Used by computable properties and set-property actions. A null result makes both of them
        /// skip the property silently.
        /// </summary>
        protected abstract object FindByID(string controlID);

        /// <summary>
        /// Overload for a constant property value taken straight from the layout.
        /// </summary>
        protected abstract void SetPropertyValue(object control, Type controlType, string propertyName, IConstantPropertyValue value);

        /// <summary>
        /// Overload for a value produced by evaluating an expression; the value can be null.
        /// </summary>
        protected abstract void SetPropertyValue(object control, Type controlType, string propertyName, object value);

        /// <summary>
        /// Raised for each custom action run locally. With no subscriber, the action has no effect.
        /// </summary>
        public event EventHandler<ExecuteCustomActionEventArgs> OnExecuteCustomAction;

        protected MediumDepController(IControlFactory controlFactory)
            : base(controlFactory)
        {
        }

        /// <summary>
        /// Clears embedded fonts and all three caches before anything else, then saves the
        /// arguments so that Login can start the same interview again.
        /// </summary>
        public override void StartInterview(System.Guid instrumentId, Dictionary<string, string> runtimeParameters, string cultureId, int screenWidth, int screenHeight, string instrumentName, char fieldSeparator = '=')
        {
            ClearEmbeddedFonts();
            ClearResources();
            _startInfo = new StartInfo
            {
                InstrumentId = instrumentId,
                RuntimeParameters = runtimeParameters,
                CultureId = cultureId,
                ScreenHeight = screenHeight,
                ScreenWidth = screenWidth,
                InstrumentName = instrumentName,
                FieldSeparator = fieldSeparator
            };
            base.StartInterview(instrumentId, runtimeParameters, cultureId, screenWidth, screenHeight, instrumentName, fieldSeparator);
        }

        public override void Login(string userName, string password)
        {
            // Once logged in, the saved interview is started again through this class's
            // StartInterview, which also clears the caches a second time.
            base.Login(userName, password);
            if (_startInfo != null)
            {
                StartInterview(_startInfo.InstrumentId,
                    _startInfo.RuntimeParameters,
                    _startInfo.CultureId,
                    _startInfo.ScreenWidth,
                    _startInfo.ScreenHeight,
                    _startInfo.InstrumentName,
                    _startInfo.FieldSeparator);
            }
        }

        /// <summary>
        /// Returns the processed root control only when every resource is cached. Otherwise it
        /// fires one async request and returns null with isRootControlProcessed false. In that case
        /// the caller must not finalize the page, because SetMediaDictionary does so when the reply
        /// arrives.
        /// </summary>
        protected override object UpdateStateAndPage(IBaseControl newPage, RenderState newState, IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, IShortcutsContainer shortcutDefinitions, string keyValue, out bool isRootControlProcessed)
        {
            ICollection<string> missingControlStyleNames;
            // This also swaps in newState, and it clears the caches first if language, resource
            // set or style changed. The caches are therefore current before the checks below.
            ICollection<PritaNor.Blaise.Runtime.DataContract.Resource.MediaItem> missingMedia = DetermineMissingMediaAndControlStyles(newPage, newState, keyValue, propertyDefinitions, out missingControlStyleNames);
            // For example, with every medium cached, FontCache.Count == 0 and a page implementing
            // IHasToolTipFontName, this is true and fonts alone trigger the request.
            bool fontCacheEmpty = FontCache.Count == 0 && newPage is IHasToolTipFontName;
            if ((missingMedia.Count > 0 || missingControlStyleNames.Count > 0) || fontCacheEmpty)
            {
                // The DataEntryState comes back as userState in SetMediaAndControlStyles. It
                // carries everything needed to finish this page later: the control, the property
                // definitions, the rules and the shortcuts.
                GetResourceLogic().GetMediaAndControlStylesAsync(RenderState.LayoutModelState.InstrumentGuid, missingMedia, missingControlStyleNames, fontCacheEmpty, EmbeddedFontsNeeded, RenderState.LayoutModelState.ResourceLanguageName, RenderState.LayoutModelState.ResourceSetName, RenderState.LayoutModelState.StyleName, new DataEntryState
                {
                    Control = newPage,
                    PropertyDefinitions = propertyDefinitions,
                    LocalRules = localRules,
                    ShortcutDefinitions = shortcutDefinitions
                });

                isRootControlProcessed = false;
                return null;
            }

            isRootControlProcessed = true;
            // Fonts have to be combined into the computable property values before the root
            // control is processed, in the same order the async path uses in SetMediaDictionary.
            SetCombinedFonts(propertyDefinitions);
            return ProcessRootControl(newPage);
        }

        /// <summary>
        /// Does nothing when the definitions are null or no fonts are cached. Otherwise it applies
        /// the cached fonts to the value tree of each definition.
        /// </summary>
        protected void SetCombinedFonts(IList<IComputablePropertyDefinition> propertyDefinitions)
        {
            if (propertyDefinitions != null && FontCache.Count > 0)
            {
                foreach (IComputablePropertyDefinition propertyDefinition in propertyDefinitions)
                {
                    SetCombinedFonts(propertyDefinition.GetPropertyValue());
                }
            }
        }

        protected void SetCombinedFonts(IPropertyValue propertyValue)
        {
            // Both the then and else branches get fonts, because which branch is used is only
            // decided later, when GetValue evaluates the condition. Values that are neither
            // conditional nor font values are passed over.
            if (propertyValue is IConditionalPropertyValue)
            {
                IConditionalPropertyValue conditionValue = propertyValue as IConditionalPropertyValue;
                SetCombinedFonts(conditionValue.GetThenValue());
                SetCombinedFonts(conditionValue.GetElseValue());
            }
            else if (propertyValue is IFontPropertyValue)
            {
                FontCache.ApplyFont(propertyValue as IFontPropertyValue);
            }
        }

        protected override void SetMediaDictionary(Dictionary<string, Medium> mediaDictionary, object userState)
        {
            // UpdateMediaCache iterates the dictionary, so mediaDictionary must not be null here.
            UpdateMediaCache(mediaDictionary);
            // Only a DataEntryState produced by UpdateStateAndPage finishes a deferred page. For
            // any other user state, the media are only cached.
            if (userState != null && userState is DataEntryState)
            {
                DataEntryState dataEntryState = (DataEntryState)userState;
                if (dataEntryState.Control != null)
                {
                    SetCombinedFonts(dataEntryState.PropertyDefinitions);
                    object processedControl = ProcessRootControl(dataEntryState.Control);
                    // Passes true to FinalizePage here, for a page whose processing was deferred
                    // until the resources came back.
                    FinalizePage(processedControl, true, dataEntryState.PropertyDefinitions, dataEntryState.LocalRules, dataEntryState.ShortcutDefinitions);
                }
            }
        }

        protected override void SetMediaAndControlStyles(Dictionary<string, Medium> mediaDictionary, ControlStyle[] controlStyles, Dictionary<string, FontInfo> combinedFonts, object userState)
        {
            // Fonts and control styles must be cached before SetMediaDictionary, because it
            // processes the deferred page and ProcessRootControl applies these caches.
            UpdateFontCache(combinedFonts);
            UpdateControlStyleCache(controlStyles);
            SetMediaDictionary(mediaDictionary, userState);
        }

        protected override object ProcessRootControl(IBaseControl newPage)
        {
            // Each cache is applied only when it holds entries: fonts first, then control styles,
            // and then the base processing runs on the updated page tree.
            if (FontCache.Count > 0)
            {
                FontCache.ApplyFonts(newPage);
            }
            if (ControlStyleCache.Count > 0)
            {
                ControlStyleCache.ApplyControlStyles(newPage);
            }
            return base.ProcessRootControl(newPage);
        }

        /// <summary>
        /// True only when both states exist and their language, resource set and style names match,
        /// ignoring case. For example, "EN" and "en" count as the same. A null state gives false,
        /// so the caches get cleared.
        /// </summary>
        protected internal bool AreMediaValid(RenderState newState)
        {
            if (newState == null || RenderState == null)
            {
                return false;
            }
            LayoutModelState oldState = RenderState.LayoutModelState;
            LayoutModelState currentState = newState.LayoutModelState;
            return StringComparer.OrdinalIgnoreCase.Equals(oldState.LanguageName, currentState.LanguageName) &&
                StringComparer.OrdinalIgnoreCase.Equals(oldState.ResourceSetName, currentState.ResourceSetName) &&
                StringComparer.OrdinalIgnoreCase.Equals(oldState.StyleName, currentState.StyleName);
        }

        protected virtual ICollection<PritaNor.Blaise.Runtime.DataContract.Resource.MediaItem> DetermineMissingMediaAndControlStyles(IBaseControl newPage, RenderState newState, string keyValue, IList<IComputablePropertyDefinition> propertyDefinitions, out ICollection<string> missingControlStyleNames)
        {
            // This check must run before SetRenderState, since AreMediaValid compares newState
            // with the RenderState that is about to be replaced.
            if (!AreMediaValid(newState))
            {
                ClearResources();
            }
            SetRenderState(newState, keyValue);
            // This implementation always reports no missing control style names. Only missing
            // media can trigger a fetch here, unless an override adds style names.
            missingControlStyleNames = new List<string>();
            return MediaCache.DetermineMissingItems(newPage, propertyDefinitions);
        }

        protected virtual void ClearResources()
        {
            MediaCache.Clear();
            ControlStyleCache.Clear();
            FontCache.Clear();
        }

        /// <summary>
        /// Adds or overwrites entries by name, skipping empty names and null media. Cached entries
        /// whose names are absent from the dictionary stay in place.
        /// </summary>
        protected virtual void UpdateMediaCache(IDictionary<string, Medium> mediaDictionary)
        {
            foreach (string name in mediaDictionary.Keys)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    Medium medium = mediaDictionary[name];
                    if (medium != null)
                    {
                        MediaCache[name] = medium;
                    }
                }
            }
        }

        /// <summary>
        /// A null array is ignored. Styles with no name or no PropertyStyles are dropped, and if a
        /// name appears twice, the later style wins.
        /// </summary>
        protected virtual void UpdateControlStyleCache(ControlStyle[] controlStyles)
        {
            if (controlStyles != null)
            {
                foreach (ControlStyle controlStyle in controlStyles)
                {
                    if (controlStyle != null && !string.IsNullOrEmpty(controlStyle.Name) && controlStyle.PropertyStyles != null)
                    {
                        ControlStyleCache[controlStyle.Name] = controlStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Null font entries are skipped and existing keys are overwritten. A null dictionary
        /// leaves the cache as it is.
        /// </summary>
        protected virtual void UpdateFontCache(Dictionary<string, FontInfo> fonts)
        {
            if (fonts != null)
            {
                foreach (KeyValuePair<string, FontInfo> fontItem in fonts)
                {
                    if (fontItem.Value != null)
                    {
                        FontCache[fontItem.Key] = fontItem.Value;
                    }
                }
            }
        }

        protected MediaElementDictionary MediaCache
        {
            get { return _mediaCache; }
        }

        protected ControlStyleDictionary ControlStyleCache
        {
            get { return _controlStyleCache; }
        }

        protected FontDictionary FontCache
        {
            get { return _fontCache; }
        }

        /// <summary>
        /// A conditional value is first resolved to its chosen branch. A constant is then set
        /// directly, while an expression is evaluated and its result set. Any other kind, a missing
        /// control or a failed evaluation leaves the property unchanged. Any exception is caught
        /// and dropped, so one bad definition does not stop the others.
        /// </summary>
        protected override void UpdateComputableProperty(IComputablePropertyDefinition propertyDefinition)
        {
            try
            {
                IPropertyValue propertyValue = propertyDefinition.GetPropertyValue();
                if (propertyValue != null)
                {
                    object control = FindByID(propertyDefinition.ControlID);
                    if (control != null)
                    {
                        IPropertyValue curPropertyValue = propertyValue;
                        if (propertyValue.Kind == PropertyValueKind.Condition)
                        {
                            IConditionalPropertyValue condition = propertyValue as IConditionalPropertyValue;
                            if (condition != null)
                            {
                                // Nested conditions are followed down to a leaf. If the chosen
                                // branch is null, nothing is set.
                                curPropertyValue = GetValue(condition);
                            }
                        }
                        if (curPropertyValue != null)
                        {
                            Type controlType = control.GetType();
                            switch (curPropertyValue.Kind)
                            {
                                case PropertyValueKind.Constant:
                                    SetPropertyValue(control, controlType, propertyDefinition.PropertyName, curPropertyValue as IConstantPropertyValue);
                                    break;

                                case PropertyValueKind.Expression:
                                    IExpressionPropertyValue expression = curPropertyValue as IExpressionPropertyValue;
                                    object value;
                                    if (expression != null)
                                    {
                                        // The property is set only when evaluation succeeds, and
                                        // the result can be null.
                                        if (expression.Expression != null && TryEval(expression.Expression, out value))
                                        {
                                            SetPropertyValue(control, controlType, propertyDefinition.PropertyName, value);
                                        }
                                    }
                                    break;

                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected override void SplitAction(PritaNor.Blaise.Layout.Actions.Action action, List<PritaNor.Blaise.Layout.Actions.Action> serverActions, List<PritaNor.Blaise.Layout.Actions.Action> localActions)
        {
            // If we're currently executing local actions, and the current action is Goto, but no server actions
            // have happened yet, then handle the goto locally if the field being jumped to is asked and an input control.
            if (action.Kind == ActionKind.GotoField && serverActions.Count == 0)
            {
                bool handleLocal = false;
                GotoFieldAction gotoAction = action as GotoFieldAction;
                // IndexOf gives -1 for a field that is not on the current page, and that sends the
                // goto to the server.
                int index = RenderState.Fields.IndexOf(gotoAction.FieldName.TypedValue);
                if (index >= 0)
                {
                    DataField field = RenderState.Fields[index];
                    if (field.Origin == FieldOrigin.Reference && field.RouteStatus == RouteStatus.Ask)
                    {
                        handleLocal = FindInputControl(field.Name) != null;
                    }
                }

                if (handleLocal)
                {
                    localActions.Add(action);
                }
                else
                {
                    serverActions.Add(action);
                }
            }
            else
            {
                base.SplitAction(action, serverActions, localActions);
            }
        }

        protected override void VerifyActions(List<PritaNor.Blaise.Layout.Actions.Action> serverActions, List<PritaNor.Blaise.Layout.Actions.Action> localActions)
        {
            // A local goto cannot be mixed with server work. When both lists are non-empty, every
            // local goto is moved to the end of the server list, keeping their order, so they run
            // after the server actions.
            if (serverActions.Count > 0 && localActions.Count > 0)
            {
                // FindAll returns a separate list, so removing items from localActions inside the
                // loop below is fine.
                List<PritaNor.Blaise.Layout.Actions.Action> matchingActions = localActions.FindAll(delegate(PritaNor.Blaise.Layout.Actions.Action a)
                {
                    return a.Kind == ActionKind.GotoField;
                });
                if (matchingActions.Count > 0)
                {
                    foreach (PritaNor.Blaise.Layout.Actions.Action a in matchingActions)
                    {
                        serverActions.Add(a);
                        localActions.Remove(a);
                    }
                }
            }
        }

        protected override void ExecuteLocalAction(object sender, SetControlPropertyAction setPropertyAction)
        {
            try
            {
                // The action value is converted to a constant property value. If there is no
                // value, the conversion gives null or the control is not found, nothing happens.
                // Exceptions are swallowed, as in UpdateComputableProperty.
                if (setPropertyAction.ValueProperty != null)
                {
                    IConstantPropertyValue propertyValue = PropertyValueConvert.ConvertConstantPropertyValue8(setPropertyAction.ValueProperty);
                    if (propertyValue != null)
                    {
                        object control = FindByID(setPropertyAction.GetControlName());
                        if (control != null)
                        {
                            Type controlType = control.GetType();
                            SetPropertyValue(control, controlType, setPropertyAction.GetPropertyName(), propertyValue);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        protected override void ExecuteLocalAction(object sender, GotoFieldAction gotoFieldAction)
        {
            // Goes through the public GotoField, so local actions use the same local-or-server
            // choice and the same re-entry guard.
            GotoField(gotoFieldAction.FieldName.TypedValue);
        }

        /// <summary>
        /// Navigates without the server when the field is asked on this page and has an input
        /// control. For a writable control, ShouldCallServer can still send the navigation to the
        /// server. A read-only target stays local: the page is redrawn for the previously focused
        /// field, and the read-only control is then focused. In every other case the overload with
        /// true is called.
        /// </summary>
        public override void GotoField(string fieldName)
        {
            if (!_holdEvents)
            {
                _holdEvents = true;
                try
                {
                    bool navigateServer = true;
                    int index = RenderState.Fields.IndexOf(fieldName);
                    if (index >= 0)
                    {
                        DataField field = RenderState.Fields[index];
                        if (field.Origin == FieldOrigin.Reference && field.RouteStatus == RouteStatus.Ask)
                        {
                            object control = FindInputControl(field.Name);
                            if (control != null)
                            {
                                bool leavingActiveControl = false;
                                bool isReadOnly;
                                // LeaveActiveControl has to run before _activeControl is replaced,
                                // since it works on the control being left and reports whether the
                                // target is read-only.
                                leavingActiveControl = LeaveActiveControl(out isReadOnly, field);
                                _activeControl = control;
                                if (!isReadOnly) // handle local input controls
                                {
                                    navigateServer = ShouldCallServer(leavingActiveControl);
                                    if (!navigateServer)
                                    {
                                        LocalPageUpdate(field); // Redisplay the new page.
                                    }
                                }
                                else // Focus the control that was focused before getting to this read-only control
                                {
                                    navigateServer = false;
                                    string currentFocusedFieldName = GetFocusedFieldName(); // current field name must be obtained before shifting focus.
                                    if (!string.IsNullOrEmpty(currentFocusedFieldName))
                                    {
                                        LocalPageUpdate(currentFocusedFieldName, false); // Redisplay the previous page
                                    }
                                }
                                // The target control gets focus even when navigateServer is still
                                // true, so the server navigation below follows a local focus
                                // change.
                                FocusControl(control); // Focus the new control.
                            }
                        }
                    }
                    if (navigateServer)
                    {
                        GotoField(fieldName, true);
                    }
                }
                finally
                {
                    // Reset in finally, so an exception during navigation cannot leave every later
                    // GotoField call ignored.
                    _holdEvents = false;
                }
            }
        }

        protected override bool IsAsked(DataField field)
        {
            // On a page that has non-custom controls, a field with no input controls counts as not
            // asked, and one with a focusable control counts as asked. Controls that support
            // CanFocus but cannot take focus count as not asked. Only when none of its controls
            // implement IHasCanFocus does the route status decide, as it does when the page has
            // only custom controls.
            if (!HasOnlyCustomControls)
            {
                if (_inputControls.ContainsField(field.Name))
                {
                    bool supportsCanFocus = false;
                    if (HasFocusableControls(field.Name, out supportsCanFocus))
                    {
                        return true;
                    }
                    else if (supportsCanFocus)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return field.RouteStatus == RouteStatus.Ask;
        }

        /// <summary>
        /// supportsCanFocus becomes true as soon as any control implements IHasCanFocus, and the
        /// method returns true at the first one with CanFocus set. For example, if the first
        /// control supports CanFocus but has it false and the second does not implement it, the
        /// result is false with supportsCanFocus true.
        /// </summary>
        private bool HasFocusableControls(string fieldName, out bool supportsCanFocus)
        {
            supportsCanFocus = false;
            List<object> controls = _inputControls.GetControls(fieldName);
            if (controls != null)
            {
                foreach (object control in controls)
                {
                    IHasCanFocus focusable = control as IHasCanFocus;
                    if (focusable != null)
                    {
                        supportsCanFocus = true;
                        if (focusable.CanFocus)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        protected override IEnumerable<string> GetAskedFieldNames()
        {
            // Applies the same rules as IsAsked to each field that has input controls, giving a
            // list of asked field names. It returns null when the page has only custom controls or
            // no field names are available, so callers must handle null.
            if (!HasOnlyCustomControls)
            {
                IEnumerable<string> fieldNames = _inputControls.GetFieldNames();
                if (fieldNames != null)
                {
                    List<string> askedFieldNames = new List<string>();
                    foreach (string fieldName in fieldNames)
                    {
                        bool supportsCanFocus = false;
                        bool hasFocusableControls = HasFocusableControls(fieldName, out supportsCanFocus);
                        // Route status is consulted only when no control implements IHasCanFocus.
                        // A field whose controls support CanFocus but cannot take focus stays
                        // excluded.
                        if (!hasFocusableControls && !supportsCanFocus && RenderState != null)
                        {
                            DataField field = RenderState.Fields.GetField(fieldName);
                            if (field != null)
                            {
                                hasFocusableControls = (field.RouteStatus == RouteStatus.Ask);
                            }
                        }
                        if (hasFocusableControls)
                        {
                            askedFieldNames.Add(fieldName);
                        }
                    }
                    return askedFieldNames;
                }
            }
            return null;
        }

        protected override void ExecuteLocalAction(object sender, CustomAction customAction)
        {
            if (OnExecuteCustomAction != null)
            {
                OnExecuteCustomAction(sender, new ExecuteCustomActionEventArgs(customAction));
            }
        }

        protected override void SetEvents(bool add)
        {
            // The base handlers go first. Then each field's value and property change events are
            // attached or detached. Removing a new delegate instance works because delegates
            // compare by target and method. Only fields in the current RenderState are detached,
            // though.
            base.SetEvents(add);

            if (RenderState != null)
            {
                foreach (DataField field in RenderState.Fields)
                {
                    if (add)
                    {
                        field.DataValue.Changed += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(DataValue_Changed);
                        field.FieldProperties.ValueChanged += new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(FieldPropertyValue_Changed);
                    }
                    else
                    {
                        field.DataValue.Changed -= new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(DataValue_Changed);
                        field.FieldProperties.ValueChanged -= new EventHandler<System.ComponentModel.PropertyChangedEventArgs>(FieldPropertyValue_Changed);
                    }
                }
            }
        }

        // Updates computable properties when data values of the page, as a whole, change.
        private void DataValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Nothing happens while RenderState is null. Otherwise any change to a field's value
            // redraws the page for the active field, with true passed.
            if (RenderState != null)
            {
                LocalPageUpdate(RenderState.LayoutModelState.ActiveFieldName, true); // This provides consistency between desktop, client runtime, and server runtime.
            }
        }

        private void FieldPropertyValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Skipped while UpdatingVisitedFields is true. Otherwise every computable property on
            // the page is recomputed after a field property changes.
            if (RenderState != null && !UpdatingVisitedFields)
            {
                UpdateComputableProperties();
            }
        }

        /// <summary>
        /// Unwraps conditional values until a non-conditional one remains. Null and plain values
        /// are returned unchanged.
        /// </summary>
        protected IPropertyValue GetValue(IPropertyValue value)
        {
            if (value is IConditionalPropertyValue)
            {
                return GetValue(value as IConditionalPropertyValue);
            }
            else
            {
                return value;
            }
        }

        protected IPropertyValue GetValue(IConditionalPropertyValue condition)
        {
            // The else branch is taken whenever the condition is not exactly boolean true. That
            // includes a failed evaluation and a non-boolean result such as a string.
            if (EvalBoolean(condition.GetCondition()))
            {
                return GetValue(condition.GetThenValue());
            }
            else
            {
                return GetValue(condition.GetElseValue());
            }
        }

        /// <summary>
        /// Converts the data contract expression to a layout expression and evaluates it with two
        /// variables, State (the layout model state) and Page. The error message is thrown away. It
        /// returns false when conversion gives null, and it needs a non-null RenderState.
        /// </summary>
        protected bool TryEval(IExpression expression, out object value)
        {
            value = null;
            Expression compiledExpression = ExpressionDataContractConvert.ConvertExpression(expression);
            if (compiledExpression != null)
            {
                Context context = new Context();
                context.Variables.Add("State", RenderState.LayoutModelState);
                context.Variables.Add("Page", RenderState.Page);
                string errorMessage;
                return compiledExpression.TryEval(context, new PropertyEvaluator(), out value, out errorMessage);
            }
            return false;
        }

        protected bool EvalBoolean(IExpression expression)
        {
            object obj;
            // For example, a result of true gives true, while false, null, 1 or a failed
            // evaluation all give false.
            return TryEval(expression, out obj) && (obj is bool) && (bool)obj;
        }

        protected override void ExecuteLocalRules(bool valueChanged, IRulesContainer rules)
        {
            // Local rules are strictly intended to update control states based on either:
            // 1) All data value changes to a page (in which case valueChanged will be true)
            // 2) Any input control value changes (in which case HaveInputControlValuesChanged will be true).
            if (valueChanged || HaveInputControlValuesChanged)
            {
                if (rules.Rules != null)
                {
                    // Rules see only the Page variable here, unlike TryEval, which also supplies
                    // State.
                    Context context = new Context();
                    context.Variables.Add("Page", RenderState.Page);
                    // To not executing local rules while executing local rules.
                    if (!_isExecutingLocalRules)
                    {
                        try
                        {
                            _isExecutingLocalRules = true;
                            ExecuteLocalRules(context, rules.Rules);
                        }
                        finally
                        {
                            _isExecutingLocalRules = false;
                        }
                    }
                }
            }
        }

        private void ExecuteLocalRules(Context context, PritaNor.Blaise.Layout.Rules.RuleCollection rules)
        {
            // Rules run one after another with the same context. Nested conditional branches come
            // back here recursively.
            foreach (PritaNor.Blaise.Layout.Rules.Rule rule in rules)
            {
                ExecuteLocalRule(context, rule);
            }
        }

        private void ExecuteLocalRule(Context context, PritaNor.Blaise.Layout.Rules.Rule rule)
        {
            // Handles two kinds of rule. A field assignment sets one property on a named field,
            // and a conditional rule runs its then or else branch. Any other rule, or an
            // assignment to a field not on the page, is ignored.
            PritaNor.Blaise.Layout.Rules.FieldAssignment fieldAssignment = rule as PritaNor.Blaise.Layout.Rules.FieldAssignment;
            if (fieldAssignment != null)
            {
                DataField dataField = RenderState.Fields.GetField(fieldAssignment.FieldName);
                if (dataField != null)
                {
                    try
                    {
                        object rhsValue = null;
                        string errorMessage;
                        // Nothing is assigned if the right-hand side fails to evaluate.
                        if (fieldAssignment.RightHandSide.TryEval(context, new PropertyEvaluator(), out rhsValue, out errorMessage))
                        {
                            if (fieldAssignment.PropertyName == "AnswerStatus")
                            {
                                // AnswerStatus is not actually a normal property, it's just encoded as normal property assignment. 
                                // Need to treat it as a special case.
                                // Notice, only answer status value "Clear" is supported for runtime.
                                dataField.DataValue.Clear();
                            }
                            else
                            {
                                // The property is set through reflection with the default binder.
                                // The name must match a public settable instance property of
                                // DataField, and the value must fit its type; otherwise the
                                // exception is caught below and the field stays unchanged.
                                typeof(DataField).InvokeMember(fieldAssignment.PropertyName, System.Reflection.BindingFlags.SetProperty, null, dataField, new object[] { rhsValue });
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                PritaNor.Blaise.Layout.Rules.ConditionalRule conditionalRule = rule as PritaNor.Blaise.Layout.Rules.ConditionalRule;
                if (conditionalRule != null)
                {
                    try
                    {
                        object condition;
                        string errorText;
                        // A condition that fails or does not give a boolean runs neither branch.
                        // This differs from GetValue, which falls back to the else branch.
                        if (conditionalRule.Condition.TryEval(context, new PropertyEvaluator(), out condition, out errorText) && condition is bool)
                        {
                            if ((bool)condition)
                            {
                                // The branch runs with the same context, which still holds only
                                // the Page variable.
                                ExecuteLocalRules(context, conditionalRule.ThenBranch);
                            }
                            else
                            {
                                ExecuteLocalRules(context, conditionalRule.ElseBranch);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
