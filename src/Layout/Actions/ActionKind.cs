/*
 * Lists the kinds of action a layout can run, from page navigation and saving to field assignment,
 * styling and call-center queries. Members carry no explicit values, so each one's number is its
 * position in the list.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// None is first and so equals zero, which is the default of an unset ActionKind; inserting a
    /// member shifts the numbers of all the members that follow it.
    /// </summary>
    public enum ActionKind
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        NextPage,
        PreviousPage,
        FirstPage,
        LastPage,
        CurrentPage,
        NextField,
        Save,
        Quit,
        SetLanguage,
        SetLayoutSetGroup,
        SetLayoutSet,
        SetDataEntrySettings,
        SetParallel,
        GotoField,
        SuppressSignal, 
        ShowCustomPage,
        ToggleVisibility,
        AssignField,
        SetStyle,
        SetDeviceFeatures,
        GotoBlockField,
        DialNumber,
        GotoGroup,
        GotoUri,
        StartSurvey,
        ProcedureCall,
        Conditional,
        SetControlProperty,
        Custom,
        PreviousField,
        Print,
        Finish,
        AssignFieldProperty,
        GotoParallelEnd,
        // call-center actions that need the session (DoPageResponseAction)
        GetCatiQuestionnaireInfo,
        GetCatiListInfo,
        // names a control like ToggleVisibility (DataEntry2's TemplateExpander rewires its control name)
        CarryForwardByKey,
    }
}
