/*
 * Keeps role texts per mode. ModeRoleTexts is itself a role-texts collection identified by a mode
 * name. ModeRoleTextsCollection builds these items from consecutive XML elements or from Add and
 * Insert. Every item created here receives the collection's RoleTextsOwner value, so each item's
 * default role follows the same owner kind. The mode is written and read as a Mode attribute after
 * the base attributes.
 */
using System;

using System.Xml;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
  internal class ModeRoleTexts : RoleTextsCollection, IModeRoleTexts, IIdentifiableObject
  {
    /// <summary>
    /// Mode name, which is also the identity key; Key returns it unchanged, with no case folding.
    /// </summary>
    string _mode;

    internal const string XmlModeName = "Mode";
    private const string XmlElementName = "ModeRoleTexts";

    internal ModeRoleTexts(RoleTextsOwner owner) : base(owner)
    {
    }

    #region IModeRoleTexts Members

    public string Mode
    {
      get { return _mode; }
      set
      {
        // Assigning the current value does nothing. An owner that implements IReplaceKey is handed
        // the old key and the new value instead of the field being set here. Otherwise the mode is
        // stored directly.
        if (!Equals(value))
        {
          if (Owner is IReplaceKey replaceOwner)
          {
            replaceOwner.ReplaceKey(Key, value);
          }
          else
          {
            SetKey(value);
          }
        }
      }
    }

    #endregion

    #region IdentifiableObject members

    public string Key
    {
      get { return _mode; }
    }

    #endregion

    public void SetKey(string value)
    {
      _mode = value;
    }

    #region MetaObject overrides

    protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlAttributes(writer, settings);

      writer.WriteAttributeString(XmlModeName, this.Mode);
    }

    protected internal override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // Stores the attribute straight into the field, so reading never goes through the owner's
      // ReplaceKey.
      _mode = XmlMetaConvert.GetAttribute(reader, XmlModeName);
    }

    protected internal override string XmlStartElementName
    {
      get { return ModeRoleTexts.XmlElementName; }
    }

    protected internal static Boolean ReadStartElement(XmlReader reader)
    {
      return reader.IsStartElement(XmlElementName);
    }
    #endregion
  }

  internal class ModeRoleTextsCollection : IdentifiableMetaObjectCollection<ModeRoleTexts, IModeRoleTexts>, IModeRoleTextsCollection
  {
    internal const string XmlModeName = "Mode";
    private const string XmlElementName = "ModeRoleTextsCollection";

    private RoleTextsOwner _owner;

    #region Constructor

    internal ModeRoleTextsCollection(RoleTextsOwner owner)
    {
      _owner = owner;
    }

    #endregion

    #region MetaObject overrides

    protected internal override String XmlStartElementName
    {
      get { return ModeRoleTextsCollection.XmlElementName; }
    }

    protected internal override bool ReadXmlElements(System.Xml.XmlReader reader)
    {
      this.Clear();
      // Clearing first makes reading replace earlier contents. The loop stops at the first element
      // not named ModeRoleTexts, and the result is true only if at least one item was read.
      while (ModeRoleTexts.ReadStartElement(reader))
      {
        ModeRoleTexts newItem = new ModeRoleTexts(_owner);
        newItem.ReadXmlContent(reader);
        this.Add(newItem);
      }
      return Count > 0;
    }
    #endregion

    #region IModeRoleTextsCollection Members

    public IModeRoleTexts Add(String mode)
    {
      // The mode is checked before any item is built, and it is assigned before the item joins the
      // collection.
      VerifyKey(mode);
      ModeRoleTexts result = new ModeRoleTexts(_owner);
      result.Mode = mode;
      base.Add(result);
      return result;
    }

    public IModeRoleTexts Insert(Int32 index, String mode)
    {
      VerifyKey(mode);
      ModeRoleTexts result = new ModeRoleTexts(_owner);
      result.Mode = mode;
      base.Insert(index, result);
      return result;
    }

    #endregion
  }
}
