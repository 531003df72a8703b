/*
 * Registry of the built-in types, which the constructor builds. It registers one base type per
 * listed TypeStructure value under its enum name, then the StringSet, IntegerSet and RealSet set
 * types, then the enumeration types from SystemContext.SystemTypes. Any system type that is not an
 * enumeration makes Init throw ArgumentException, so construction fails.
 */
using System;
using MetaModel = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SystemTypeColllection : TypeCollection
  {
    internal const string StringSetTypeName = "StringSet";
    internal const string IntegerSetTypeName = "IntegerSet";
    internal const string RealSetTypeName = "RealSet";

    internal SystemTypeColllection()
    {
      Init();
    }

    internal void Init()
    {
      Add(TypeStructure.Boolean);
      Add(TypeStructure.Date);
      Add(TypeStructure.DeltaDate);
      Add(TypeStructure.DeltaTime);
      Add(TypeStructure.Integer);
      Add(TypeStructure.Real);
      Add(TypeStructure.String);
      Add(TypeStructure.Time);

      base.Add(StringSetTypeName, new SetType() { MemberType = new SystemTypeName(TypeStructure.String) });
      base.Add(IntegerSetTypeName, new SetType() { MemberType = new SystemTypeName(TypeStructure.Integer) });
      base.Add(RealSetTypeName, new SetType() { MemberType = new SystemTypeName(TypeStructure.Real) });

      foreach (var pair in MetaModel.SystemContext.SystemTypes)
      {
        Add(pair.Key, pair.Value);
      }
    }

    private void Add(string typeName, MetaModel.IBlaiseType systemType)
    {
      var ts = systemType.TypeStructure;
      switch (ts)
      {
        case MetaModel.TypeStructure.Enumeration:
          var enumeration = new EnumerationType();
          enumeration.Init(systemType as MetaModel.IEnumerationType, false);
          base.Add(typeName, enumeration);
          break;

        default:
          throw new ArgumentException("Cannot convert system type " + typeName);
      }
    }

    internal void Add(TypeStructure typeStructure)
    {
      base.Add(GetDefaultTypeName(typeStructure), TypeFactory.CreateBaseType(typeStructure));
    }

    /// <summary>
    /// The enum member name is the registered key; for example, TypeStructure.Integer is stored as
    /// "Integer". SystemTypeName uses the same rule, so its names resolve here.
    /// </summary>
    internal static string GetDefaultTypeName(TypeStructure typeStructure)
    {
      return Enum.GetName(typeof(TypeStructure), typeStructure);
    }

    /// <summary>
    /// Looks the type up under its default name. A result that is not a BaseType comes back as
    /// null.
    /// </summary>
    internal BaseType GetType(TypeStructure typeStructure)
    {
      return GetType(typeStructure, GetDefaultTypeName(typeStructure), false) as BaseType;
    }
  }
}
