/*
 * Maps language keys to Style objects and adds a name, a per-instance Guid, a reference count and
 * an image. Clone deep-copies the image and every language's Style. The MoveStyleElement methods
 * apply the same move to every language, so element order stays aligned across languages. The
 * instance Equals compares name, key count, image bytes and each language's style. The static
 * Equals does the same but compares the default-language styles stored under two different keys.
 */
namespace PritaNor.Blaise.Layout.Resource
{
  using System;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using PritaNor.Blaise.Shared.Collections;
  using PritaNor.Blaise.Layout.Types;
  using PritaNor.Blaise.Layout.Shared;

  public class ResourceStyle : Dictionary<string, Style>
  {
    private string _name;
    private Guid _id;
    private int _referenceCount;

    private byte[] _image;

    /// <summary>
    /// Runtime only: To support locking the entry of this object in the UI.
    /// </summary>
    [XmlIgnore]
    public ResourceStatus Status { get; set; }

    /// <summary>
    /// Runtime only: To support associated runtime object in the UI.
    /// </summary>
    [XmlIgnore]
    public object Tag { get; set; }

    /// <summary>
    /// Language keys are compared with OrdinalIgnoreCase, so "EN" and "en" refer to the same entry.
    /// </summary>
    public ResourceStyle()
        : base(StringComparer.OrdinalIgnoreCase)
    {
      _name = "";
      // Each instance gets a new Guid, and Clone does not copy Id or ReferenceCount, so a clone
      // has its own id and a count of 0.
      _id = Guid.NewGuid();
      _referenceCount = 0;

      // Starts with an empty array, not null. Equals treats an empty image and a null image as
      // different.
      _image = new byte[0];

      Status = ResourceStatus.None;
    }

    public ResourceStyle Clone()
    {
      ResourceStyle target = new ResourceStyle();
      target.Name = this.Name;
      if (_image != null)
      {
        // The byte array is cloned, so the copy does not share image bytes with the original.
        target.Image = (byte[])_image.Clone();
      }
      else
      {
        target.Image = null;
      }

      foreach (KeyValuePair<string, Style> pair in this)
      {
        target.Add(pair.Key, pair.Value.Clone());
      }

      target.Status = ResourceStatus.New;
      return target;
    }

    /// <summary>
    /// Moves the named element to the top in every language's Style.
    /// </summary>
    public void MoveStyleElementTop(string styleElementName)
    {
      foreach (Style sd in this.Values)
      {
        sd.MoveStyleElementTop(styleElementName);
      }
    }
    public void MoveStyleElementUp(string styleElementName)
    {
      foreach (Style sd in this.Values)
      {
        sd.MoveStyleElementUp(styleElementName);
      }
    }

    public void MoveStyleElementDown(string styleElementName)
    {
      foreach (Style sd in this.Values)
      {
        sd.MoveStyleElementDown(styleElementName);
      }
    }

    public void MoveStyleElementBottom(string styleElementName)
    {
      foreach (Style sd in this.Values)
      {
        sd.MoveStyleElementBottom(styleElementName);
      }
    }

    public override bool Equals(object obj)
    {
      if (obj is ResourceStyle)
      {
        ResourceStyle resourceStyle = obj as ResourceStyle;
        // The key counts must match first. Together with the ContainsKey check below, this makes
        // equal styles have the same set of language keys.
        bool equal = resourceStyle.Name == _name && resourceStyle.Keys.Count == this.Keys.Count;
        if (equal)
        {
          // Images are compared byte by byte, and the method returns false at the first differing
          // byte.
          if (resourceStyle.Image != null && this.Image != null)
          {
            byte[] image = resourceStyle.Image;
            byte[] image2 = this.Image;

            equal = image.Length == image2.Length;
            if (equal)
            {
              for (int i = 0; i < image.Length; i++)
              {
                if (image[i] != image2[i])
                {
                  return false;
                }
              }
            }
          }
          else
          {
            // When either image is null, the styles are equal only if both images are null.
            equal = resourceStyle.Image == null && this.Image == null;
          }
        }

        if (equal)
        {
          foreach (string language in resourceStyle.Keys)
          {
            if (!this.ContainsKey(language))
            {
              return false;
            }

            if (!resourceStyle[language].Equals(this[language]))
            {
              return false;
            }
          }
        }
        return equal;
      }
      return false;
    }

    /// <summary>
    /// Compares resourceStyle1's style under defaultLanguage1 with resourceStyle2's style under
    /// defaultLanguage2, then every other key of resourceStyle2 by the same key. For example, {nl,
    /// en} with default nl against {de, en} with default de compares nl with de, then en with en. A
    /// missing default key makes the indexer throw KeyNotFoundException.
    /// </summary>
    public static bool Equals(ResourceStyle resourceStyle1, ResourceStyle resourceStyle2, string defaultLanguage1, string defaultLanguage2)
    {
      bool equal = resourceStyle2.Name == resourceStyle1._name && resourceStyle2.Keys.Count == resourceStyle1.Keys.Count;

      if (equal)
      {
        if (resourceStyle2.Image != null && resourceStyle1.Image != null)
        {
          byte[] image = resourceStyle2.Image;
          byte[] image2 = resourceStyle1.Image;

          equal = image.Length == image2.Length;
          if (equal)
          {
            for (int i = 0; i < image.Length; i++)
            {
              if (image[i] != image2[i])
              {
                return false;
              }
            }
          }
        }
        else
        {
          equal = resourceStyle2.Image == null && resourceStyle1.Image == null;
        }
      }

      if (equal)
      {
        equal = resourceStyle1[defaultLanguage1].Equals(resourceStyle2[defaultLanguage2]);

        if (equal)
        {
          foreach (string language in resourceStyle2.Keys)
          {
            // This skip uses an ordinal, case-sensitive string comparison, unlike the dictionary's
            // own key lookups.
            if (language != defaultLanguage2)
            {
              if (!resourceStyle1.ContainsKey(language))
              {
                return false;
              }

              if (!resourceStyle2[language].Equals(resourceStyle1[language]))
              {
                return false;
              }
            }
          }
        }
      }
      return equal;
    }

    public string Name
    {
      get { return _name; }
      set
      {
        if (_name != value)
        {
          _name = value;
        }
      }
    }

    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public int ReferenceCount
    {
      get { return _referenceCount; }
      set { _referenceCount = value; }
    }

    public byte[] Image
    {
      get { return _image; }
      set { _image = value; }
    }
  }
}
