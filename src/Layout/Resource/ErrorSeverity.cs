namespace PritaNor.Blaise.Layout.Resource
{
    /// <summary>
    /// Severity values of a ResourceError. Template validation gives 1 to a warning and 2 to an
    /// error, and 2 is also what a new ResourceError starts with.
    /// </summary>
    public static class ErrorSeverity
    {
        public const int Error = 2;
    }
}
