/*
 * Represents one node of a classification tree: a local code, a name, texts, and a child
 * collection whose items point back to this node as Parent. Depth, level and separator are derived
 * by walking Parent links. Code and FullName join the parent's value, the separator of the
 * parent's level and this node's own part. Setting ClassificationType pushes the type down through
 * the child collection to every descendant.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class ClassificationItem : SerializableObject, IClassificationItem, IIdentifiableObject {
    private string _localCode;
    private string _name;
    private string _fullName;
    private ClassificationItemCollection _items;
    private SimpleTextCollection _texts;    
    private string _code;
    private ClassificationType _classificationType;
    private ClassificationItem _parent;

    private const string xmlClassificationItem = "ClassificationItem";
    private const string xmlName = "Name";
    private const string xmlLocalCode = "LocalCode";

    internal ClassificationItem Parent {
      get {
        return _parent;
      }
      set {
        _parent = value;
      }
    }

    internal ClassificationType ClassificationType {
      get {
        return _classificationType;
      }
      set {
        _classificationType = value;
        _items.ClassificationType = value;
      }
    }

    /// <summary>
    /// Zero for an item with no parent, and each step down adds one. A grandchild of a root item is
    /// therefore at 2.
    /// </summary>
    internal int LevelIndex {
      get {
        return (Parent != null) ? (Parent.LevelIndex + 1) : 0;
      }
    }

    internal ClassificationItem() {
      _texts = new SimpleTextCollection();
      _items = new ClassificationItemCollection();
      _items.Parent = this;
      _items.ClassificationType = this.ClassificationType;
    }

    /// <summary>
    /// Returns null for an index outside the levels, which happens for items deeper than the
    /// defined levels.
    /// </summary>
    internal static IClassificationLevel GetLevel(IClassificationLevelCollection levels, int index) {
      if (0 <= index && index < levels.Count) {
        return levels[index];
      } 
      return null;
    }

    internal ClassificationLevel Level {
      get {
        return GetLevel(_classificationType.Levels, LevelIndex) as ClassificationLevel;
      }
    }

    /// <summary>
    /// A missing level falls back to '.'. A defined level with no separator gives null, which means
    /// codes are joined without one.
    /// </summary>
    internal static char? GetSeparator(IClassificationLevel level) {
      return (level != null) ? level.Separator : '.';
    }

    /// <summary>
    /// Uses the parent's level, so it is valid only when Parent is set; Code and FullName read it
    /// only then.
    /// </summary>
    internal char? Separator {
      get {
        return GetSeparator(Parent.Level);
      }
    }

    #region IBaseClassificationItem members

    public string LocalCode {
      get {
        return _localCode;
      }
      internal set {
        _localCode = value;
      }
    }

    public string Name {
      get {
        return _name;
      }
      internal set {
        _name = value;
      }
    }

    #endregion

    #region IClassificationItem members

    /// <summary>
    /// Built on first read and cached while non-empty, so read it only after the tree and levels
    /// are in place. For example, parent code "1" on a level with separator '.' and local code "2"
    /// give "1.2".
    /// </summary>
    public string Code {
      get {
        if (string.IsNullOrEmpty(_code)) {
          _code = string.Empty;
          if (Parent != null) {
            _code = Parent.Code;
            if (Separator != null) {
              _code += Separator.Value.ToString();
            }
          }
          _code += LocalCode;
        }
        return _code;
      }
    }

    public string FullName {
      get {
        if (string.IsNullOrEmpty(_fullName)) {
          _fullName = string.Empty;
          if (Parent != null) {
            _fullName = Parent.FullName;
            if (Separator != null) {
              _fullName += Separator.Value.ToString();
            }
          }
          _fullName += Name;
        }
        return _fullName;
      }
    }

    public IClassificationItemCollection Items {
      get {
        return _items;
      }
    }

    #endregion
    
    #region XML serialization

    protected override string XmlStartElementName {
      get {
        return xmlClassificationItem;
      }
    }

    internal static bool ClassificationItemAhead(XmlReader reader) {
      return reader.IsStartElement(xmlClassificationItem);
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlLocalCode, LocalCode);
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      Name = reader.GetAttribute(xmlName);
      LocalCode = reader.GetAttribute(xmlLocalCode);
    }

    protected override void WriteXmlElements(XmlWriter writer) {
      base.WriteXmlElements(writer);
      _texts.WriteXml(writer);
      _items.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader) {
      base.ReadXmlElements(reader);
      _texts.ReadXml(reader);
      _items.ReadXml(reader);
    }

    #endregion

    #region IIdentifiableObject members

    public string Key {
      get {
        return Name;
      }
    }

    public void SetKey(string value) {
      throw new NotImplementedException();
    }

    #endregion

    /// <summary>
    /// Returns the longest full code length in this subtree. The separator of the parent's level
    /// (level - 1) adds one character. For example, parent length 2, local code "3", level 1 and a
    /// '.' separator give 4, as in "12.3". The child collection then returns the larger of that and
    /// its descendants' lengths.
    /// </summary>
    internal int Init(IBaseClassificationItem oldItem, int parentKeyLength, IClassificationLevelCollection levels, int level) {
      Name = oldItem.Name;
      LocalCode = oldItem.Code.ToString();
      PritaNor.Blaise.Meta.Model.IClassificationItem classificationItem = oldItem as PritaNor.Blaise.Meta.Model.IClassificationItem;
      if (classificationItem != null) {
        _texts.Init(classificationItem.Texts);
      }
      int keyLength = LocalCode.Length + parentKeyLength;
      if (level > 0) {
        if (GetSeparator(GetLevel(levels, level - 1)) != null) {
          keyLength++;
        }
      }

      return _items.Init(oldItem.Items, keyLength, levels, level + 1);
    }

    public ISimpleTextCollection Texts {
      get { 
        return _texts;
      }
    }

    /// <summary>
    /// Leaves always qualify. For an item with children, Minimum compares the required level with
    /// this item's 1-based level, so MinimumLevel 2 accepts a second-level item but not a root.
    /// Complete accepts no item that has children.
    /// </summary>
    public bool HasRequiredDepth {
      get {
        if (_items.Count == 0) {
          return true;
        }
        switch (ClassificationType.RequiredDepth.Kind) {
          case ClassificationDepthKind.Minimum:
            return ClassificationType.RequiredDepth.MinimumLevel <= LevelIndex + 1;
          case ClassificationDepthKind.Complete:
            return false;
          default: // Any
            return true;
        }
      }
    }
    
    internal ClassificationItem GetItem(string value) {
      return _items.GetItem(value);
    }

    /// <summary>
    /// Only the local code contributes; name, texts and children are left out.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum) {
      checksum.Next(LocalCode);
    }

  }
}
