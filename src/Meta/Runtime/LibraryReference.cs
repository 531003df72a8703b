/*
 * A file reference to a library that also carries the library's type checksum and data checksum.
 * Both are written and read as XML attributes after the base Name and FileName. In a checksum, the
 * name always goes first, followed by the data checksum for the Data kind or the type checksum for
 * the Rules kind.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime
{
  public class LibraryReference : FileReference, ILibraryReference
  {
    private const string xmlElementName = "LibraryReference";
    private readonly string xmlTypeChecksum = "TypeChecksum";
    private readonly string xmlDataChecksum = "DataChecksum";

    private string _typeChecksum;
    private string _dataChecksum;

    internal LibraryReference()
    {
    }

    #region SerializableObject Members

    protected override string XmlStartElementName
    {
      get { return xmlElementName; }
    }
    #endregion

    /// <summary>
    /// Yields a new, empty reference when the reader is at a LibraryReference start element, and
    /// null otherwise.
    /// </summary>
    internal static LibraryReference LibraryReferenceAhead(XmlReader reader)
    {
      return reader.IsStartElement(xmlElementName)
        ? new LibraryReference()
        : null;
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // The base attributes are read first, so Name and FileName are set before the two checksums.
      base.ReadXmlAttributes(reader);
      TypeChecksum = reader.GetAttribute(xmlTypeChecksum);
      DataChecksum = reader.GetAttribute(xmlDataChecksum);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(xmlTypeChecksum, TypeChecksum);
      writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
    }

    #region ILibraryReference

    public string TypeChecksum
    {
      get
      {
        return _typeChecksum;
      }
      internal set
      {
        _typeChecksum = value;
      }
    }

    public string DataChecksum
    {
      get
      {
        return _dataChecksum;
      }
      internal set
      {
        _dataChecksum = value;
      }
    }
    #endregion

    #region checksums
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
    {
      checksum.Next(Name);
      switch (kind)
      {
        case ChecksumKind.Data:
          checksum.Next(DataChecksum);
          break;
        case ChecksumKind.Rules:
          checksum.Next(TypeChecksum);
          break;
        // Any other checksum kind takes in only the name.
        default: break;
      }
    }
    #endregion
  }
}
