using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Defines the signature of a function
  /// </summary>
  internal class FunctionSignature
  {
    private List<TypeStructure> _datatypes;

    /// <summary>
    /// Creates a function signature from a return type and an argument type
    /// </summary>
    /// <param name="returnType">The return type</param>
    /// <param name="argType">The argument type</param>
    internal FunctionSignature(TypeStructure returnType, TypeStructure argType)
    {
      _datatypes = new List<TypeStructure>();

      Add(returnType);
      Add(argType);
    }

    /// <summary>
    /// Builds a two-argument signature; the return type is slot 0, then the two arguments in order.
    /// </summary>
    internal FunctionSignature(TypeStructure returnType, TypeStructure argType0, TypeStructure argType1)
      : this(returnType, argType0)
    {
      Add(argType1);
    }

    /// <summary>
    /// Creates a function signature from a typed applied function expression
    /// </summary>
    /// <param name="appliedFunction"></param>
    internal FunctionSignature(IAppliedFunctionExpression appliedFunction)
    {
      _datatypes = new List<TypeStructure>();

      // Note that the loop starts at -1, so that the applied function itself is considered as the first parameter.
      for (int i = -1; i < appliedFunction.Arguments.Count; i++)
      {
        this.Add(GetArgumentType(appliedFunction, i));
      }
    }

    /// <summary>
    /// Adds a parameter to the signature
    /// </summary>
    /// <param name="argumentType">The datatype</param>
    internal void Add(TypeStructure argumentType)
    {
      _datatypes.Add(argumentType);
    }

    internal int Count
    {
      get { return _datatypes.Count; }
    }

    internal TypeStructure this[int index]
    {
      get { return _datatypes[index]; }
    }

    internal static TypeStructure GetArgumentType(IAppliedFunctionExpression appliedFunction, int argumentIndex)
    {
      IBlaiseType argumentType;
      if (argumentIndex < 0)
      {
        argumentType = appliedFunction.BlaiseType;
      }
      else
      {
        argumentType = appliedFunction.Arguments[argumentIndex].BlaiseType;
      }

      // Aliased types are unfolded before mapping, so a named alias compares equal to its
      // underlying structure.
      return TypeName.GetTypeStructure(TypeUtils.Unfold(argumentType));
    }

    /// <summary>
    /// Integer widens to Real or Enumeration; every other pair that differs returns None, and no
    /// conversion runs in the other direction.
    /// </summary>
    internal static MatchResult GetMatch(TypeStructure expected, TypeStructure actual)
    {
      if (expected == actual)
      {
        return MatchResult.Exact;
      }

      switch (expected)
      {
        case TypeStructure.Real:
          if (actual == TypeStructure.Integer)
          {
            return MatchResult.Convertible;
          }
          break;

        case TypeStructure.Enumeration:
          if (actual == TypeStructure.Integer)
          {
            return MatchResult.Convertible;
          }
          break;
      }

      return MatchResult.None;
    }

    public MatchResult Matches(FunctionSignature other)
    {
      MatchResult result = MatchResult.Exact;

      // Different arities never match, even if every shared slot would.
      if (other.Count != this.Count)
      {
        result = MatchResult.None;
      }

      if (result != MatchResult.None)
      {
        // Check the first (most important) parameter match
        result = GetMatch(this[0], other[0]);
      }

      // Argument slots are checked as (other, this), the reverse of slot 0, so the candidate's
      // actual argument type is tested against this signature's declared one.
      for (int i = 1; (result != MatchResult.None) && i < this.Count; i++)
      {
        MatchResult argMatch = GetMatch(other[i], this[i]);
        // Any Convertible argument downgrades the whole result, and a None argument stops the loop
        // and is returned.
        if (argMatch != MatchResult.Exact)
        {
          // If the matched parameters are not exact, but convertible, store that
          result = argMatch;
        }
      }

      return result;
    }
  }
}
