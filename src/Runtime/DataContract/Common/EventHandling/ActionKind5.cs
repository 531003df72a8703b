using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// Represents action types for version 5.
    /// </summary>
    [DataContract(Namespace="http://www.blaise.com/common/2014/12")]
    public enum ActionKind5
    {
        /// <summary>
        /// An event that goes to the next page of data in the current sequential level.
        /// </summary>
        [EnumMember]
        NextPage,
        
        /// <summary>
        /// An event that goes to the previous page of data in the current sequential level.
        /// </summary>
        [EnumMember]
        PreviousPage,
        
        /// <summary>
        /// An event that goes to the first page of data.
        /// </summary>
        [EnumMember]
        FirstPage,
        
        /// <summary>
        /// An event that goes to the last page of data.
        /// </summary>
        [EnumMember]
        LastPage,
        
        /// <summary>
        /// An event that refreshes the current page of data.
        /// </summary>
        [EnumMember]
        CurrentPage,
        
        /// <summary>
        /// An event that goes to the next field of data in the current parallel field.
        /// </summary>
        [EnumMember]
        NextField,
        
        /// <summary>
        /// An event that saves the data.
        /// </summary>
        [EnumMember]
        Save,
        
        /// <summary>
        /// An event that quits the current application.
        /// </summary>
        [EnumMember]
        Quit,

        /// <summary>
        /// An event that assigns a new language and adjusts the layout accordingly.
        /// </summary>
        [EnumMember]
        SetLanguage,

        /// <summary>
        /// An event that assigns a new layout set group and adjusts the layout accordingly.
        /// </summary>
        [EnumMember]
        SetLayoutSetGroup,

        /// <summary>
        /// An event that assigns a new layout set and adjusts the layout accordingly.
        /// </summary>
        [EnumMember]
        SetLayoutSet,

        /// <summary>
        /// An event that assigns a new data entry settings set and adjusts the layout
        /// accordingly.
        /// </summary>
        [EnumMember]
        SetDataEntrySettings,

        /// <summary>
        /// An event that assigns a new or no parallel fields and adjusts the layout
        /// accordingly.
        /// </summary>
        [EnumMember]
        SetParallel,

        /// <summary>
        /// An event that goes to the specific field.
        /// </summary>
        [EnumMember]
        GotoField,

        /// <summary>
        /// An event that controls whether a particular signal is raised. 
        /// </summary>
        [EnumMember]
        SuppressSignal,

        /// <summary>
        /// An event that changes the value of specific data element.
        /// </summary>
        [EnumMember]
        AssignField,

        /// <summary>
        /// An event that changes the style group.
        /// </summary>
        [EnumMember]
        SetStyle,

        /// <summary>
        /// An event that sets the device features to the specified values until next page.
        /// </summary>
        [EnumMember]
        SetDeviceFeatures,

        /// <summary>
        /// An event that goes to a specific custom page.
        /// </summary>
        [EnumMember]
        ShowCustomPage,

        /// <summary>
        /// An event that changes the visibility of a control.
        /// </summary>
        [EnumMember]
        ToggleVisibility,

        /// <summary>
        /// An event that goes to a particular field instance in the current block instance.
        /// </summary>
        /// <remarks>
        /// If the current block instance is not a sequential tab instance the event is ignored.
        /// </remarks>
        [EnumMember]
        GotoBlockField,

        /// <summary>
        /// An event that goes to a particular layout path.
        /// </summary>
        [EnumMember]
        GotoGroup,

        /// <summary>
        /// An event that launches the web page designated by the specified URI.
        /// </summary>
        [EnumMember]
        GotoUri,

        /// <summary>
        /// An event that starts the specified survey (questionnaire).
        /// </summary>
        [EnumMember]
        StartSurvey,

        /// <summary>
        /// An event that calls a user-defined routine.
        /// </summary>
        [EnumMember]
        ProcedureCall,

        /// <summary>
        /// An even contingent on the specified condition.
        /// </summary>
        [EnumMember]
        Conditional,
        
        /// <summary>
        /// An event that sets a property of a displayed control.
        /// </summary>
        [EnumMember]
        SetControlProperty,

        /// <summary>
        /// An event that is interpreted by the event handler of the current language.
        /// </summary>
        [EnumMember]
        Custom
    }
}
