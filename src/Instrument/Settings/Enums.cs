using System;


namespace PritaNor.Blaise.Instrument.Settings
{
    public enum FormAccessMode
    {
        New,
        Get,
        TryGet
    }


    public enum SessionMode
    {
        MultiUser, 
        SingleUser, 

        // The modes the route engine (Runtime.RouteEngineFacade) runs a session in; Rules' DoAction converts the state's
        // SessionMode to and from these by name
        Client,
        Session,
        ShortData,
    }


    /// <summary>
    /// UncheckedEditing is 0, so an unset value means unchecked editing.
    /// </summary>
    public enum DataEntryBehaviour
    {
        UncheckedEditing, 
        CheckedEditing, 
        FreeInterviewing, 
        StrictInterviewing, 

        // The behaviours the data record (Data.DataStructure) is created with: web interviewing, a record opened
        // for editing first, and a record a check command runs on
        Cawi,
        AllowEditFirstMode,
        CheckCommand,
    }


    public enum ExpressionEvaluationBehaviour
    {
        UseResultStatus, 
        PretendResultsAreAlwaysCorrect, 
    }


    public enum CompareEvaluationBehaviour
    {
        Strict, 
        Blaise4Compatible, 
    }


    /// <summary>
    /// Values can be combined: Ask | Show is 3.
    /// </summary>
    [Flags]
    public enum RouteFilter
    {
        Ask = 1, 
        Show = 2, 
    }


    public enum RouteInformationSource
    {
        DatamodelDefinition, 
        RuntimeRouteStatus, 
    }


    public enum RouteStatusValueInfluence
    {
        None, 
        ConsiderOffRouteFieldsEmpty, 
    }


    public enum ErrorsReachabilityInfluence
    {
        None, 
        MustBeSolvedImmediately, 
    }


    public enum StartFieldAction
    {
        FirstField, 
        LastField, 
        // back to the main parallel with the data it had (DoPageResponseAction)
        KeepOldData, 
    }


    public enum PageRefreshMode
    {
        QuestionChange, 
        PageSwitch, 
    }


    public enum CultureSource
    {
        Client, 
        DatamodelLanguage, 
    }
}
