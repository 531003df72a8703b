/*
 * Turns rule text fills into fill values keyed by variable name, ignoring case; an enumeration
 * fill's own text fills go into its nested dictionary.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  using PritaNor.Blaise.Runtime.DataContract.Rules;

  internal class FillValueDictionary : Dictionary<string, FillValue>
  {
    public FillValueDictionary() : base(StringComparer.OrdinalIgnoreCase) 
    {
    }

    internal void Add(TextFill textFill)
    {
      // The first fill for a name wins: later ones, in any letter case, are skipped instead of
      // throwing as the base Add would.
      if (ContainsKey(textFill.VariableName))
        return;
      if (textFill is VariableTextFill)
      {
        Add(textFill.VariableName, new VariableFillValue { Value = (textFill as VariableTextFill).Value });
        return;
      }
      if (textFill is EnumerationTextFill)
      {
        EnumerationTextFill enumTextFill = (textFill as EnumerationTextFill);
        var elf = new EnumerationFillValue { Value = enumTextFill.Value, TypeName = enumTextFill.TypeName, FileName = enumTextFill.FileName };
        if (enumTextFill.TextFills != null)
        {
          foreach (var eft in enumTextFill.TextFills)
          {
            // This reuses this Add overload, so nested fills get the same duplicate and type
            // handling.
            elf.TextFills.Add(eft);
          }
        }
        Add(textFill.VariableName, elf);
      }
    }
  }

}
