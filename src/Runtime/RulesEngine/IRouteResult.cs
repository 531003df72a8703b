namespace PritaNor.Blaise.Runtime.RulesEngine
{
    /// <summary>
    /// Interface class of RouteResult.
    /// Name of the next field to ask and initial language to be used.
    /// </summary>
    public interface IRouteResult
    {
        /// <summary>
        /// Gets the name of the next field to ask in a case.
        /// </summary>
        string FieldName { get; }

        /// <summary>
        /// Gets the name of the language in which the next field has to be asked.
        /// </summary>
        string LanguageName { get; }
    }
}
