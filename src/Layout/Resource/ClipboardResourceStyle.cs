/*
 * Holds a serializable copy of a ResourceStyle. The constructor copies the name and image and
 * turns each language's Style into a string with SerializeToString. GetResourceStyle reverses this
 * into a fresh ResourceStyle by deserializing each string.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using System.Collections.Generic;
  using PritaNor.Blaise.Shared.Collections;
  using PritaNor.Blaise.Layout.Types;
  using PritaNor.Blaise.Layout.Shared;

  [Serializable]
  public class ClipboardResourceStyle
  {
    private string _name;
    private byte[] _image;
    private SerializableDictionary<string, string> _styles = new SerializableDictionary<string, string>();

    public ClipboardResourceStyle(ResourceStyle resourceStyle)
    {
      _name = resourceStyle.Name;
      // The byte array reference is assigned, not copied, so the snapshot and the source share the
      // same image bytes.
      _image = resourceStyle.Image;
      foreach (KeyValuePair<string, Style> pair in resourceStyle)
      {
        _styles.Add(pair.Key, pair.Value.SerializeToString());
      }
    }

    public ResourceStyle GetResourceStyle()
    {
      ResourceStyle resourceStyle = new ResourceStyle();
      resourceStyle.Name = _name;
      resourceStyle.Image = _image;
      foreach (KeyValuePair<string, string> pair in _styles)
      {
        resourceStyle.Add(pair.Key, Style.DeserializeFromString(pair.Value));
      }
      // The rebuilt style is marked New rather than keeping the status of the style it was copied
      // from.
      resourceStyle.Status = ResourceStatus.New;
      return resourceStyle;
    }
  }
}
