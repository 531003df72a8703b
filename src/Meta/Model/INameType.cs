/*
 * Type that refers to another type by name, optionally naming the library it is defined in.
 * DefinedType and Unfold give access to the Blaise type it stands for.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INameType : IBlaiseType, IValueType, IIndexType
  {
    /// <summary>
    /// Hides the inherited Definition with one typed as IMetaDefinition.
    /// </summary>
    new IMetaDefinition Definition
    {
      get;
    }
    /// <summary>
    /// Redeclares Name with both a getter and a setter.
    /// </summary>
    new string Name
    {
      get; 
      set;
    }
    string DefinedLibrary
    {
      get; 
      set;
    }
    IBlaiseType DefinedType
    {
      get;
    }
    IBlaiseType Unfold();
    new string Library
    {
      get;
    }
  }
}
