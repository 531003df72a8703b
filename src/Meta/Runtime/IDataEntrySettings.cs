namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Instrument.Settings;

    /// <summary>
    /// Settings for controlling the behavior of the data entry engine.
    /// </summary>
    public interface IDataEntrySettings
    {
        /// <summary>
        /// Name of this settings block
        /// </summary>
        string Name { get;}

        /// <summary>
        /// Name of the Parallel to Start from
        /// </summary>
        string StartParallelName { get;}

        /// <summary>
        /// How to start editing the data
        /// </summary>
        StartFieldAction StartFieldAction { get;}

        /// <summary>
        /// Source of the route information used when evaluating expressions.
        /// </summary>
        RouteInformationSource ExpressionRouteInformationSource { get;}

        /// <summary>
        /// How expressions are evaluated during data entry.
        /// </summary>
        ExpressionEvaluationBehaviour ExpressionEvaluationBehaviour { get;}

        /// <summary>
        /// Source of the route information used to decide whether fields can be reached.
        /// </summary>
        RouteInformationSource ReachabilityRouteInformationSource { get;}

        /// <summary>
        /// Filter that is applied to the route.
        /// </summary>
        RouteFilter RouteFilter { get;}

        /// <summary>
        /// How errors influence whether fields can be reached.
        /// </summary>
        ErrorsReachabilityInfluence ErrorsReachabilityInfluence { get;}

        /// <summary>
        /// Access mode 
        /// </summary>
        FormAccessMode FormAccessMode { get;}

        /// <summary>
        /// Refresh mode
        /// </summary>
        PageRefreshMode PageRefreshMode { get;}

        /// <summary>
        /// Answers will NOT be shown if user initially starts with empty answers.
        /// </summary>
        bool HideSpecialAnswerFirstTime { get;}

        /// <summary>
        /// Answers will NOT be shown if user has already entered an answers.
        /// </summary>
        bool HideSpecialAnswerWhenResponse { get;}

        /// <summary>
        /// Folder to store the trace log
        /// </summary>
        string TracePath { get;}

        /// <summary>
        /// Record what the user did
        /// </summary>
        PritaNor.Blaise.Layout.Shared.AuditTrailLevel AuditTrailLevel { get;}

        /// <summary>
        /// Need to acquire a lock on the current record?
        /// </summary>
        bool ApplyRecordLocking { get;}
       
        /// <summary>
        /// Where the culture for formatting comes from.
        /// </summary>
        CultureSource CultureSource { get;}

        /// <summary>
        /// How comparisons are evaluated.
        /// </summary>
        CompareEvaluationBehaviour CompareEvaluationBehaviour { get;}

        /// <summary>
        /// Session timeout value. Its unit is defined by the data entry engine.
        /// </summary>
        int SessionTimeout { get;}

        /// <summary>
        /// Whether data is saved when the session times out.
        /// </summary>
        bool SaveOnTimeout { get;}

        /// <summary>
        /// Whether data is saved when the user quits.
        /// </summary>
        bool SaveOnQuit { get;}

        /// <summary>
        /// Whether the session is deleted when it times out.
        /// </summary>
        bool DeleteSessionOnTimeout { get;}

        /// <summary>
        /// Whether the session is deleted when the user quits.
        /// </summary>
        bool DeleteSessionOnQuit { get;}
    }
}
