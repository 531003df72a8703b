/*
 * Typed parameter definition that is also a definitions context.
 */
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
	public interface IParameterDefinition : ITypedMetaDefinition, IDefinitionsContext
  {
    /// <summary>
    /// Takes one of Import, Export or Transit.
    /// </summary>
    ParameterUsage Usage
    {
      get;
      set;
    }
  }
}
