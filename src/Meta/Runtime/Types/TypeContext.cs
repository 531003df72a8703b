/*
 * Resolves system types from a single static SystemTypeColllection shared by all callers, either
 * by a system type name's structure and name or by structure alone.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public static class TypeContext
  {
    private static readonly SystemTypeColllection _systemTypes = new SystemTypeColllection();

    public static IBaseType GetType(ISystemTypeName typeName)
    {
      if (typeName == null)
        throw new ArgumentNullException("typeName");

      return _systemTypes.GetType(typeName.TypeStructure, typeName.Name);
    }

    internal static BaseType GetType(TypeStructure typeStructure)
    {
      return _systemTypes.GetType(typeStructure);
    }
  }
}
