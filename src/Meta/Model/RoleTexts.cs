/*
 * Holds the texts of one role. RoleTexts is a text collection identified by its role name, with
 * the role written and read as a Role attribute around the base collection's XML.
 * ReadTextCollection fills the same object from a bare TextCollection element, which
 * RoleTextsCollection uses to load texts into its default role. Validation accepts the role when
 * the data model's roles know it or, with no data model, when it is a standard role name.
 */
using System;

using System.Xml;

using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{

  #region Class: RoleTexts

  /// <summary>
  /// Serves as a container for texts of a specific role.
  /// </summary>
  internal class RoleTexts : TextCollection, IRoleTexts, IIdentifiableObject
  {

    #region Xml constants
    private string _role;
    internal const string XmlRoleName = "Role";
    private const string XmlElementName = "RoleTexts";
    #endregion

    #region Constructor

    internal RoleTexts() : base() { }
    #endregion

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override string XmlStartElementName
    {
      get { return RoleTexts.XmlElementName; }
    }
    protected internal static Boolean ReadStartElement(XmlReader reader)
    {
      return reader.IsStartElement(XmlElementName);
    }

    #region IMetaObject overrides

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlAttributes(writer, settings);

      writer.WriteAttributeString(XmlRoleName, this.Role);
    }

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      _role = XmlMetaConvert.GetAttribute(reader, XmlRoleName);
    }

    #endregion

    #region IRoleTexts Members

    /// <summary><see cref="IRoleTexts"/></summary>
    public string Role
    {
      get { return _role; }
      set
      {
        if (!this.Equals(value))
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

    #region XxxTextCollection overrides

    internal void ReadTextCollection(XmlReader reader)
    {
      // IsEmptyElement must be captured before ReadStartElement moves the reader. A self-closing
      // element has no end tag, so ReadEndElement runs only for a non-empty one. The base
      // attribute reader skips the Role attribute, so the role stays as already set.
      Boolean isEmpty = reader.IsEmptyElement;
      base.ReadXmlAttributes(reader);
      reader.ReadStartElement();
      base.ReadXmlElements(reader);
      if (!isEmpty)
      {
        reader.ReadEndElement();
      }
    }
    #endregion

    #region XxxRoleTextsCollection overrides
    private bool IsValidRole(string role)
    {
      if (this.DatamodelContext != null)
        return DatamodelContext.Roles.IsValidRole(role);
      // With no data model, this falls back to the fixed standard role names, compared
      // case-insensitively, so question passes.
      return SystemContext.IsStandardRoleName(role);
    }
    #endregion

    #region IdentifiableObject<> members
    /// <summary><see cref="IRoleTexts"/></summary>
    public String Key
    {
      // Upper-cased with the invariant culture, so role Question has key QUESTION; a null role
      // makes this throw.
      get { return _role.ToUpperInvariant(); }
    }

    #region MetaObject overrides
    /// <summary><see cref="IRoleTexts"/></summary>
    public override void Validate()
    {
      base.Validate();
      if (!IsValidRole(this.Role))
      {
        ValidationError e = new ValidationError("Unknown role name.", "msgUnknownRoleName", new object[] { this.Role });
        ValidationErrors.Add(e);
      }
    }
    #endregion

    public bool Equals(string k)
    {
      return IdentifiableCollection<RoleTexts>.Equals(_role, k);
    }
    #endregion

    public void SetKey(string value)
    {
      _role = value;
    }
  }
  #endregion
}
