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
    }
}
