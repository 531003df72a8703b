/*
 * An identifiable, named type definition that refers to its base type and states whether its
 * structure is Direct or Extended.
 */
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public enum TypeDefinitionStructure
  {
    Direct,
    Extended
  }

  public interface ITypeDefinition : IIdentifiableObject
  {
    string Name { get; }

    IBaseType BaseType { get; }

    TypeDefinitionStructure DefinitionStructure { get; }
  }
}
