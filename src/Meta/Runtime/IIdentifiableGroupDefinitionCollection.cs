namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The group definitions of a scope, by name.
    /// </summary>
    public interface IIdentifiableGroupDefinitionCollection : IIdentifiableObjectCollection
    {
    }
}
