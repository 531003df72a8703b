using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Provider
{
  internal static class DataTableBuilder
  {
    private const int RC = 100000;
    private const int ONPROGRESS = 2000;

    /// <summary>
    /// Strips any qualifier up to the last dot when makeLocal is set, then turns brackets into
    /// underscores. existingNames must hold upper-case names, or the duplicate check never matches.
    /// </summary>
    internal static string GetUniqueName(string newName, List<string> existingNames, bool makeLocal)
    {
      string result = newName;

      if (makeLocal)
      {
        int pos = newName.LastIndexOf(".");
        if (pos >= 0)
        {
          result = newName.Substring(pos + 1);
        }
        else
        {
          result = newName;
        }
      }

      result = result.Replace("[", "_");
      result = result.Replace("]", "_");

      int idx = 1;
      string nextName = result;
      // Each suffix is added to the base name. "Person.Name" with NAME and NAME_1 taken gives
      // "Name_2", not "Name_1_1".
      while (existingNames.Contains(result.ToUpper()))
      {
        // since db field can have same name as table name
        // the new table names are suffixed with ending "_1" or "_2" etc.
        result = nextName + "_" + Convert.ToString(idx);
        idx++;
      }

      return result;
    }

    /// <summary>
    /// Same rules, checked case-invariantly against the column names already in the result set.
    /// </summary>
    internal static string GetUniqueName(string newName, Resultset resultset, bool makeLocal)
    {
      string result = newName;

      if (makeLocal)
      {
        int pos = newName.LastIndexOf(".");
        if (pos >= 0)
        {
          result = newName.Substring(pos + 1);
        }
        else
        {
          result = newName;
        }
      }

      result = result.Replace("[", "_");
      result = result.Replace("]", "_");

      int idx = 1;
      string nextName = result;
      while (resultset.ColumnNames.Contains(result.ToUpperInvariant()))
      {
        // since db field can have same name as table name
        // the new table names are suffixed with ending "_1" or "_2" etc.
        result = nextName + "_" + Convert.ToString(idx);
        idx++;
      }

      return result;
    }
  }
}
