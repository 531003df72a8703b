/*
 * Turns layout control definitions into platform UI objects and resolves the data each control
 * binds to. A caller passes a definition and its parent grid to CreateControl, and CreateControl4
 * rejects null or irrelevant definitions. It then routes by interface to the input, category,
 * special answer, actions or error path, or to a switch on the control kind for everything else.
 * Each path looks up its bound object (field, field property, category, special answer, group,
 * page, language, parallel or section) through RenderState and offers a matching OnCreate* event
 * whose handler may supply the control. Otherwise it calls the abstract NativeControl overload a
 * subclass implements, and most paths finish in NotifyControlCreated. Static helpers read actions,
 * texts and kinds from several versions of the definition contracts, mapping older kind enums onto
 * ControlKind201606 and ElementKind201606 by member name.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using Category = PritaNor.Blaise.Layout.RenderInformation.Category;
using ParallelInfo = PritaNor.Blaise.Layout.RenderInformation.ParallelInfo;
using IActionsControl = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IActionsControl;
using IHasFieldName = PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasFieldName;
using IAction = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IAction;
using GotoUriAction = PritaNor.Blaise.Layout.Actions.GotoUriAction;
using ActionsEventHandler = PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler;


namespace PritaNor.Blaise.Runtime.DataEntry.Shared
{

  // Blaise DataEntry (Interviewer)
  // Blaise 5

  /// <summary>
  /// An abstract class to create native UI controls
  /// </summary>
  public abstract partial class ControlFactory : IControlFactory
  {
    #region protected abstract native control methods

    /// <summary>
    /// Each overload builds the platform object for one definition kind. Where a bound data object
    /// is passed (field, category, special answer, language, section, group or page), it comes from
    /// a lookup that returns null when the reference does not resolve or RenderState is missing, so
    /// implementations must accept null there. A null return from any overload makes the calling
    /// path skip OnControlCreated, because NotifyControlCreated only raises it for a non-null
    /// control.
    /// </summary>
    protected abstract object NativeControl(IButton button, ActionCollection actions, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// The three category overloads taking a Category are reached from CreateCategoryControl. The
    /// category comes from GetCategory, which is null for fields that are not Enumeration or Set
    /// CategoryField instances.
    /// </summary>
    protected abstract object NativeControl(ICategoryCheckBox categoryCheckBox, Category category, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ICategoryRadioButton categoryRadioButton, Category category, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ICategoryButton categoryButton, Category category, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// The DataField input overloads are reached from CreateInputControl after OnCreateInputControl
    /// declined to handle the definition. The field comes from GetField on the definition's data
    /// value reference.
    /// </summary>
    protected abstract object NativeControl(IClassificationControl classificationControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IDateControl dateControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IDropDownList dropdownlist, DataField field, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Shape overloads take no data object, only the definition and its parent grid, and are
    /// reached from the kind switch at the end of CreateControl4.
    /// </summary>
    protected abstract object NativeControl(IEllipse ellipse, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IErrorTextControl errorTextControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IGrid grid, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Button, hyperlink and image overloads receive the collection built by
    /// GetActions(IActionsControl). It is never null but can be empty, and it is the same object
    /// already passed to StoreControlActions and the event args.
    /// </summary>
    protected abstract object NativeControl(IHyperLink link, ActionCollection actions, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IImageControl image, ActionCollection actions, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ILanguageSelector languageSelector, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ILine line, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ILookupControl lookupControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ILookupTextBox lookupTextBox, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(INumberTextBox numberTextBox, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IPanel panel, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IParallelTabs parallelTabs, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IRectangle rectangle, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IResponseControl responseControl, DataField field, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Special answer overloads get a SpecialAnswer that GetSpecialAnswer builds fresh from the
    /// referenced field, or null when that field does not resolve.
    /// </summary>
    protected abstract object NativeControl(ISpecialAnswerCheckBox specialAnswerCheckBox, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ISpecialAnswerRadioButton specialAnswerRadioButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ISpecialAnswerButton specialAnswerButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IStringTextBox stringTextBox, DataField field, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Suppress buttons share the error path, so this overload is called from CreateErrorControl
    /// and receives the field resolved from the definition's data value reference.
    /// </summary>
    protected abstract object NativeControl(ISuppressButton suppressButton, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ITextControl textControl, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ITimeControl timeControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ISetTextBox setTextBox, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IEnumerationTextBox enumerationTextBox, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(INumberSlider numberSlider, DataField field, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Index, language, parallel and index item controls come from the kind switch in
    /// CreateControl4, which resolves language, parallel and section by name first.
    /// </summary>
    protected abstract object NativeControl(IIndexControl indexControl, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ILanguageButton languageButton, LanguageInfo languageInfo, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IParallelButton parallelButton, ParallelInfo parallelInfo, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IIndexItemButton indexItemButton, Section section, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Group variants receive the group found by name in RenderState.Groups. Page variants always
    /// receive RenderState.Page instead of a resolved reference.
    /// </summary>
    protected abstract object NativeControl(IGroupErrorText errorTextControl, Group group, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IPageErrorText errorTextControl, Page page, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IGroupSuppressButton suppressButton, Group group, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IPageSuppressButton suppressButton, Page page, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IAudioControl audioControl, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IVideoControl videoControl, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// These FieldProperty overloads are called only from CreateFieldPropertyControl, for input
    /// definitions whose data value reference has object kind FieldProperty. They cover eight input
    /// kinds.
    /// </summary>
    protected abstract object NativeControl(IDateControl dateControl, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IDropDownList dropdownlist, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IEnumerationTextBox enumerationTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(INumberSlider numberSlider, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(INumberTextBox numberTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ISetTextBox setTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IStringTextBox stringTextBox, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ITimeControl timeControl, FieldProperty fieldProperty, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Reached only from CreateErrorControl, when the reference is a field property and the
    /// definition's kind is ErrorText.
    /// </summary>
    protected abstract object NativeControl(IErrorTextControl errorTextControl, FieldProperty field, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// Reached only from CreateFieldPropertyCategoryControl. The category is looked up by code on
    /// the field property and stays null when that property does not resolve.
    /// </summary>
    protected abstract object NativeControl(ICategoryCheckBox categoryCheckBox, FieldPropertyCategory category, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ICategoryRadioButton categoryRadioButton, FieldPropertyCategory category, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(ICategoryButton categoryButton, FieldPropertyCategory category, IHasGridLinesDefined parentGrid);
    /// <summary>
    /// The table overload takes no parent grid. The row overload receives its parent grid only when
    /// that grid is an ITableControl, and null otherwise.
    /// </summary>
    protected abstract object NativeControl(ITableControl tableControl);
    protected abstract object NativeControl(ITableRowControl tableRowControl, ITableControl parentTable);
    /// <summary>
    /// Involved-fields overloads bind to a field, a group or the current page, following the same
    /// three-way split as the error text and suppress button overloads.
    /// </summary>
    protected abstract object NativeControl(IInvolvedFieldsControl involvedFieldsControl, DataField field, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IGroupInvolvedFieldsControl involvedFieldsControl, Group group, IHasGridLinesDefined parentGrid);
    protected abstract object NativeControl(IPageInvolvedFieldsControl involvedFieldsControl, Page page, IHasGridLinesDefined parentGrid);

    #endregion

    #region public events

    /// <summary>An event that is fired when an input control is created.</summary>
    public event EventHandler<InputControlEventArgs> OnCreateInputControl;
    /// <summary>An event that is fired when a category control is created.</summary>
    public event EventHandler<CategoryControlEventArgs> OnCreateCategoryControl;
    /// <summary>An event that is fired when a special answer control is created.</summary>
    public event EventHandler<SpecialAnswerControlEventArgs> OnCreateSpecialAnswerControl;
    /// <summary>An event that is fired when an actions control is created.</summary>
    public event EventHandler<ActionsControlEventArgs> OnCreateActionsControl;
    /// <summary>An event that is fired when an error control is created.</summary>
    public event EventHandler<ErrorControlEventArgs> OnCreateErrorControl;
    /// <summary>An event that is fired when a control is created.</summary>
    public event EventHandler<ControlCreatedEventArgs> OnControlCreated;
    /// <summary>An event that is fired when a field property control is created.</summary>
    public event EventHandler<FieldPropertyControlEventArgs> OnCreateFieldPropertyControl;
    /// <summary>An event that is fired when a field property category control is created.</summary>
    public event EventHandler<FieldPropertyCategoryControlEventArgs> OnCreateFieldPropertyCategoryControl;
    /// <summary>An event that is fired when a text control is created.</summary>
    public event EventHandler<TextControlEventArgs> OnCreateTextControl;
    #endregion

    #region public properties

    /// <summary>Gets the RenderState.</summary>
    public RenderState RenderState { get; set; }

    #endregion

    #region protected isRelevant methods

    /// <summary>Determine if the control is relevant for this device.</summary>
    protected virtual bool IsRelevant(IBaseControl control)
    {
      // Override to drop definitions a device cannot show. Returning false makes CreateControl
      // return null before any event is raised or any NativeControl overload runs.
      return true;
    }

    /// <summary>Determine if the control is relevant for this device.</summary>
    protected virtual bool IsRelevant(BaseControl3 control)
    {
      // Overload resolution picks this only for an argument statically typed as BaseControl3 or a
      // class derived from it. CreateControl4 passes an IBaseControl, which selects the overload
      // above.
      return true;
    }

    /// <summary>Determine if the control is relevant for this device.</summary>
    protected virtual bool IsRelevant(BaseControl2 control)
    {
      // Overload resolution picks this only for an argument statically typed as BaseControl2 or a
      // class derived from it.
      return true;
    }

    /// <summary>Determine if the control is relevant for this device.</summary>
    protected virtual bool IsRelevant(BaseControl control)
    {
      // Overload resolution picks this only for an argument statically typed as BaseControl or a
      // class derived from it.
      return true;
    }

    #endregion

    #region public create Control methods

    /// <summary>Create a control.</summary>
    public virtual object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid)
    {
      // Follows exactly the same routing as the overload below, but does not report the field
      // property binding.
      return CreateControl4(control, parentGrid);
    }

    /// <summary>Create a control.</summary>
    public virtual object CreateControl(IBaseControl control, IHasGridLinesDefined parentGrid, out IHasFieldPropertyName hasFieldPropertyName)
    {
      // Note that hasFieldPropertyName is computed from the definition before creation, whether or
      // not a control ends up being built.
      hasFieldPropertyName = GetHasFieldPropertyName(control);
      return CreateControl4(control, parentGrid);
    }

    #endregion

    #region public static utility methods

    /// <summary>Get the actions from an IHyperlinkElement.</summary>
    public static ActionCollection GetActions(IHyperlinkElement hyperlinkElement)
    {
      // The static GetActions overloads create a bare ActionCollection. Unlike the instance
      // overloads, their result never carries a TypeContextProvider, even when RenderState is set.
      ActionCollection actions = new ActionCollection();
      if (hyperlinkElement != null)
      {
        IEnumerable<IAction> iActions = null;
        // An element without IHasGetOnClick, or one whose GetOnClick returns null, yields an empty
        // collection rather than null.
        if (hyperlinkElement is IHasGetOnClick)
        {
          IHasGetActions hga = (hyperlinkElement as IHasGetOnClick).GetOnClick();
          if (hga != null)
            iActions = hga.GetActions();
        }
        if (iActions != null)
        {
          foreach (var iAction in iActions)
          {
            // Each source action is converted in turn and added in source order. An action the
            // converter cannot map is skipped, so the result can be shorter than the source list.
            var action = ActionDataContractConvert.Convert(iAction);
            if (action != null)
              actions.Add(action);
          }
        }
      }
      return actions;
    }

    /// <summary>Get the actions from an IImageElement.</summary>
    public static ActionCollection GetActions(IImageElement imageElement)
    {
      // Unlike the hyperlink and button overloads, an image element's URI is checked before its
      // click actions.
      ActionCollection actions = new ActionCollection();
      if (imageElement != null)
      {
        // A non-empty Uri wins over click actions, and the result then holds a single
        // GotoUriAction.
        if (imageElement is IHasUri && !String.IsNullOrEmpty((imageElement as IHasUri).Uri))
        {
          GotoUriAction gua = new GotoUriAction();
          gua.Uri.SetExplicit((imageElement as IHasUri).Uri);
          actions.Add(gua);
        }
        else
        {
          // With no usable URI, the image element follows the same click-action path as
          // GetActions(IHyperlinkElement).
          IEnumerable<IAction> iActions = null;
          if (imageElement is IHasGetOnClick)
          {
            IHasGetActions hga = (imageElement as IHasGetOnClick).GetOnClick();
            if (hga != null)
              iActions = hga.GetActions();
          }
          if (iActions != null)
          {
            foreach (var iAction in iActions)
            {
              var action = ActionDataContractConvert.Convert(iAction);
              if (action != null)
                actions.Add(action);
            }
          }
        }
      }
      return actions;
    }

    /// <summary>Get the actions from an IButtonElement.</summary>
    public static ActionCollection GetActions(IButtonElement buttonElement)
    {
      // Reads click actions only, with no URI check, in the same way as the hyperlink overload.
      ActionCollection actions = new ActionCollection();
      if (buttonElement != null)
      {
        IEnumerable<IAction> iActions = null;

        if (buttonElement is IHasGetOnClick)
        {
          IHasGetActions hga = (buttonElement as IHasGetOnClick).GetOnClick();
          if (hga != null)
            iActions = hga.GetActions();
        }
        if (iActions != null)
        {
          foreach (var iAction in iActions)
          {
            var action = ActionDataContractConvert.Convert(iAction);
            if (action != null)
              actions.Add(action);
          }
        }
      }
      return actions;
    }

    /// <summary>Get the actions from an IActionsControl.</summary>
    public ActionCollection GetActions(IActionsControl actionControl)
    {
      // CreateActions attaches an ActionsContextProvider built from RenderState when one is set,
      // so actions from this overload carry that context.
      ActionCollection actions = CreateActions();
      // A null control returns the empty collection. Instances of the ImageControl class are
      // excluded from the URI branch, so they always take their actions from the click handler.
      // For example, an ImageControl with a URI set and no click actions gives an empty
      // collection.
      if (actionControl != null)
      {
        // The URI takes precedence. When a non-empty URI is present, any click actions are ignored
        // and the result holds exactly one GotoUriAction.
        if (!(actionControl is ImageControl) && actionControl is IUriControl && !String.IsNullOrEmpty((actionControl as IUriControl).URI))
        {
          IUriControl uriControl = actionControl as IUriControl;
          if (!String.IsNullOrEmpty(uriControl.URI))
          {
            GotoUriAction gua = new GotoUriAction();
            gua.Uri.SetExplicit(uriControl.URI);
            actions.Add(gua);
          }
        }
        else
        {
          IEnumerable<IAction> iActions = null;
          // A control exposing GetOnClick is read only through it. If GetOnClick returns null, the
          // collection stays empty, and the older OnClick route is not tried.
          if (actionControl is IHasGetOnClick)
          {
            IHasGetActions hga = ((IHasGetOnClick)actionControl).GetOnClick();
            if (hga != null)
              iActions = hga.GetActions();
          }
          else // backward compatibility for all controls before IHasGetOnClick::GetOnClick()
          {
            IHasOnClick hasOnClick = actionControl as IHasOnClick;
            if (hasOnClick != null)
            {
              // Only an OnClick handler that is an ActionsEventHandler contributes actions. Any
              // other handler type, or a null OnClick, leaves the collection empty.
              var actionsEventHandler = hasOnClick.OnClick as ActionsEventHandler;
              if (actionsEventHandler != null)
                iActions = actionsEventHandler.Actions;
            }
          }
          if (iActions != null)
          {
            foreach (var iAction in iActions)
            {
              // Actions that the converter cannot map come back as null and are dropped. The
              // result may therefore be shorter than the source list, or empty.
              var action = ActionDataContractConvert.Convert(iAction);
              if (action != null)
                actions.Add(action);
            }
          }
        }
      }
      return actions;
    }

    /// <summary>Get the actions from an IInputControl.</summary>
    public ActionCollection GetActions(IInputControl inputControl)
    {
      // A control that does not implement IHasGetOnValueChanged becomes null here, and an empty
      // collection is returned.
      return GetActions(inputControl as IHasGetOnValueChanged);
    }

    /// <summary>Get the actions from an IHasGetOnValueChanged.</summary>
    public ActionCollection GetActions(IHasGetOnValueChanged hasOnValueChanged)
    {
      // The result is empty when there is no value-changed handler. Note that GetOnValueChanged is
      // called twice, once for the check and once for the actions.
      ActionCollection actions = CreateActions();
      if (hasOnValueChanged != null && hasOnValueChanged.GetOnValueChanged() != null)
      {
        var iActions = hasOnValueChanged.GetOnValueChanged().GetActions();
        if (iActions != null)
        {
          foreach (var iAction in iActions)
          {
            // Value-changed actions go through the same converter, and unmappable ones are dropped
            // in the same way.
            var action = ActionDataContractConvert.Convert(iAction);
            if (action != null)
              actions.Add(action);
          }
        }
      }
      return actions;
    }

    /// <summary>
    /// Shared by the instance GetActions overloads, so every collection they return gets the render
    /// context when RenderState is present.
    /// </summary>
    private ActionCollection CreateActions()
    {
      ActionCollection actions = new ActionCollection();
      // Without RenderState the collection has no TypeContextProvider.
      if (RenderState != null)
        actions.TypeContextProvider = new Shared.Controller.ActionsContextProvider(RenderState);
      return actions;
    }

    /// <summary>Get the tooltip texts from an IBaseControl.</summary>
    public static IRichText GetToolTip(IBaseControl control)
    {
      // Returns null, not an empty text, for definitions that lack IHasGetToolTip. GetText,
      // GetRichTextItems and GetToolTipItems below follow the same rule for their own interfaces.
      if (control is IHasGetToolTip)
        return (control as IHasGetToolTip).GetToolTip();
      return null;
    }

    /// <summary>Get the text from an IBaseControl.</summary>
    public static IRichText GetText(IBaseControl control)
    {
      if (control is IHasGetText)
        return(control as IHasGetText).GetText();
      return null;
    }

    /// <summary>Get the text from an IButtonElement.</summary>
    public static IRichText GetText(IButtonElement buttonElement)
    {
      // A null button element gives null instead of calling GetText.
      if (buttonElement != null)
        return buttonElement.GetText();
      return null;
    }

    /// <summary>Get the text from an IRichTextItem.</summary>
    public static IRichText GetText(IRichTextItem item)
    {
      // A null item gives null instead of calling GetText.
      if (item != null)
        return item.GetText();
      return null;
    }

    /// <summary>Get the IRichTextItems from an IBaseControl.</summary>
    public static IRichTextItem[] GetRichTextItems(IBaseControl control)
    {
      if (control is IHasGetRichTextItems)
        return (control as IHasGetRichTextItems).GetRichTextItems();
      return null;
    }

    /// <summary>Get the tooltips texts items from an IBaseControl.</summary>
    public static IRichTextItem[] GetToolTipItems(IBaseControl control)
    {
      if (control is IHasGetToolTipItems)
        return (control as IHasGetToolTipItems).GetToolTipItems();
      return null;
    }

    /// <summary>Determines if the IRichText contains simple text or contains markup.</summary>
    public static bool IsSimpleText(IRichText text)
    {
      // The checks run from RichText8 down to RichText2, and the first match supplies
      // IsSimpleText. Any other IRichText, including null, is reported as not simple, so callers
      // treat it as markup.
      if (text is RichText8)
        return (text as RichText8).IsSimpleText;
      if (text is RichText7)
        return (text as RichText7).IsSimpleText;
      if (text is RichText6)
        return (text as RichText6).IsSimpleText;
      if (text is RichText5)
        return (text as RichText5).IsSimpleText;
      if (text is RichText4)
        return (text as RichText4).IsSimpleText;
      if (text is RichText3)
        return (text as RichText3).IsSimpleText;
      if (text is RichText2)
        return (text as RichText2).IsSimpleText;
      return false;
    }

    /// <summary>Gets the kind of element off of an IRunElement.</summary>
    public static ElementKind201606 GetElementKind(IRunElement run)
    {
      // Newer run elements return their Kind directly. Older versions store it in older enum types
      // and convert it by member name: the old value's name is looked up, then parsed in
      // ElementKind201606. For example, an old value named Bold would become the ElementKind201606
      // member named Bold.
      if (run is RunElement201606)
        return (run as RunElement201606).Kind;

      // If the old value has no name, Enum.GetName returns null and Enum.Parse throws
      // ArgumentNullException. If the name does not exist in ElementKind201606, Enum.Parse throws
      // ArgumentException.
      if (run is RunElement201603)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind201603), (run as RunElement201603).Kind));

      if (run is RunElement201511)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind201511), (run as RunElement201511).Kind));

      if (run is RunElement8)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind8), (run as RunElement8).Kind));

      // RunElement7, RunElement6 and RunElement5 all read their Kind by its name in ElementKind5,
      // and RunElement3 and RunElement2 read theirs through ElementKind2.
      if (run is RunElement7)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement7).Kind));

      if (run is RunElement6)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement6).Kind));

      if (run is RunElement5)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind5), (run as RunElement5).Kind));

      if (run is RunElement4)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind4), (run as RunElement4).Kind));

      if (run is RunElement3)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind2), (run as RunElement3).Kind));

      if (run is RunElement2)
        return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind2), (run as RunElement2).Kind));

      // Any run not matched above is read as a RunElement. For any other type, including null, the
      // cast gives null, and reading Kind throws NullReferenceException.
      return (ElementKind201606)Enum.Parse(typeof(ElementKind201606), Enum.GetName(typeof(ElementKind), (run as RunElement).Kind));
    }

    #endregion

    #region protected create Control methods

    /// <summary>
    /// Builds args that already hold a control, unlike the three-argument args created inside
    /// CreateCategoryControl.
    /// </summary>
    protected CategoryControlEventArgs CreateCategoryControlEventArgs(ICategoryControl definition, IHasGridLinesDefined parentGrid, Category category, object control)
    {
      return new CategoryControlEventArgs(definition, parentGrid, category, control);
    }

    /// <summary>
    /// Lets a subclass test for subscribers before calling NotifyCreateCategoryControl, which does
    /// no check of its own.
    /// </summary>
    protected bool HasOnCreateCategoryControl
    {
      get { return OnCreateCategoryControl != null; }
    }

    protected void NotifyCreateCategoryControl(CategoryControlEventArgs args)
    {
      // Raises the event without a null check. Callers must test HasOnCreateCategoryControl first,
      // or a missing subscriber throws NullReferenceException. The same holds for each Notify*
      // method below.
      OnCreateCategoryControl(this, args);
    }


    /// <summary>
    /// Category references of kind FieldPropertyCategory take a separate path. That path raises
    /// OnCreateFieldPropertyCategoryControl instead of OnCreateCategoryControl, but its result
    /// still passes through NotifyControlCreated. An unresolved category reaches NativeControl as
    /// null.
    /// </summary>
    private object CreateCategoryControl(ICategoryControl control, IHasGridLinesDefined parentGrid)
    {
      // A null reference falls to the plain category branch, where GetCategory returns null, so
      // handlers and the native overload get a null category.
      ICategoryReference reference = control.GetCategoryReference();
      object createdControl = null;
      if (reference != null && reference.GetObjectKind() == ObjectKind4.FieldPropertyCategory)
      {
        createdControl = CreateFieldPropertyCategoryControl(control, parentGrid);
      }
      else
      {
        // Resolving the category before the event means handlers see the same category object the
        // native overload would receive.
        Category category = GetCategory(reference);

        if (OnCreateCategoryControl != null)
        {
          CategoryControlEventArgs args = new CategoryControlEventArgs(control, parentGrid, category);
          OnCreateCategoryControl(this, args);
          // A handled args returns the handler's control as is, bypassing NotifyControlCreated.
          // OnControlCreated therefore does not fire for replaced controls. The same pattern
          // appears in every Create*Control method below.
          if (args.IsHandled)
            return args.Control;
        }

        // The kind, not the interface, decides the overload. The as cast matches that kind, and a
        // definition whose kind and interface disagree reaches NativeControl as null.
        ControlKind201606 controlKind = GetControlKind(control);
        switch (controlKind)
        {
          case (ControlKind201606.CategoryCheckBox):
            var checkbox = control as ICategoryCheckBox;
            createdControl = NativeControl(checkbox, category, parentGrid);
            break;
          case (ControlKind201606.CategoryRadioButton):
            var radioButton = control as ICategoryRadioButton;
            createdControl = NativeControl(radioButton, category, parentGrid);
            break;
          case (ControlKind201606.CategoryButton):
            var categoryButton = control as ICategoryButton;
            createdControl = NativeControl(categoryButton, category, parentGrid);
            break;

          // An unrecognised kind returns null directly, so OnControlCreated is not raised.
          default:
            return null;
        }

      }
      // The field property branch and the native branch both end here, so OnControlCreated fires
      // for either when a non-null control was built.
      return NotifyControlCreated(control, createdControl);
    }
    #endregion

    #region protected create SpecialAnswer Control methods

    /// <summary>
    /// Builds args that already hold a control, unlike the three-argument args created in
    /// CreateSpecialAnswerControl.
    /// </summary>
    protected SpecialAnswerControlEventArgs CreateSpecialAnswerControlEventArgs(ISpecialAnswerControl definition, IHasGridLinesDefined parentGrid, SpecialAnswer specialAnswer, object control)
    {
      return new SpecialAnswerControlEventArgs(definition, parentGrid, specialAnswer, control);
    }

    /// <summary>
    /// Lets a subclass test for subscribers before calling NotifyCreateSpecialAnswerControl, which
    /// does no null check.
    /// </summary>
    protected bool HasOnCreateSpecialAnswerControl
    {
      get { return OnCreateSpecialAnswerControl != null; }
    }

    protected void NotifyCreateSpecialAnswerControl(SpecialAnswerControlEventArgs args)
    {
      OnCreateSpecialAnswerControl(this, args);
    }

    /// <summary>
    /// The special answer is built from the field reference. It is null when the field cannot be
    /// resolved, and handlers and native methods must accept that.
    /// </summary>
    private object CreateSpecialAnswerControl(ISpecialAnswerControl control, IHasGridLinesDefined parentGrid)
    {
      // GetSpecialAnswer creates a new SpecialAnswer on each call from the reference's value and
      // the resolved field.
      SpecialAnswer specialAnswer = GetSpecialAnswer(control.Reference);

      if (OnCreateSpecialAnswerControl != null)
      {
        SpecialAnswerControlEventArgs args = new SpecialAnswerControlEventArgs(control, parentGrid, specialAnswer);
        OnCreateSpecialAnswerControl(this, args);
        if (args.IsHandled)
          return args.Control;
      }

      object createdControl = null;
      // Only the check box, radio button and button kinds are built. Any other kind returns null
      // with no OnControlCreated.
      ControlKind201606 controlKind = GetControlKind(control);
      switch (controlKind)
      {
        case (ControlKind201606.SpecialAnswerCheckBox):
          var checkbox = control as ISpecialAnswerCheckBox;
          createdControl = NativeControl(checkbox, specialAnswer, parentGrid);
          break;

        case (ControlKind201606.SpecialAnswerRadioButton):
          var radioButton = control as ISpecialAnswerRadioButton;
          createdControl = NativeControl(radioButton, specialAnswer, parentGrid);
          break;

        case (ControlKind201606.SpecialAnswerButton):
          var specialAnswerButton = control as ISpecialAnswerButton;
          createdControl = NativeControl(specialAnswerButton, specialAnswer, parentGrid);
          break;

        default:
          return null;
      }
      return NotifyControlCreated(control, createdControl);
    }
    #endregion

    #region protected create Error Control methods

    /// <summary>
    /// Builds args that already hold a control, unlike the three-argument args created in
    /// CreateErrorControl.
    /// </summary>
    protected ErrorControlEventArgs CreateErrorControlEventArgs(IErrorControl definition, IHasGridLinesDefined parentGrid, DataField field, object control)
    {
      return new ErrorControlEventArgs(definition, parentGrid, field, control);
    }

    /// <summary>
    /// Lets a subclass test for subscribers before calling NotifyCreateErrorControl, which does no
    /// null check.
    /// </summary>
    protected bool HasOnCreateErrorControl
    {
      get { return OnCreateErrorControl != null; }
    }

    protected void NotifyCreateErrorControl(ErrorControlEventArgs args)
    {
      OnCreateErrorControl(this, args);
    }

    /// <summary>
    /// Error controls on an editable field property bypass OnCreateErrorControl entirely. On that
    /// path only ERRORTEXTCONTROL is built. Any other kind leaves createdControl null, and the
    /// method returns null without an event.
    /// </summary>
    private object CreateErrorControl(IErrorControl control, IHasGridLinesDefined parentGrid)
    {
      // The cast assumes every error definition also implements IHasGetDataValueReference. If it
      // does not, the cast yields null and calling GetDataValueReference throws
      // NullReferenceException.
      IDataValueReference reference = (control as IHasGetDataValueReference).GetDataValueReference();
      object createdControl = null;
      if (reference != null && reference.GetObjectKind() == ObjectKind4.FieldProperty)
      {
        if (GetControlKind(control) == ControlKind201606.ErrorText)
        {
          // The reference is used as an IHasFieldPropertyName. GetFieldProperty first resolves its
          // field, then takes the property by name, and gives null if either step fails.
          FieldProperty property = GetFieldProperty(reference as IHasFieldPropertyName);
          createdControl = NativeControl(control as IErrorTextControl, property, parentGrid);
        }
      }
      else
      {
        // The GetField overload taking IDataValueReference casts the reference to IHasFieldName. A
        // reference without a field name therefore gives a null field, which handlers and the
        // native overloads receive as is.
        DataField field = GetField(reference);

        if (OnCreateErrorControl != null)
        {
          ErrorControlEventArgs args = new ErrorControlEventArgs(control, parentGrid, field);
          OnCreateErrorControl(this, args);
          if (args.IsHandled)
            return args.Control;
        }

        ControlKind201606 controlKind = GetControlKind(control);
        switch (controlKind)
        {
          case (ControlKind201606.ErrorText):
            createdControl = NativeControl(control as IErrorTextControl, field, parentGrid);
            break;

          // Suppress buttons share this path and its field binding. They raise
          // OnCreateErrorControl, not a dedicated event.
          case (ControlKind201606.SuppressButton):
            createdControl = NativeControl(control as ISuppressButton, field, parentGrid);
            break;

          default:
            return null;
        }

      }
      return NotifyControlCreated(control, createdControl);
    }
    #endregion

    #region protected create Action Control methods

    /// <summary>
    /// Virtual, so a subclass can supply its own args object. CreateActionsControl uses only this
    /// three-argument form.
    /// </summary>
    protected virtual ActionsControlEventArgs CreateActionsControlEventArgs(IActionsControl definition, IHasGridLinesDefined parentGrid, ActionCollection actions)
    {
      return new ActionsControlEventArgs(definition, parentGrid, actions);
    }

    protected virtual ActionsControlEventArgs CreateActionsControlEventArgs(IActionsControl definition, IHasGridLinesDefined parentGrid, ActionCollection actions, object control)
    {
      return new ActionsControlEventArgs(definition, parentGrid, actions, control);
    }

    /// <summary>
    /// Lets a subclass test for subscribers before calling NotifyCreateActionsControl, which does
    /// no null check.
    /// </summary>
    protected bool HasOnCreateActionsControl
    {
      get { return OnCreateActionsControl != null; }
    }

    protected void NotifyCreateActionsControl(ActionsControlEventArgs args)
    {
      OnCreateActionsControl(this, args);
    }

    /// <summary>
    /// Called once per actions definition with the freshly built collection, before
    /// OnCreateActionsControl is raised.
    /// </summary>
    protected virtual void StoreControlActions(IActionsControl control, ActionCollection actions)
    {
      // No default implementation.
    }

    /// <summary>
    /// Actions are resolved and handed to StoreControlActions before any event. Subclasses
    /// therefore see them even when a handler later supplies its own control.
    /// </summary>
    private object CreateActionsControl(IActionsControl control, IHasGridLinesDefined parentGrid)
    {
      // The static type IActionsControl selects the instance GetActions overload, so the
      // collection carries the render context when RenderState is set. The same collection object
      // is then passed to StoreControlActions, the event args and the native overload.
      ActionCollection actions = GetActions(control);
      StoreControlActions(control, actions);

      ActionsControlEventArgs args = null;

      if (OnCreateActionsControl != null)
      {
        args = CreateActionsControlEventArgs(control, parentGrid, actions);
        OnCreateActionsControl(this, args);
        if (args.IsHandled)
          return args.Control;
      }

      object createdControl = null;
      ControlKind201606 controlKind = GetControlKind(control);
      switch (controlKind)
      {
        // Only Button, HyperLink and ImageControl kinds are built. Any other actions definition
        // returns null, though StoreControlActions has already received its actions.
        case (ControlKind201606.Button):
          createdControl = NativeControl(control as IButton, actions, parentGrid);
          break;

        case (ControlKind201606.HyperLink):
          createdControl = NativeControl(control as IHyperLink, actions, parentGrid);
          break;

        case (ControlKind201606.ImageControl):
          createdControl = NativeControl(control as IImageControl, actions, parentGrid);
          break;

        default:
          return null;
      }
      return NotifyControlCreated(control, createdControl);
    }
    #endregion

    #region protected create Input Control methods

    /// <summary>
    /// Builds args that already hold a control, unlike the three-argument args created in
    /// CreateInputControl.
    /// </summary>
    protected InputControlEventArgs CreateInputControlEventArgs(IInputControl definition, IHasGridLinesDefined parentGrid, DataField field, object control)
    {
      return new InputControlEventArgs(definition, parentGrid, field, control);
    }

    /// <summary>
    /// Lets a subclass test for subscribers before calling NotifyCreateInputControl, which does no
    /// null check.
    /// </summary>
    protected bool HasOnCreateInputControl
    {
      get { return OnCreateInputControl != null; }
    }

    protected void NotifyCreateInputControl(InputControlEventArgs args)
    {
      OnCreateInputControl(this, args);
    }

    /// <summary>
    /// Results from this method go back through CreateInputControl, which wraps them in
    /// NotifyControlCreated. A control replaced by a handler is returned as is.
    /// </summary>
    private object CreateFieldPropertyControl(IInputControl control, IHasGridLinesDefined parentGrid)
    {
      // The as cast gives null for a reference that is not an IFieldPropertyReference.
      // GetFieldProperty then returns null, and handlers and the native overloads receive a null
      // field property.
      IFieldPropertyReference reference = control.GetDataValueReference() as IFieldPropertyReference;
      FieldProperty fieldProperty = GetFieldProperty(reference);

      if (HasOnCreateFieldPropertyControl)
      {
        FieldPropertyControlEventArgs args = new FieldPropertyControlEventArgs(control, parentGrid, fieldProperty);
        NotifyCreateFieldPropertyControl(args);
        if (args.IsHandled)
          return args.Control;
      }

      // Each case returns straight away. For example, a ClassificationControl, LookupControl or
      // LookupTextBox bound to a field property matches no case and returns null, so
      // CreateInputControl raises no OnControlCreated for it.
      switch (GetControlKind(control))
      {
        case (ControlKind201606.DateControl):
          return NativeControl(control as IDateControl, fieldProperty, parentGrid);

        case (ControlKind201606.DropDownList):
          return NativeControl(control as IDropDownList, fieldProperty, parentGrid);

        case (ControlKind201606.EnumerationTextBox):
          return NativeControl(control as IEnumerationTextBox, fieldProperty, parentGrid);

        case (ControlKind201606.NumberSlider):
          return NativeControl(control as INumberSlider, fieldProperty, parentGrid);

        case (ControlKind201606.NumberTextBox):
          return NativeControl(control as INumberTextBox, fieldProperty, parentGrid);

        case (ControlKind201606.SetTextBox):
          return NativeControl(control as ISetTextBox, fieldProperty, parentGrid);

        case (ControlKind201606.StringTextBox):
          return NativeControl(control as IStringTextBox, fieldProperty, parentGrid);

        case (ControlKind201606.TimeControl):
          return NativeControl(control as ITimeControl, fieldProperty, parentGrid);

        default:
          return null;
      }
    }

    /// <summary>
    /// Checked before building the args, so no FieldPropertyControlEventArgs is created when nobody
    /// subscribes.
    /// </summary>
    protected bool HasOnCreateFieldPropertyControl
    {
      get { return OnCreateFieldPropertyControl != null; }
    }

    protected void NotifyCreateFieldPropertyControl(FieldPropertyControlEventArgs args)
    {
      OnCreateFieldPropertyControl(this, args);
    }

    /// <summary>
    /// The category lookup only happens when the field property resolves. Otherwise handlers and
    /// native methods receive a null category. This method is reached only when the reference's
    /// object kind is FieldPropertyCategory, so the cast reference is expected to be non-null.
    /// </summary>
    private object CreateFieldPropertyCategoryControl(ICategoryControl control, IHasGridLinesDefined parentGrid)
    {
      IFieldPropertyCategoryReference reference = control.GetCategoryReference() as IFieldPropertyCategoryReference;
      // The property is found through the field the reference names, and then by the reference's
      // property name.
      FieldProperty fieldProperty = GetFieldProperty(reference);
      FieldPropertyCategory category = null;

      if (fieldProperty != null)
        category = fieldProperty.Categories[reference.Code];

      if (HasOnCreateFieldPropertyCategoryControl)
      {
        FieldPropertyCategoryControlEventArgs args = new FieldPropertyCategoryControlEventArgs(control, parentGrid, category);
        NotifyCreateFieldPropertyCategoryControl(args);
        if (args.IsHandled)
          return args.Control;
      }

      // The case order differs from CreateCategoryControl, but each kind maps to the matching
      // overload in the same way.
      switch (GetControlKind(control))
      {
        case (ControlKind201606.CategoryRadioButton):
          return NativeControl(control as ICategoryRadioButton, category, parentGrid);

        case (ControlKind201606.CategoryCheckBox):
          return NativeControl(control as ICategoryCheckBox, category, parentGrid);

        case (ControlKind201606.CategoryButton):
          return NativeControl(control as ICategoryButton, category, parentGrid);

        default:
          return null;
      }
    }

    /// <summary>
    /// Checked before building the args, so no FieldPropertyCategoryControlEventArgs is created
    /// when nobody subscribes.
    /// </summary>
    protected bool HasOnCreateFieldPropertyCategoryControl
    {
      get { return OnCreateFieldPropertyCategoryControl != null; }
    }

    protected void NotifyCreateFieldPropertyCategoryControl(FieldPropertyCategoryControlEventArgs args)
    {
      OnCreateFieldPropertyCategoryControl(this, args);
    }

    /// <summary>
    /// Editable field-property references are routed away before the field lookup. Only plain field
    /// references raise OnCreateInputControl.
    /// </summary>
    private object CreateInputControl(IInputControl control, IHasGridLinesDefined parentGrid)
    {
      // The same cast as in CreateErrorControl: an input definition must also implement
      // IHasGetDataValueReference, or the call throws NullReferenceException.
      IDataValueReference reference = (control as IHasGetDataValueReference).GetDataValueReference();
      object createdControl = null;
      if (reference != null && reference.GetObjectKind() == ObjectKind4.FieldProperty)
      {
        createdControl = CreateFieldPropertyControl(control, parentGrid);
      }
      else
      {
        // The field may be null when the reference has no field name or RenderState is missing.
        // Creation still goes on, passing null onward.
        DataField field = GetField(reference);

        if (OnCreateInputControl != null)
        {
          InputControlEventArgs args = new InputControlEventArgs(control, parentGrid, field);
          OnCreateInputControl(this, args);
          if (args.IsHandled)
            return args.Control;
        }

        // Eleven input kinds are built here, against eight on the field property path. Any other
        // kind returns null without OnControlCreated.
        ControlKind201606 controlKind = GetControlKind(control);
        switch (controlKind)
        {
          case (ControlKind201606.ClassificationControl):
            var classControl = control as IClassificationControl;
            createdControl = NativeControl(classControl, field, parentGrid);
            break;

          case (ControlKind201606.DateControl):
            var dateControl = control as IDateControl;
            createdControl = NativeControl(dateControl, field, parentGrid);
            break;

          case (ControlKind201606.DropDownList):
            var dropdownlist = control as IDropDownList;
            createdControl = NativeControl(dropdownlist, field, parentGrid);
            break;

          case (ControlKind201606.LookupControl):
            var lookupControl = control as ILookupControl;
            createdControl = NativeControl(lookupControl, field, parentGrid);
            break;

          case (ControlKind201606.NumberTextBox):
            var numberTextBox = control as INumberTextBox;
            createdControl = NativeControl(numberTextBox, field, parentGrid);
            break;

          case (ControlKind201606.StringTextBox):
            var stringTextbox = control as IStringTextBox;
            createdControl = NativeControl(stringTextbox, field, parentGrid);
            break;

          case (ControlKind201606.TimeControl):
            var timeControl = control as ITimeControl;
            createdControl = NativeControl(timeControl, field, parentGrid);
            break;

          case (ControlKind201606.SetTextBox):
            var setTextBox = control as ISetTextBox;
            createdControl = NativeControl(setTextBox, field, parentGrid);
            break;

          case (ControlKind201606.EnumerationTextBox):
            var enumerationTextBox = control as IEnumerationTextBox;
            createdControl = NativeControl(enumerationTextBox, field, parentGrid);
            break;

          case (ControlKind201606.NumberSlider):
            var numberSlider = control as INumberSlider;
            createdControl = NativeControl(numberSlider, field, parentGrid);
            break;

          case (ControlKind201606.LookupTextBox):
            var lookupTextBox = control as ILookupTextBox;
            createdControl = NativeControl(lookupTextBox, field, parentGrid);
            break;

          default:
            return null;
        }

      }
      return NotifyControlCreated(control, createdControl);
    }

    private object CreateControl4(IBaseControl control, IHasGridLinesDefined parentGrid)
    {
      // Entry point for every creation path. A null or irrelevant definition yields null, so no
      // event fires and no native method runs. The type tests below run in a fixed order, and the
      // first match decides the branch. A definition that implements several of these interfaces
      // is routed by the earliest one. For example, something that is both IInputControl and
      // IActionsControl is always treated as an input control.
      if (control == null || !this.IsRelevant(control))
        return null;

      if (control is IInputControl)
        return CreateInputControl(control as IInputControl, parentGrid);

      if (control is ICategoryControl)
        return CreateCategoryControl(control as ICategoryControl, parentGrid);

      if (control is ISpecialAnswerControl)
        return CreateSpecialAnswerControl(control as ISpecialAnswerControl, parentGrid);

      if (control is IActionsControl)
        return CreateActionsControl(control as IActionsControl, parentGrid);

      if (control is IErrorControl)
        return CreateErrorControl(control as IErrorControl, parentGrid);

      // Text controls return straight from NativeControl and never pass through
      // NotifyControlCreated, so OnControlCreated is not raised for them. The same applies when an
      // OnCreateTextControl handler marks the args as handled.
      if (control is ITextControl)
      {
        // Text definitions have no kind switch. Every ITextControl goes to the single
        // NativeControl(ITextControl) overload.
        ITextControl textControl = control as ITextControl;
        if (OnCreateTextControl != null)
        {
          TextControlEventArgs args = new TextControlEventArgs(textControl, parentGrid);
          OnCreateTextControl(this, args);
          if (args.IsHandled)
            return args.Control;
        }
        return NativeControl(textControl, parentGrid);
      }

      // Kinds that match no case leave createdControl null. NotifyControlCreated skips the event
      // on null, so the caller gets null and nothing is raised.
      object createdControl = null;
      // GetControlKind throws ArgumentException for a definition that is none of the BaseControl
      // classes. So anything reaching this point, including definitions that matched none of the
      // interfaces above, must be one of them.
      ControlKind201606 controlKind = GetControlKind(control);
      switch (controlKind)
      {
        case (ControlKind201606.Ellipse):
          createdControl = NativeControl(control as IEllipse, parentGrid);
          break;

        case (ControlKind201606.Grid):
          createdControl = NativeControl(control as IGrid, parentGrid);
          break;

        case (ControlKind201606.LanguageSelector):
          createdControl = NativeControl(control as ILanguageSelector, parentGrid);
          break;

        case (ControlKind201606.Line):
          createdControl = NativeControl(control as ILine, parentGrid);
          break;

        case (ControlKind201606.Panel):
          createdControl = NativeControl(control as IPanel, parentGrid);
          break;

        case (ControlKind201606.ParallelTabs):
          createdControl = NativeControl(control as IParallelTabs, parentGrid);
          break;

        case (ControlKind201606.Rectangle):
          createdControl = NativeControl(control as IRectangle, parentGrid);
          break;

        case (ControlKind201606.Response):
          IResponseControl responseControl = control as IResponseControl;
          // Responses are resolved through the field reference. A missing field passes null to
          // NativeControl rather than stopping creation.
          createdControl = NativeControl(responseControl, GetField(responseControl.Reference as IHasFieldName), parentGrid);
          break;

        case (ControlKind201606.IndexControl):
          IIndexControl indexControl = control as IIndexControl;
          createdControl = NativeControl(indexControl, parentGrid);
          break;

        case (ControlKind201606.LanguageButton):
          ILanguageButton languageButton = control as ILanguageButton;
          // Language buttons bind to the LanguageInfo whose name matches the reference. A missing
          // RenderState, an unrecognised reference type or a null name passes null.
          createdControl = NativeControl(languageButton, GetLanguage(languageButton.Reference), parentGrid);
          break;

        case (ControlKind201606.ParallelButton):
          IParallelButton parallelButton = control as IParallelButton;
          // Parallel buttons resolve their ParallelInfo in the same way, and they too pass null
          // when the name does not resolve.
          createdControl = NativeControl(parallelButton, GetParallel(parallelButton.Reference), parentGrid);
          break;

        case (ControlKind201606.IndexItemButton):
          IIndexItemButton indexItemButton = control as IIndexItemButton;
          // The section is looked up by name among the sections of RenderState.Page, the current
          // page.
          createdControl = NativeControl(indexItemButton, GetSection(indexItemButton.Reference), parentGrid);
          break;

        case (ControlKind201606.GroupErrorText):
          IGroupErrorText groupErrorTextControl = control as IGroupErrorText;
          // Group error texts bind to the group found by name in RenderState.Groups, or to null.
          createdControl = NativeControl(groupErrorTextControl, GetGroup(groupErrorTextControl.Reference), parentGrid);
          break;

        case (ControlKind201606.PageErrorText):
          IPageErrorText pageErrorTextControl = control as IPageErrorText;
          // Page-level error texts, suppress buttons and involved-fields controls bind to the
          // current page in RenderState, not to a reference. Here RenderState must be set, or
          // dereferencing it throws.
          createdControl = NativeControl(pageErrorTextControl, this.RenderState.Page, parentGrid);
          break;

        case (ControlKind201606.GroupSuppressButton):
          IGroupSuppressButton groupSuppressButton = control as IGroupSuppressButton;
          // Group suppress buttons use the same group lookup as group error texts.
          createdControl = NativeControl(groupSuppressButton, GetGroup(groupSuppressButton.Reference), parentGrid);
          break;

        case (ControlKind201606.PageSuppressButton):
          IPageSuppressButton pageSuppressButton = control as IPageSuppressButton;
          // Page suppress buttons, like page error texts, need RenderState and read its current
          // Page.
          createdControl = NativeControl(pageSuppressButton, this.RenderState.Page, parentGrid);
          break;

        case (ControlKind201606.AudioControl):
          IAudioControl audioControl = control as IAudioControl;
          createdControl = NativeControl(audioControl, parentGrid);
          break;

        case (ControlKind201606.VideoControl):
          IVideoControl videoControl = control as IVideoControl;
          createdControl = NativeControl(videoControl, parentGrid);
          break;

        case ControlKind201606.TableControl:
          ITableControl tableControl = control as ITableControl;
          // Tables are built without their parent grid, unlike every other kind in this switch.
          createdControl = NativeControl(tableControl);
          break;

        case ControlKind201606.TableRowControl:
          ITableRowControl tableRowControl = control as ITableRowControl;
          // The parent grid is passed cast to ITableControl. A parent that is not a table arrives
          // as null.
          createdControl= NativeControl(tableRowControl, parentGrid as ITableControl);
          break;

        case ControlKind201606.InvolvedFieldsControl:
          IInvolvedFieldsControl involvedFieldsControl = control as IInvolvedFieldsControl;
          // The involved field is resolved in the same way as the Response case, with a null field
          // passed on when it does not resolve.
          var involvedRefField = GetField(involvedFieldsControl.Reference as IHasFieldName);
          createdControl = NativeControl(involvedFieldsControl, involvedRefField, parentGrid);
          break;

        case ControlKind201606.GroupInvolvedFieldsControl:
          IGroupInvolvedFieldsControl groupInvolvedFieldsControl = control as IGroupInvolvedFieldsControl;
          // Group involved-fields controls use the group lookup by name, so the group may be null.
          var involvedRefGroup = GetGroup(groupInvolvedFieldsControl.Reference);
          createdControl = NativeControl(groupInvolvedFieldsControl, involvedRefGroup, parentGrid);
          break;

        case ControlKind201606.PageInvolvedFieldsControl:
          IPageInvolvedFieldsControl pageInvolvedFieldsControl = control as IPageInvolvedFieldsControl;
          // RenderState must be set here too, since its Page is read directly.
          createdControl = NativeControl(pageInvolvedFieldsControl, RenderState.Page, parentGrid);
          break;
        // Kinds handled by the interface branches, or unknown to this switch, fall through with
        // createdControl still null.
        default:
          break;
      }
      // OnControlCreated is raised after any of the specific creation events. It only fires when a
      // native control was actually built.
      return NotifyControlCreated(control, createdControl);
    }

    #endregion

    /// <summary>Gets the object that was created (allows for subclasses to override). Defaults to <code>control</code>.</summary>
    protected virtual object GetCreatedControl(object control)
    {
      // Override to give OnControlCreated subscribers a different object from the one returned to
      // the caller, such as an inner control. The default passes the same object.
      return control;
    }

    /// <summary>
    /// Always returns control unchanged, so a creation path can end with return
    /// NotifyControlCreated(...). A null control raises nothing.
    /// </summary>
    protected object NotifyControlCreated(IBaseControl definition, object control)
    {
      // Subscribers receive GetCreatedControl(control), which a subclass may unwrap. The caller
      // still gets the original object returned below.
      if (control != null && OnControlCreated != null)
        OnControlCreated(this, new ControlCreatedEventArgs(definition, GetCreatedControl(control)));
      return control;
    }

    #region public utility methods

    /// <summary>Return the ControlKind for a control.</summary>
    public static ControlKind201606 GetControlKind(IBaseControl control)
    {
      // The tests run from BaseControl201606 down to BaseControl2, and the first match wins. Older
      // kinds are mapped onto ControlKind201606 by member name, as in GetElementKind. An unnamed
      // value throws ArgumentNullException, and a name missing from ControlKind201606 throws
      // ArgumentException.
      if (control is BaseControl201606)
        return (control as BaseControl201606).Kind;

      if (control is BaseControl201603)
      {
        var c = control as BaseControl201603;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind201603), c.Kind));
      }

      if (control is BaseControl201511)
      {
        var c = control as BaseControl201511;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind201511), c.Kind));
      }

      if (control is BaseControl8)
      {
        var c = control as BaseControl8;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind8), c.Kind));
      }

      // BaseControl7 reads its Kind by name through ControlKind5. BaseControl6, BaseControl5 and
      // BaseControl4 all use ControlKind4.
      if (control is BaseControl7)
      {
        var c = control as BaseControl7;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind5), c.Kind));
      }

      if (control is BaseControl6)
      {
        var c = control as BaseControl6;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), c.Kind));
      }

      if (control is BaseControl5)
      {
        var c = control as BaseControl5;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), c.Kind));
      }

      if (control is BaseControl4)
      {
        var c = control as BaseControl4;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind4), c.Kind));
      }

      if (control is BaseControl3)
      {
        var c = control as BaseControl3;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind3), c.Kind));
      }

      if (control is BaseControl2)
      {
        var c = control as BaseControl2;
        return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind2), c.Kind));
      }

      // A definition that is not a BaseControl of any version, including null, ends here and
      // throws ArgumentException.
      var bc = control as BaseControl;
      if (bc == null)
        throw new ArgumentException("GetControlKind: Unexpected BaseControl class");

      return (ControlKind201606)Enum.Parse(typeof(ControlKind201606), Enum.GetName(typeof(ControlKind), bc.Kind));
    }

    #endregion

    #region protected class methods

    /// <summary>
    /// Only Enumeration and Set fields that are CategoryField instances carry categories. Every
    /// other field type yields null, as does a field that does not resolve.
    /// </summary>
    protected PritaNor.Blaise.Layout.RenderInformation.Category GetCategory(ICategoryReference reference)
    {
      // Categories come only from a resolved field, so a null reference or missing RenderState
      // gives null before the data type is examined.
      PritaNor.Blaise.Layout.RenderInformation.DataField df = GetField(reference);
      if (df != null)
      {
        PritaNor.Blaise.Layout.RenderInformation.CategoryCollection categories = null;
        DataType dataType = df.DataValue.DataType;
        // For example, a Set field that is a CategoryField returns the entry indexed by
        // reference.Code. A field of any other data type returns null even when it is a
        // CategoryField.
        if (dataType == DataType.Enumeration || dataType == DataType.Set)
        {
          PritaNor.Blaise.Layout.RenderInformation.CategoryField cf = df as PritaNor.Blaise.Layout.RenderInformation.CategoryField;
          if (cf != null)
          {
            categories = cf.Categories;
          }
        }
        if (categories != null)
          return categories[reference.Code];
      }
      return null;
    }

    /// <summary>
    /// Unlike GetCategory, this works on any data value object. It asks the field, or the named
    /// field property, for the category by code, and does not check the data type.
    /// </summary>
    protected PritaNor.Blaise.Layout.RenderInformation.BaseCategory GetBaseCategory(ICategoryReference reference)
    {
      PritaNor.Blaise.Layout.RenderInformation.DataField df = GetField(reference);
      if (df != null)
      {
        // A reference that also names a field property looks its category up on that property
        // instead of on the field. If the property is not found, the result is null.
        IHasFieldPropertyName hasFieldProperty = reference as IHasFieldPropertyName;
        PritaNor.Blaise.Layout.RenderInformation.IDataValueObject provider = df;
        if (hasFieldProperty != null)
          provider = df.FieldProperties.GetProperty(hasFieldProperty.FieldPropertyName);
        if (provider != null)
          return provider.GetCategory(reference.Code);
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.FieldProperty GetFieldProperty(IHasFieldPropertyName reference)
    {
      // The field is resolved first. A null reference, a missing field name or a missing
      // RenderState all give null without touching FieldProperties.
      PritaNor.Blaise.Layout.RenderInformation.DataField df = GetField(reference);
      if (df != null)
      {
        return df.FieldProperties.GetProperty(reference.FieldPropertyName);
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.IDataValueObject GetDataValueObject(IDataValueReference reference)
    {
      if (reference != null)
      {
        // Dispatches on object kind. Field property references go through GetFieldProperty, and
        // every other kind goes through GetField. A null reference gives null.
        ObjectKind4 kind = reference.GetObjectKind();
        if (kind == ObjectKind4.FieldProperty)
          return GetFieldProperty(reference as IFieldPropertyReference);
        else
          return GetField(reference);
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.SpecialAnswer GetSpecialAnswer(ISpecialAnswerReference reference)
    {
      PritaNor.Blaise.Layout.RenderInformation.DataField df = GetField(reference);
      // Built only when the field resolves. The special answer value from the reference is paired
      // with that field.
      if (df != null)
        return new PritaNor.Blaise.Layout.RenderInformation.SpecialAnswer(reference.SpecialAnswer, df);
      return null;
    }

    /// <summary>
    /// Language lookup is by name and ignores case. Find returns null when nothing matches.
    /// LayoutModelState and its LanguageInfo list must be non-null once RenderState is set.
    /// </summary>
    protected PritaNor.Blaise.Layout.RenderInformation.LanguageInfo GetLanguage(IObjectReference reference)
    {
      if (reference != null && RenderState != null)
      {
        // Only LanguageReference2 instances are recognised. Any other IObjectReference gives null
        // even when RenderState is set.
        LanguageReference2 lanRef = reference as LanguageReference2;
        if ((lanRef != null) && (lanRef.LanguageName != null))
        {
          // Each LanguageInfo entry examined must have a non-null Name, because Equals is called
          // on it. The comparison ignores case, so for example "english" matches "English".
          return RenderState.LayoutModelState.LanguageInfo.Find(
            delegate(PritaNor.Blaise.Layout.RenderInformation.LanguageInfo li)
            { return (li.Name.Equals(lanRef.LanguageName, StringComparison.OrdinalIgnoreCase));}
          );                   
        }
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.ParallelInfo GetParallel(IObjectReference reference)
    {
      if (reference != null && RenderState != null)
      {
        // Only ParallelReference2 instances are recognised. Other reference types and null names
        // give null.
        ParallelReference2 parallelRef = reference as ParallelReference2;
        if (parallelRef != null && parallelRef.ParallelName != null)
        {
          // The parallel lookup matches the language lookup: by name, ignoring case.
          return RenderState.LayoutModelState.ParallelInfo.Find(
            delegate (PritaNor.Blaise.Layout.RenderInformation.ParallelInfo li)
            { return (li.Name.Equals(parallelRef.ParallelName, StringComparison.OrdinalIgnoreCase)); }
          );
        }
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.Section GetSection(IObjectReference reference)
    {
      if (reference != null && RenderState != null)
      {
        ISectionReference sectionRef = reference as ISectionReference;
        if (sectionRef != null && sectionRef.SectionName != null)
        {   
          // Sections come from the current page, so RenderState.Page must be set when a section
          // reference is given.
          return RenderState.Page.Sections.GetItem(sectionRef.SectionName);          
        }
      }
      return null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.Group GetGroup(IObjectReference reference)
    {
      if (reference != null && RenderState != null)
      {
        IGroupReference r = reference as IGroupReference;
        if (r != null && r.GroupName != null)
        {
          // Groups are looked up in RenderState.Groups rather than on the page, and the result of
          // GetItem is returned as is.
          var groups = RenderState.Groups;
          return groups.GetItem(r.GroupName);
        }
      }
      return null;
    }

    /// <summary>The field property the control's definition binds to, or null.</summary>
    protected IHasFieldPropertyName GetHasFieldPropertyName(IBaseControl control)
    {
      // Gives null for a definition without IHasGetDataValueReference, or when the reference does
      // not carry a field property name. The out overload of CreateControl reports this value.
      IHasGetDataValueReference referenceProvider = control as IHasGetDataValueReference;
      return referenceProvider != null ? referenceProvider.GetDataValueReference() as IHasFieldPropertyName : null;
    }

    protected PritaNor.Blaise.Layout.RenderInformation.DataField GetField(IDataValueReference reference)
    {
      // The as cast gives null for references without a field name, and the overload below then
      // returns null.
      return GetField(reference as IHasFieldName);
    }

    /// <summary>
    /// An empty or null field name, or a missing RenderState, gives null instead of a lookup. Every
    /// Get* helper inherits this, so callers must tolerate null.
    /// </summary>
    protected PritaNor.Blaise.Layout.RenderInformation.DataField GetField(IHasFieldName reference)
    {
      if (reference != null && RenderState != null)
      {
        string name = reference.FieldName;
        if (!String.IsNullOrEmpty(name))
          return RenderState.Fields.GetField(name);
      }
      return null;
    }
    #endregion
  }

}
