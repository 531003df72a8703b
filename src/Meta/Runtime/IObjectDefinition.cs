namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Represents the definition of an object. An object
    /// has a name, a unique identifier within an entity and
    /// a kind identifying the ObjectStructure of the object.
    /// </summary>
    public interface IObjectDefinition : IObjectInformation, IMetaEntityItem
    {
        /// <summary>
        /// Name of the defined item
        /// </summary>
        string Name { get; }
    }
}
