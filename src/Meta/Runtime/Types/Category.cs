/*
 * Holds one category of an enumerated type: its numeric code, its name, its plain role texts and
 * its per-mode role texts. Init copies the code and name from a model category and reports which
 * kind of texts it carries. InitTexts runs afterwards with the text type merged across all
 * categories and fills the text collections. The object round-trips through XML as a Category
 * element with Name and Code attributes, followed by the two text collections, and UpdateChecksum
 * folds its identity into a checksum.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using RoleTextsOwner = PritaNor.Blaise.Meta.Runtime.Texts.RoleTextsOwner;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Runtime.Types {
  internal class Category : SerializableObject, IMultiModeCategory, ICategory, IIdentifiableObject {
    private int _code;
    private string _name;
    private SimpleRoleTextsCollection _roleTexts;
    private SimpleModeRoleTextsCollection _modeRoleTexts;
    private const string xmlName = "Name";
    private const string xmlCode = "Code";

    /// <summary>
    /// Code -1 and an empty name mark a category that Init or ReadXml has not filled yet. Both text
    /// collections are created here, so RoleTexts and ModeRoleTexts never return null.
    /// </summary>
    internal Category() {
      _code = -1;
      _name = string.Empty;
      _roleTexts = new SimpleRoleTextsCollection(RoleTextsOwner.Category);
      _modeRoleTexts = new SimpleModeRoleTextsCollection(RoleTextsOwner.Category);
    }

    public int Code {
      get {
        return _code;
      }
      internal set {
        _code = value;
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

    public ISimpleTextCollection Texts {
      get {
        return _roleTexts.GetTextCollection(); 
      }
    }

    public ISimpleRoleTextsCollection RoleTexts { 
      get {
        return _roleTexts;
      }
    }

    public ISimpleModeRoleTextsCollection ModeRoleTexts {
      get {
        return _modeRoleTexts;
      }
    }

    #region IIdentifiableObject Members
     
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
    /// Mode-dependent texts take precedence when a mode table is given and the enum category has at
    /// least one mode entry; otherwise the text type comes from its plain role texts. A category
    /// that is not an IEnumCategory carries no texts and yields None.
    /// </summary>
    internal EnumTextType Init(IBaseCategory category, Dictionary<string, EnumTextType> modeTextTypes) {
      Code = category.Code;
      Name = category.Name;
      IEnumCategory enumCategory = category as IEnumCategory;
      if (enumCategory != null) {
        if (modeTextTypes != null && enumCategory.ModeRoleTextsCollection.Count > 0) {
          return _modeRoleTexts.DetermineEnumTextType(enumCategory.ModeRoleTextsCollection, modeTextTypes, enumCategory.RoleTexts);
        } else {
          return _roleTexts.DetermineEnumTextType(enumCategory.RoleTexts);
        }
      }      
      return EnumTextType.None;
    }

    /// <summary>
    /// The mode collection gets its meta entity before its Init runs. With a null mode table it is
    /// left untouched, so the Count test below sees whatever it already held.
    /// </summary>
    internal void InitTexts(EnumTextType textType, Dictionary<string, EnumTextType> modeTextTypes, BasePreparedMetaEntity metaEntity) {
      if (modeTextTypes != null) {
        _modeRoleTexts.MetaEntity = metaEntity;
        _modeRoleTexts.Init(textType, modeTextTypes);
      }
      // if no mode dependendent texts, fill the 'normal' texts
      if (_modeRoleTexts.Count == 0 && textType == EnumTextType.Simple) {
        _roleTexts.Init();
      }
    }

    #region XML Serialization

    protected override string XmlStartElementName {
      get {
        return "Category";
      }
    }

    protected override void WriteXmlAttributes(XmlWriter writer) {
      writer.WriteAttributeString(xmlName, Name);
      writer.WriteAttributeString(xmlCode, XmlConvert.ToString(Code));
    }

    protected override void ReadXmlAttributes(XmlReader reader) {
      Name = reader.GetAttribute(xmlName);
      Code = XmlConvert.ToInt32(reader.GetAttribute(xmlCode));
    }

    /// <summary>
    /// Elements are read in the same order WriteXmlElements writes them: base content, then plain
    /// role texts, then mode role texts. Changing one order without the other breaks
    /// round-tripping.
    /// </summary>
    protected override void ReadXmlElements(XmlReader reader) {
      base.ReadXmlElements(reader);
      _roleTexts.ReadXml(reader);
      _modeRoleTexts.ReadXml(reader);
    }

    protected override void WriteXmlElements(XmlWriter writer) {
      base.WriteXmlElements(writer);
      _roleTexts.WriteXml(writer);
      _modeRoleTexts.WriteXml(writer);
    }

    #endregion

    /// <summary>
    /// The code always contributes, and the name only for the LibraryType and Rules kinds, so
    /// renaming a category changes only those two checksums.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind) {
      checksum.Next((uint)Code);
      if (kind == ChecksumKind.LibraryType || kind == ChecksumKind.Rules) {
        checksum.Next(Name);
      }
    }

  }
}
