/*
 * Turns design-time parallel definitions into runtime ParallelDefinition items and reads and
 * writes them as XML. ParallelDefinitionCollectionView wraps each definition in a
 * ParallelDefinitionView that is bound to one PreparedDatamodelView. That wrapper resolves the
 * field name lazily against the view and picks role texts for the view's mode.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using INameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression;
using IRoleTextsCollection = PritaNor.Blaise.Meta.Runtime.Texts.IRoleTextsCollection;
using NameExpression = PritaNor.Blaise.Meta.Runtime.Expressions.NameExpression;

namespace PritaNor.Blaise.Meta.Runtime
{
  internal class ParallelDefinitionCollection :
    SerializableMetaEntityScopeCollection<ParallelDefinition, IParallelDefinition>, IParallelDefinitionCollection
  {
    internal ParallelDefinitionCollection() { }

    #region Helper code

    internal void Init(PritaNor.Blaise.Meta.Model.IParallelDefinitionCollection oldParallels)
    {
      // A null source leaves the collection unchanged; converted items are appended to any that
      // already exist.
      if (oldParallels != null)
      {
        foreach (PritaNor.Blaise.Meta.Model.IParallelDefinition oldParallel in oldParallels)
        {
          // The entity and scope are assigned before Init because ParallelDefinition.Init converts
          // the field expression in that context.
          ParallelDefinition parallel = new ParallelDefinition { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
          parallel.Init(oldParallel);
          this.Add(parallel);
        }
      }
    }
    #endregion

    #region SerializableObject Members

    protected override ParallelDefinition GetNextItem(System.Xml.XmlReader reader)
    {
      // Returns null when the reader is not on a ParallelDefinition element, and otherwise a blank
      // item to be read.
      return ParallelDefinition.ParalellDefinitionAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "ParallelDefinitionCollection"; }
    }
    #endregion

    #region IParallelDefinitionCollection Members
    int IParallelDefinitionCollection.Count
    {
      get { return base.Count; }
    }

    IParallelDefinition IParallelDefinitionCollection.this[int index]
    {
      get { return base[index]; }
    }
    #endregion
  }

  /// <summary>
  /// Read-only view wrapping each parallel definition for one datamodel view.
  /// </summary>
  internal class ParallelDefinitionCollectionView : InterfaceCollection<ParallelDefinitionView, IParallelDefinition>, IParallelDefinitionCollection
  {
    internal ParallelDefinitionCollectionView(ParallelDefinitionCollection definition, PreparedDatamodelView datamodelView)
      : base(new List<ParallelDefinitionView>())
    {
      // The wrappers are built once, here, so definitions added to the collection later do not
      // appear in this view.
      foreach (ParallelDefinition parallelDefinition in definition)
      {
        Add(new ParallelDefinitionView(parallelDefinition, datamodelView));
      }
    }
  }

  internal class ParallelDefinitionView : IParallelDefinition
  {
    private ParallelDefinition _definition;
    private PreparedDatamodelView _datamodelView;
    /// <summary>
    /// Stays null until FieldName is first read, then caches the view-bound expression.
    /// </summary>
    private NameExpressionView _fieldView;

    internal ParallelDefinitionView(ParallelDefinition definition, PreparedDatamodelView datamodelView)
    {
      _definition = definition;
      _datamodelView = datamodelView;
    }

    public string Name
    {
      get { return _definition.Name; }
    }

    public INameExpression FieldName
    {
      get
      {
        if (_fieldView == null)
        {
          // Built on first access and reused afterwards, so a later change to the definition's
          // field name is not seen through this view.
          _fieldView = NameExpressionView.Create(_definition.FieldName as NameExpression, _datamodelView, _datamodelView);
        }
        return _fieldView;
      }
    }

    /// <summary>
    /// Prefers role texts for the view's mode and falls back to the mode-independent ones; if the
    /// field is not a complex type, ModeRoleTexts is null and this throws.
    /// </summary>
    public IRoleTextsCollection RoleTexts
    {
      get
      {
        // For example, if the view's mode name is found at index 1, entry 1's role texts are
        // returned; IndexOf gives -1 when no entry matches, and the mode-independent texts are
        // used instead.
        int index = _definition.ModeRoleTexts.IndexOf(_datamodelView.Mode.Name);

        return
          index >= 0 ? _definition.ModeRoleTexts[index].RoleTexts : _definition.RoleTexts;
      }
    }
  }
}
