/*
 * Holds one RoleTexts per role name, and the owner kind fixes which role is the default. Reading
 * XML either replaces the items with consecutive RoleTexts elements or, when asked to, loads a
 * bare TextCollection element as the texts of the default role, creating that role entry on
 * demand.
 */
using System;

using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
  internal class RoleTextsCollection : IdentifiableMetaObjectCollection<RoleTexts, IRoleTexts>, IRoleTextsCollection
  {

    private RoleTextsOwner _owner;
    #region Constructors

    internal RoleTextsCollection(RoleTextsOwner owner) : base()
    {
      _owner = owner;
    }
    #endregion

    protected internal override String XmlStartElementName
    {
      get { return "RoleTextsCollection"; }
    }

    #region XxxRoleTextsCollection Members

    public IRoleTexts Add(string role)
    {
      VerifyKey(role);
      RoleTexts rt = new RoleTexts();
      rt.Role = role;
      this.Add(rt);
      return rt;
    }

    public IRoleTexts Insert(int index, string role)
    {
      VerifyKey(role);
      RoleTexts rt = new RoleTexts();
      rt.Role = role;
      this.Insert(index, rt);
      return rt;
    }
    #endregion

    #region IMetaObject overrides

    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      this.Clear();
      while (RoleTexts.ReadStartElement(reader))
      {
        RoleTexts newItem = new RoleTexts();
        newItem.ReadXmlContent(reader);
        this.Add(newItem);
      }
      return Count > 0;
    }

    /// <summary>
    /// Read the contents of the specified reader into the current instance.
    /// </summary>
    /// <param name="reader">XmlReader</param>
    internal bool ReadXml(XmlReader reader, bool isOptional, bool readAsTextCollection)
    {
      // A bare text collection replaces all roles. For a Field owner, a TextCollection element
      // leaves exactly one Question entry holding the texts read. Otherwise the ordinary reader is
      // used.
      if (readAsTextCollection && TextCollection.ReadStartElement(reader))
      {
        this.Clear();
        GetDefaultTexts().ReadTextCollection(reader);
        return true;
      }
      else
      {
        return this.ReadXml(reader, isOptional);
      }
    }
    #endregion

    internal String DefaultRole
    {
      get
      {
        switch (_owner)
        {
          case RoleTextsOwner.Category:
            return "Category";
          case RoleTextsOwner.Datamodel:
            return "Title";
          case RoleTextsOwner.Condition:
          case RoleTextsOwner.ElseBranch:
            return "Message";
          case RoleTextsOwner.Field:
          case RoleTextsOwner.Group:
            return "Question";
          case RoleTextsOwner.SpecialAnswer:
            return "SpecialAnswer";
          case RoleTextsOwner.Mode:
            return "Mode";
          default:
            // An owner kind with no case here throws, which makes GetDefaultTexts and the
            // text-collection path of ReadXml throw too.
            throw new ArgumentException(string.Format("RoleTextsCollection: Unexpected Owner {0}", this._owner));
        }
      }
    }
    internal RoleTexts GetDefaultTexts()
    {
      RoleTexts defaultTexts;
      // Looks up the default role by its key. When it is absent, Add creates and appends it, so a
      // missing default role is added rather than reported.
      Int32 defaultRoleIndex = this.IndexOf(DefaultRole);
      if (defaultRoleIndex < 0)
        defaultTexts = this.Add(DefaultRole) as RoleTexts;
      else
        defaultTexts = this.GetItem(defaultRoleIndex);
      return defaultTexts;
    }
  }
}
