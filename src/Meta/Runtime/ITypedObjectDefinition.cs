namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// The definition of an object that has a type: a field, local, parameter, check or function result.
    /// </summary>
    public interface ITypedObjectDefinition : IObjectDefinition, ITypedObjectInformation
    {
        /// <summary>
        /// The type name at the given array level.
        /// </summary>
        IBaseTypeName GetType(int index);
    }
}
