/*
 * Type name that refers to a built-in type. The TypeStructure constructor sets Name to the enum
 * member name, which is the same key SystemTypeColllection registers.
 */
using System.Diagnostics.CodeAnalysis;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SystemTypeName : TypeName, ISystemTypeName
  {
    internal SystemTypeName()
    {
    }

    internal SystemTypeName(TypeStructure typeStructure)
      : base(typeStructure)
    {
      this.Name = SystemTypeColllection.GetDefaultTypeName(typeStructure);
    }

    public override TypeNameStructure TypeNameStructure
    {
      get { return Runtime.Types.TypeNameStructure.System; }
    }
  }
}
