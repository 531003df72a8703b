/*
 * Serves as a list of style elements and as an IStyleElementContext. GetElementType returns the
 * resolved Type of the first element whose name matches case-insensitively, or null when the name
 * is null, empty or not found.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using System.Collections.Generic;
  using PritaNor.Blaise.Layout.Types;

  public class ResourceStyleElementCollection : List<ResourceStyleElement>, IStyleElementContext
  {
    public Type GetElementType(string styleElementName)
    {
      if (!string.IsNullOrEmpty(styleElementName))
      {
        foreach (ResourceStyleElement rse in this)
        {
          // When names repeat, the first matching element in list order wins.
          if (StringComparer.OrdinalIgnoreCase.Equals(rse.Name, styleElementName))
          {
            return rse.Type;
          }
        }
      }
      return null;
    }
  }
}
