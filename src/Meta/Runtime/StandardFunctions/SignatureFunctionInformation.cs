using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Helper class for functions that are distinguished based upon their arguments
  /// </summary>
  internal class SignatureFunctionInformation : TypeFunctionInformation
  {
    // The functions and their signatures
    private Dictionary<FunctionIdentifier, FunctionSignature> _signatures;

    internal SignatureFunctionInformation()
    {
      _signatures = new Dictionary<FunctionIdentifier, FunctionSignature>();
    }

    internal void Add(FunctionIdentifier id, FunctionSignature signature)
    {
      // Dictionary.Add throws on a duplicate identifier, so each function can be registered only
      // once.
      _signatures.Add(id, signature);
    }

    /// <summary>
    /// Tries to figure out the most appropriate function identifier, based upon the argument types.
    /// </summary>
    /// <param name="appliedFunction">The expression</param>
    /// <returns>The appropriate function identifier</returns>
    public override FunctionIdentifier GetIdentifier(IAppliedFunctionExpression appliedFunction)
    {
      // This initial value is returned only when bestMatch is Convertible, and that only happens
      // after it has been overwritten.
      FunctionIdentifier convertableFunctionId = FunctionIdentifier.AbsInt;
      MatchResult bestMatch = MatchResult.None;

      FunctionSignature functionSignature = new FunctionSignature(appliedFunction);

      // Dictionary enumeration order decides which convertible candidate wins, so the insertion
      // order of Add calls matters here.
      foreach (var functionInfo in _signatures)
      {
        MatchResult matchResult = functionSignature.Matches(functionInfo.Value);
        
        switch(matchResult)
        {
          // An exact match returns at once and skips every later candidate.
          case MatchResult.Exact :
            return functionInfo.Key;
            
          case MatchResult.Convertible :
            {
              if (bestMatch != MatchResult.Convertible)
              {
                // Note that this means the first convertible signature wins. 
                // This means that the order of declaration defines the priority.
                convertableFunctionId = functionInfo.Key;
                bestMatch = MatchResult.Convertible;
              }
            }
            break;
        }
      }

      if (bestMatch == MatchResult.Convertible)
      {
        return convertableFunctionId;
      }

      // Reached when no signature matched either exactly or by conversion.
      throw new ArgumentException("No function identifier found for " + appliedFunction.ToString());
    }

    public override bool IsMapped(IAppliedFunctionExpression appliedFunction, bool throwException)
    {
      // Always true; GetIdentifier throws for arguments that do not map.
      return true;
    }
  }
}
