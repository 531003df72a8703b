namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Definition for a external object
    /// </summary>
    public interface IExternalDefinition : IObjectDefinition, IExternalInformation
    {
        /// <summary>
        /// Scope in which the external is declared.
        /// </summary>
        IObjectScope ObjectScope {get;}
    }
}
