/*
 * Builds runtime type objects and type-name objects. CreateBaseType maps each supported
 * TypeStructure to a fresh instance of the matching BaseType subclass and throws ArgumentException
 * for any other value. The name factories reject null or empty strings with ArgumentNullException
 * before they build datamodel, library or system names. The wrapped-type factories check all three
 * arguments and construct the wrapper with null first settings and a null special-answer set id.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public static class TypeFactory
  {

    /// <summary>
    /// Each call returns a new, unconfigured instance; callers must fill it in, for example through
    /// ReadXml.
    /// </summary>
    internal static BaseType CreateBaseType(TypeStructure typeStructure)
    {
      switch (typeStructure)
      {
        case TypeStructure.Array: return new ArrayType();
        case TypeStructure.BlockName: return new BlockType();
        case TypeStructure.Boolean: return new BooleanType();
        case TypeStructure.Classification: return new ClassificationType();
        case TypeStructure.Date: return new DateType();
        case TypeStructure.DeltaDate: return new DeltaDateType();
        case TypeStructure.DeltaTime: return new DeltaTimeType();
        case TypeStructure.Enumeration: return new EnumerationType();
        case TypeStructure.Integer: return new IntegerType();
        case TypeStructure.Real: return new RealType();
        case TypeStructure.Set: return new SetType();
        case TypeStructure.String: return new StringType();
        case TypeStructure.Time: return new TimeType();
        default: throw new ArgumentException("CreateBaseType. Unexpected TypeStructure "+typeStructure.ToString());
      }
    }


    /// <summary>
    /// An empty name is rejected with ArgumentNullException just as a null one is.
    /// </summary>
    public static IDatamodelTypeName CreateDatamodelTypeName(string name, TypeStructure s)
    {
      if(!string.IsNullOrEmpty(name))
      {
        return new DatamodelTypeName(s) { Name = name };
      }
      throw new ArgumentNullException("name");
    }

    /// <summary>
    /// The library name is checked before the type name, so when both are empty the error names
    /// libraryName.
    /// </summary>
    public static ILibraryTypeName CreateLibraryTypeName(string libraryName, string typeName, TypeStructure s)
    {
      if(string.IsNullOrEmpty(libraryName))
      {
        throw new ArgumentNullException("libraryName");
      }
      if(string.IsNullOrEmpty(typeName))
      {
        throw new ArgumentNullException("typeName");
      }
      return new LibraryTypeName(s) { Library = libraryName, Name = typeName };
    }

    public static ISystemTypeName CreateSystemTypeName(TypeStructure c)
    {
      return new SystemTypeName(c);
    }

    /// <summary>
    /// The wrapper is built without its own special-answer settings or set id.
    /// </summary>
    public static IArrayType CreateWrappedArrayType(IArrayType originalType, IBaseTypeName originalTypeName, IBasePreparedMetaEntity entity)
    {
      if(originalType == null)
      {
        throw new ArgumentNullException("originalType");
      }
      if(originalTypeName == null)
      {
        throw new ArgumentNullException("originalTypeName");
      }
      if(entity == null)
      {
        throw new ArgumentNullException("entity");
      }
      return new WrappedArrayType(originalType, null, originalTypeName, entity, null);
    }

    public static ISetType CreateWrappedSetType(ISetType originalType, IBaseTypeName originalTypeName, IBasePreparedMetaEntity entity)
    {
      if(originalType == null)
      {
        throw new ArgumentNullException("originalType");
      }
      if(originalTypeName == null)
      {
        throw new ArgumentNullException("originalTypeName");
      }
      if(entity == null)
      {
        throw new ArgumentNullException("entity");
      }
      return new WrappedSetType(originalType, null, originalTypeName, entity, null);
    }


  }
}
