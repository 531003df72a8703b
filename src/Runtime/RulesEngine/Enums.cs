namespace PritaNor.Blaise.Runtime.RulesEngine
{
    public enum CheckLevel
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public enum DataFormat
    {
        CompleteRecord = 0,
        Stream = 1,

        // The contract's formats the route engine (RouteEngineFacade) reads a record in; Rules.BusinessLogic.DoAction converts the
        // action's DataFormat to these by name
        Record = 2,
        Compressed = 3,
        // the contract's other formats the data-entry logic asks records in (saves, sessions); the engine gives
        // their fields as for Record
        Internal = 4,
        Blaise = 5,
        XML = 6,
        STIX = 7,
    }

    /// <summary>
    /// Says whether an error comes from routing, a check rule or a range check.
    /// </summary>
    public enum ErrorKind
    {
        Route = 0,
        Check = 1,
        RangeCheck = 2,
    }
}
