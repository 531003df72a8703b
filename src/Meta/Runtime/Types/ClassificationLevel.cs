/*
 * Describes one level of a classification scheme: its name, data type, optional separator and
 * optional fixed length. Its main job is Split, which cuts this level's part off the front of a
 * full code and hands back the rest for the deeper levels.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class ClassificationLevel : SerializableObject, IClassificationLevel, IIdentifiableObject {
    private string _name;
    private char? _separator;
    private ClassificationItemDataType _dataType;
    private int? _fixedLength;
    public const char defaultSeparator = '.';

    private const string xmlClassificationLevel = "ClassificationLevel";
    private const string xmlName = "Name";
    private const string xmlSeparator = "Separator";
    private const string xmlDataType = "DataType";
    private const string xmlFixedLengh = "FixedLength";

    /// <summary>
    /// Separator and FixedLength start out null; only the data type gets a default.
    /// </summary>
    internal ClassificationLevel() {
      _dataType = ClassificationItemDataType.Digit;
    }

    internal bool Split(string code, out string localCode, out string childCode, bool includeSeparator) {
      return Split(code, out localCode, out childCode, includeSeparator, Separator);
    }

    /// <summary>
    /// Cuts at the first separator. "12.3.4" with '.' gives local "12" (or "12." when
    /// includeSeparator is set) and child "3.4". With no separator in the code, or one only at
    /// position 0, the whole code becomes the local code and the child code is empty. A null or
    /// empty code returns false with localCode null.
    /// </summary>
    internal static bool Split(string code, out string localCode, out string childCode, bool includeSeparator, char? separator) {
      localCode = null;
      childCode = string.Empty;
      if (string.IsNullOrEmpty(code)) { return false; }
      if (separator != null) {
        int i = code.IndexOf(separator.Value);
        if (i > 0) {
          if (includeSeparator) {
            localCode = code.Substring(0, i + 1);
          }  else {
            localCode = code.Substring(0, i);
          }
          childCode = code.Substring(i + 1);
          return true;
        } else {
          localCode = code;
          return true;
        }
      }
      throw new NotImplementedException("Split not implemented for level without separator");
    }

    /// <summary>
    /// Uses this level's own separator and drops it from the local code.
    /// </summary>
    internal bool Split(string code, out string localCode, out string childCode) {
      return Split(code, out localCode, out childCode, false);
    }

    #region IClassificationLevel member

    public string Name {
      get {
        return _name;
      }
      internal set {
        _name = value;
      }
    }

    public char? Separator {
      get {
        return _separator;
      }
      internal set {
        _separator = value;
      }
    }

    public ClassificationItemDataType DataType {
      get {
        return _dataType;
      }
      internal set {
        _dataType = value;
      }
    }

    public int? FixedLength {
      get {
        return _fixedLength;
      }
      internal set {
        _fixedLength = value;
      }
    }

    #endregion

    #region XML serialization

    protected override string XmlStartElementName {
      get {
        return xmlClassificationLevel;
      }
    }

    internal static bool ClassificationLevelAhead(XmlReader reader) {
      return reader.IsStartElement(xmlClassificationLevel);
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlDataType, Enum.GetName(typeof(ClassificationItemDataType), DataType));
      // Separator and FixedLength are nullable, so they go through the XmlUtil helpers and are
      // read back with the matching optional readers.
      XmlUtil.Write(writer, xmlSeparator, Separator);
      XmlUtil.Write(writer, xmlFixedLengh, FixedLength);
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      Name = reader.GetAttribute(xmlName);
      DataType = (ClassificationItemDataType)Enum.Parse(typeof(ClassificationItemDataType), reader.GetAttribute(xmlDataType));
      Separator = XmlUtil.ReadOptionalChar(reader, xmlSeparator);
      FixedLength = XmlUtil.ReadOptionalInt(reader, xmlFixedLengh);
    }

    #endregion

    public string Key {
      get {
        return Name;
      }
    }

    public void SetKey(string value) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Only the name is taken over; the data type and separator are always set to Digit and '.'.
    /// </summary>
    internal void Init(PritaNor.Blaise.Meta.Model.IClassificationLevel oldLevel) {
      Name = oldLevel.Name;
      DataType = ClassificationItemDataType.Digit;
      Separator = '.';
    }

    /// <summary>
    /// Name and FixedLength do not contribute. The separator adds its character value only when it
    /// is set.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum) {
      checksum.Next((uint)DataType);
      if (Separator != null) {
        checksum.Next((uint)Separator.Value);
      }
    }
  }
}
