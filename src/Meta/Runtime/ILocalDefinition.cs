namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The definition of a local.
    /// </summary>
    public interface ILocalDefinition : ITypedObjectDefinition, ILocalInformation
    {
    }
}
