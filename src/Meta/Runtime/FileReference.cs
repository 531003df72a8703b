/*
 * Abstract base for a named reference to a file, where Name also serves as the identifying key.
 * Name and FileName are written and read as XML attributes. Init copies both from a model
 * reference, taking its LocalFileName as the file name.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  public abstract class FileReference : SerializableObject, IIdentifiableObject, IFileReference
  {
    private const string xmlName = "Name";
    private const string xmlFileName = "FileName";

    private string _name;
    private string _fileName;

    protected FileReference()
    {
    }

    #region IFileReference members

    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }

    public string FileName
    {
      get { return _fileName; }
      protected internal set { _fileName = value; }
    }

    #endregion

    #region IIdentifiable members

    public string Key
    {
      get { return Name; }
    }

    /// <summary>
    /// Always throws NotSupportedException. The key only follows Name, which has an internal
    /// setter.
    /// </summary>
    public void SetKey(string value)
    {
      throw new NotSupportedException();
    }

    #endregion

    #region XML processing

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlFileName,FileName);
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // GetAttribute returns null for a missing attribute, so an absent attribute leaves Name or
      // FileName null.
      Name = reader.GetAttribute(xmlName);
      FileName = reader.GetAttribute(xmlFileName);
    }

    #endregion

    #region Helper code

    protected internal void Init(IMetaFileReference oldReference)
    {
      Name = oldReference.Name;
      FileName = oldReference.LocalFileName;
    }
    #endregion
  }
}
