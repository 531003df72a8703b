
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Represents all the possible type definition classes.
    /// </summary>
    public interface IBaseType : IMetaEntityItem
    {
        /// <summary>
        /// Represents the typestructure of this type.
        /// </summary>
        TypeStructure TypeStructure {get;}
    }
}
