/*
 * Names a built-in function by its FunctionIdentifier. The identifier's enum name is used as the
 * XML value, and Clone returns a new instance with the same identifier.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Describes the name of an internal function
  /// </summary>
  internal class SystemFunctionName : FunctionName, ISystemFunctionName
  {
    private FunctionIdentifier _id;

    internal SystemFunctionName(FunctionIdentifier id)
    {
      _id = id;
    }

    public override FunctionNameStructure FunctionNameStructure
    {
      get { return FunctionNameStructure.System; }
    }

    public FunctionIdentifier Identifier
    {
      get { return _id; }
    }

    protected override string GetXmlValue()
    {
      // Enum.GetName returns null for an identifier value that is not a declared member.
      return Enum.GetName(typeof(FunctionIdentifier), this.Identifier);
    }

    internal override FunctionName Clone()
    {
      return new SystemFunctionName(this.Identifier);
    }
  }
}
