/*
 * Holds the statements and role texts of an else branch. Init fills both from the model and
 * forwards the enclosing for loop to the statement collection. The MetaEntity and ObjectScope
 * overrides keep both collections on the branch's entity and scope. In XML the branch is an
 * ElseBranch element without attributes, containing the statements followed by the role texts.
 */
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  public class ElseBranch : MetaEntityScopeItem, IElseBranch
  {
    #region Private Fields

    private StatementCollection _statements = null;
    private RoleTextsCollection _roleTexts = null;

    #endregion Private Fields

    #region Constructors

    public ElseBranch()
    {
      _statements = GetStatementCollection();
      _roleTexts = new RoleTextsCollection(RoleTextsOwner.ElseBranch);
    }

    /// <summary>
    /// Called from the constructor, so an override runs before any derived constructor body and
    /// cannot rely on fields that body sets.
    /// </summary>
    protected virtual StatementCollection GetStatementCollection()
    {
      return new StatementCollection();
    }

    #endregion Public Constructors

    #region Internal Methods

    /// <summary>
    /// indexVariable is the enclosing for loop, if there is one, and is passed through to the
    /// statements being added.
    /// </summary>
    internal void Init(Model.IBaseElseBranch oldElseBranch, ForLoopStatement indexVariable = null)
    {
      _statements.Add(oldElseBranch.Statements, indexVariable);

      Model.IElseBranch thisWithTexts = oldElseBranch as Model.IElseBranch;
      // Only a model branch that carries texts fills the role texts; for any other branch they
      // stay empty.
      if (thisWithTexts != null)
      {
        _roleTexts.Init(thisWithTexts.RoleTexts, false);
      }
    }

    #endregion

    #region Public Properties

    public IStatementCollection Statements
    {
      get { return _statements; }
    }

    #endregion

    #region Overrides

    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        _statements.MetaEntity = MetaEntity;
        _roleTexts.MetaEntity = MetaEntity;
      }
    }

    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        _statements.ObjectScope = ObjectScope;
        _roleTexts.ObjectScope = ObjectScope;
      }
    }

    #endregion

    #region XML
    private const string xmlElseBranch = "ElseBranch";

    /// <summary>
    /// Must equal the name that IfThenElseStatement tests with IsStartElement when it reads an else
    /// branch.
    /// </summary>
    protected override string XmlStartElementName
    {
      get
      {
        return xmlElseBranch;
      }
    }

    /// <summary>
    /// Both attribute overrides are empty and do not call base, so the branch reads and writes no
    /// attributes.
    /// </summary>
    protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
    {
    }

    protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
    {
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      _statements.WriteXml(writer);
      _roleTexts.WriteXml(writer);
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      // Statements are read before role texts, which matches the write order.
      _statements.ReadXml(reader);
      _roleTexts.ReadXml(reader);
    }

    #endregion

    #region Multi language handling members

    public ITextCollection Texts
    {
      get { return _roleTexts.GetTextCollection(); }
    }

    public IRoleTextsCollection RoleTexts
    {
      get { return _roleTexts; }
    }

    #endregion

  }

}
