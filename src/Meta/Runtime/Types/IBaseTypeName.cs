namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Represents all the possible type references.
    /// </summary>
    public interface IBaseTypeName
    {
       /// <summary>
       /// The kind of type reference.
       /// </summary>
       TypeNameStructure TypeNameStructure { get; }

       /// <summary>
       /// Corresponding typestructure of this reference.
       /// </summary>
       /// <remarks>
       /// This means that you always can ask the referred type for the typestructure,
       /// simple by saying "Metadatabase.Requested{Typekind}.Typestructure".
       /// </remarks>
       TypeStructure TypeStructure { get; }
    }
}
