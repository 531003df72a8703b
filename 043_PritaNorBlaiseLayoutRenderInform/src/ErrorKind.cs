namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Provides information about type of errors
    /// </summary>
    public enum ErrorKind
    {
        /// <summary>
        /// These are the error categories shown on screens.
        /// </summary>
        Route,
        Signal,
        Check,
        RangeCheck,
        EngineError,

        // The names 035, 036, 093, 094 and 101 use for the kinds above
        ItemToDo = Route, Required = Route,
        High = Signal, SoftError = Signal, Warning = Signal,
        RangeError = RangeCheck, FieldOutOfRange = RangeCheck, Invalid = RangeCheck, Logic3 = RangeCheck, Validation = RangeCheck, Evaluate = RangeCheck
    }
}
