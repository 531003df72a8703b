/*
 * Holds a serializable copy of a ResourceStyleElement's name and type name.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using PritaNor.Blaise.Layout.Shared;

  [Serializable]
  public class ClipboardResourceStyleElement
  {
    private string _name;
    private string _typeName;

    public ClipboardResourceStyleElement(ResourceStyleElement resourceStyleElement)
    {
      _name = resourceStyleElement.Name;
      _typeName = resourceStyleElement.TypeName;
    }

    public ResourceStyleElement GetResourceStyleElement()
    {
      // Only the name and type name are stored, because the two-argument constructor resolves the
      // element's Type from the type name again.
      return (new ResourceStyleElement(_name, _typeName) { Status = ResourceStatus.New });
    }
  }
}
