/*
 * Records how deep a classification answer must go: any level, at least a minimum level, or
 * complete. The level number matters only for the Minimum kind. The conversion, XML and checksum
 * code each read or write it only in that case.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class ClassificationDepth : SerializableObject, IClassificationDepth {
    private const string xmlKind = "Kind";
    private const string xmlMinimumLevel = "MinimumLevel";
    private ClassificationDepthKind _kind;
    private int _minimumLevel;

    /// <summary>
    /// The defaults are Any with level 1. A non-Minimum depth read from XML keeps level 1, since
    /// the level attribute is then not read.
    /// </summary>
    internal ClassificationDepth() {
      _kind = ClassificationDepthKind.Any;
      _minimumLevel = 1;
    }

    #region IClassificationDepth

    public ClassificationDepthKind Kind {
      get {
        return _kind;
      }
      internal set {
        _kind = value;
      }
    }

    public int MinimumLevel {
      get {
        return _minimumLevel;
      }
      internal set {
        _minimumLevel = value;
      }
    }

    #endregion

    /// <summary>
    /// Converts between the two enum types by member name, so both must define the same names.
    /// Enum.Parse throws ArgumentException for a name the target type lacks.
    /// </summary>
    internal void Init(PritaNor.Blaise.Meta.ValueTypes.IClassificationDepth oldDepth) {
      Kind = (ClassificationDepthKind)Enum.Parse(typeof(ClassificationDepthKind), Enum.GetName(typeof(PritaNor.Blaise.Meta.ValueTypes.ClassificationDepthKind), oldDepth.Kind));
      if (Kind == ClassificationDepthKind.Minimum) {
        MinimumLevel = oldDepth.Value;
      }
    }

    #region XML serialization

    protected override string XmlStartElementName {
      get {
        return "ClassificationDepth";
      }
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(ClassificationDepthKind), Kind));
      if (Kind == ClassificationDepthKind.Minimum) {
        writer.WriteAttributeString(xmlMinimumLevel, XmlConvert.ToString(MinimumLevel));
      }
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      Kind = (ClassificationDepthKind)Enum.Parse(typeof(ClassificationDepthKind), reader.GetAttribute(xmlKind));
      if (Kind == ClassificationDepthKind.Minimum) {
        MinimumLevel = XmlConvert.ToInt32(reader.GetAttribute(xmlMinimumLevel));
      }
    }

    #endregion

    /// <summary>
    /// The kind goes in as its numeric value, followed by the level only for Minimum, so a changed
    /// level alters the checksum only for that kind.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum) {
      checksum.Next((uint)Kind);
      if (Kind == ClassificationDepthKind.Minimum) {
        checksum.Next((uint)MinimumLevel);
      }
    }
  }
}
