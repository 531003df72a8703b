/*
 * Wraps a ProcedureDefinition so that it reports a given PreparedDatamodelView as its MetaEntity;
 * the other members forward to the wrapped procedure.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  internal class ProcedureDefinitionView : IProcedureDefinition
  {
    private ProcedureDefinition _procedure;
    private PreparedDatamodelView _datamodelView;

    internal ProcedureDefinitionView(ProcedureDefinition procedure, PreparedDatamodelView datamodelView)
    {
      _procedure = procedure;
      _datamodelView = datamodelView;
    }

    #region IProcedureDefinition Members

    public IAlienDefinition Alien
    {
      get { return _procedure.Alien; }
    }

    public string HierarchicalName
    {
      get { return _procedure.HierarchicalName; }
    }

    #endregion

    #region IObjectScope Members
    public ObjectScopeKind Kind 
    {
      get { return _procedure.Kind; }
    }

    public IObjectDefinition GetObject(ObjectStructure kind, string name)
    {
      return Objects.GetObject(kind, name);
    }

    private ObjectCollectionView _objects;
    public IObjectCollection Objects
    {
      get 
      {
        // Created on first use and cached. The view receives this object as its scope together
        // with the datamodel view, so GetObject goes through the view and not through the
        // procedure's own collection.
        if (_objects == null)
          _objects = new ObjectCollectionView(_procedure.Objects as ObjectCollection, _datamodelView, this);
        return _objects;
      }
    }
    #endregion

    public Runtime.Statements.IStatementCollection Statements
    {
      get { return _procedure.Statements; }
    }

    public IBasePreparedMetaEntity MetaEntity
    {
      // Returns the datamodel view, not the wrapped procedure's MetaEntity.
      get { return _datamodelView; }
    }

    public IBaseTypeName TypeName
    {
      get { return _procedure.TypeName; }
    }
  }
}
