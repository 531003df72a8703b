/*
 * Represents an IF statement with a condition, a then branch and an optional else branch, plus a
 * flag that marks it as an ELSEIF. Init builds the parts from the model and forwards the enclosing
 * for loop to both branches. The setters and overrides keep the condition and the branches on the
 * statement's entity and scope. In XML the condition comes first and the then branch sits in a
 * ThenBranch element. The else branch is written only when it has statements, and IsElseIf is an
 * attribute that is present only when true.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
  public class IfThenElseStatement : Statement, IIfThenElseStatement
  {
    #region Private Fields
    private Condition _condition = null;
    private StatementCollection _thenBranch;
    private ElseBranch _elseBranch;
    private bool       _isElseIf;
    #endregion Private Fields

    #region Constructors
    /// <summary>
    /// The condition and the then branch exist from construction on; the else branch is created
    /// only when it is needed.
    /// </summary>
    public IfThenElseStatement()
    {
      _condition = new Condition();
      _thenBranch = GetThenBranch();
    }

    protected virtual StatementCollection GetThenBranch()
    {
      return new StatementCollection();
    }

    #endregion Public Constructors

    #region Internal Methods

    public void Init(Model.IIfThenElseStatement oldIfThenElse, ForLoopStatement indexVariable = null)
    {
      // AddTextsAndInvolving runs only after Init has filled the condition from the model.
      _condition.Init(oldIfThenElse.Condition);
      _condition.AddTextsAndInvolving();

      _thenBranch.Add(oldIfThenElse.ThenBranch, indexVariable);

      if (oldIfThenElse.ElseBranch != null)
      {
        // Assigned through the property, so the new branch takes this statement's entity and scope
        // before its own Init runs.
        this.ElseBranch = GetElseBranch();
        _elseBranch.Init(oldIfThenElse.ElseBranch, indexVariable);
      }

      _isElseIf = oldIfThenElse.IsElseIf;
    }

    protected virtual ElseBranch GetElseBranch()
    {
      return new ElseBranch();
    }
    #endregion

    #region Implementation of IStatement

    public override StatementStructure StatementStructure
    {
      get { return StatementStructure.IfThenElse; }
    }

    #endregion

    #region Overrides of BasePreparedMetaEntity

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override BasePreparedMetaEntity MetaEntity
    {
      get
      {
        return base.MetaEntity;
      }
      set
      {
        base.MetaEntity = value;
        _condition.MetaEntity = value;
        _thenBranch.MetaEntity = value;
        if (_elseBranch != null)
        {
          _elseBranch.MetaEntity = value;
        }
      }
    }

    [PropertyCategory(PropertyCategory.Naming)]
    [PropertyEditor(PropertyEditor.Hidden)]
    public override IObjectScope ObjectScope
    {
      get
      {
        return base.ObjectScope;
      }
      set
      {
        base.ObjectScope = value;
        _condition.ObjectScope = value;
        _thenBranch.ObjectScope = value;
        if (_elseBranch != null)
        {
          _elseBranch.ObjectScope = value;
        }
      }
    }

    #endregion

    #region Public Properties
    [PropertyCategory(PropertyCategory.Dependency)]
    [Expanded(expandable: true, isExpanded: true)]
    [Display(expanded: true)]
    [Edit(group: "code")]
    public ICondition Condition
    {
      get { return _condition; }
      internal set
      {
        // A value that is not a Condition is stored as null.
        _condition = value as Condition;

        if (_condition != null)
        {
          _condition.MetaEntity = MetaEntity;
          _condition.ObjectScope = ObjectScope;
        }
      }
    }

    [PropertyCategory(PropertyCategory.Dependency)]
    [Expanded(expandable: true, isExpanded: true)]
    [Display(expanded: true)]
    [Edit(group: "code", createSingleItem: true)]
    public IStatementCollection ThenBranch
    {
      get { return _thenBranch; }
      internal set
      {
        _thenBranch = value as StatementCollection;

        if (_thenBranch != null)
        {
          _thenBranch.MetaEntity = MetaEntity;
          _thenBranch.ObjectScope = ObjectScope;
        }
      }
    }
    
    [PropertyCategory(PropertyCategory.Dependency)]
    [Display(expanded: true)]
    [Edit(group: "code", createSingleItem: true)]
    public IElseBranch ElseBranch
    {
      get { return _elseBranch; }
      // Public, unlike the other setters; assigning null removes the else branch.
      set
      {
        _elseBranch = value as ElseBranch;
        if (_elseBranch != null)
        {
          _elseBranch.MetaEntity = MetaEntity;
          _elseBranch.ObjectScope = ObjectScope;
        }
      }
    }

    [PropertyCategory(PropertyCategory.Naming)]
    [Display(expanded: true)]
    [Edit(group: "code", isBaseValue: true)]
    public bool IsElseIf
    {
      get { return _isElseIf; }
      internal set { _isElseIf = value; }
    }

    #endregion

    #region XML

    private const string xmlThenBranch = "ThenBranch";

    private const string xmlIsElseIf = "IsElseIf";

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      _condition.WriteXml(writer);
      writer.WriteStartElement(xmlThenBranch);
      _thenBranch.WriteXml(writer);
      writer.WriteEndElement();
      // An else branch without statements is dropped on write, so after a round trip ElseBranch is
      // null.
      if (_elseBranch != null && _elseBranch.Statements.Count > 0)
      {
        _elseBranch.WriteXml(writer);
      }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      _condition.ReadXml(reader);

      // For an empty <ThenBranch/>, ReadStartElement consumes the whole element and no end tag
      // follows, so ReadEndElement is called only when the element is not empty. Example:
      // <ThenBranch/> is passed over in one step, while <ThenBranch>...</ThenBranch> has its end
      // tag read after the statements.
      bool isEmpty = reader.IsEmptyElement;
      reader.ReadStartElement(xmlThenBranch);
      _thenBranch.ReadXml(reader);
      if (!isEmpty)
      {
        reader.ReadEndElement();
      }

      // This literal must match ElseBranch's start element name; when no such element comes next,
      // _elseBranch keeps its current value.
      if (reader.IsStartElement("ElseBranch"))
      {
        _elseBranch = GetElseBranch();
        _elseBranch.ReadXml(reader);
      }
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      string value = reader.GetAttribute(xmlIsElseIf);
      // A missing or empty attribute means false, which matches WriteXmlAttributes omitting the
      // attribute when the flag is false.
      if (String.IsNullOrEmpty(value))
      {
        _isElseIf = false;
      }
      else
      {
        // XmlConvert accepts true, false, 1 and 0, and throws on any other text.
        _isElseIf = XmlConvert.ToBoolean(value);
      }
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      if (this.IsElseIf)
      {
        writer.WriteAttributeString(xmlIsElseIf, XmlConvert.ToString(_isElseIf));
      }
    }
    #endregion
  }
}
