/*
 * Runtime form of one procedure: its local objects, statements, optional alien definition,
 * optional result type name and hierarchical name. It is filled either from XML or from a
 * Model.IProcedureDefinition. From XML, GetProcedureDefinitionAhead yields an empty instance and
 * ReadXmlElements fills it. From the model it takes two steps, InitObjects and then
 * InitStatements, and the model reference is kept only between those two calls. The object and
 * statement collections share this instance's MetaEntity and use it as their object scope.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Statements;
using PritaNor.Blaise.Meta.Runtime.Types;
using IStatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.IStatementCollection;
using StatementCollection = PritaNor.Blaise.Meta.Runtime.Statements.StatementCollection;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  public class ProcedureDefinition : MetaEntityItem, IProcedureDefinition, IObjectScope, IIdentifiableObject
  {
    private ObjectCollection _objects;
    private StatementCollection _statements;
    private string _hierarchicalName;
    private Model.IProcedureDefinition _procedureDef;
    private AlienDefinition _alienDefinition;
    private BaseTypeName _typeName = null;

    private const string xmlHierarchicalName = "HierarchicalName";
    private const string xmlProcedureDefinition = "ProcedureDefinition";

    public ProcedureDefinition()
    {
      // Both collections are built through overridable factories with whatever MetaEntity the base
      // holds at this point; the MetaEntity setter passes any later value on to them.
      _objects    = GetObjectCollection();
      _statements = GetStatementCollection();
    }

    protected virtual ObjectCollection GetObjectCollection()
    {
      return new ObjectCollection(true) {MetaEntity = MetaEntity, ObjectScope = this};
    }

    protected virtual StatementCollection GetStatementCollection()
    {
      return new StatementCollection() {MetaEntity = MetaEntity, ObjectScope = this};
    }

    public override BasePreparedMetaEntity MetaEntity
    {
      get { return base.MetaEntity; }
      set 
      { 
        // Keeps both collections on the same entity as the procedure; setting only the base would
        // leave them on the old one.
        base.MetaEntity = value;
        _objects.MetaEntity = value;
        _statements.MetaEntity = value;
      }
    }

    public string HierarchicalName
    {
      get { return _hierarchicalName; }
      protected internal set { _hierarchicalName = value; }
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      HierarchicalName = reader.GetAttribute(xmlHierarchicalName);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlHierarchicalName, HierarchicalName);
    }

    public IObjectCollection Objects
    {
      get { return _objects; }
    }

    public IStatementCollection Statements
    {
      get { return _statements; }
    }

    public IAlienDefinition Alien
    {
      get { return _alienDefinition; }
    }

    public virtual IBaseTypeName TypeName { 
      get { return _typeName; }
      // Only a BaseTypeName is kept: any other IBaseTypeName implementation leaves the field null,
      // and then no type name is written.
      set { _typeName = value as BaseTypeName;}
    }

    protected override string XmlStartElementName
    {
      get { return xmlProcedureDefinition; }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      // Child elements are read in the order WriteXmlElements writes them: objects, statements,
      // optional alien definition, then type name.
      _objects.ReadXml(reader);
      _statements.ReadXml(reader);
      
      // Peeks at the next element; AlienDefinitionAhead returns null unless it is an
      // AlienDefinition, so a procedure written without one keeps a null Alien.
      _alienDefinition = AlienDefinition.AlienDefinitionAhead(reader);
      
      if (_alienDefinition != null)
        _alienDefinition.ReadXml(reader);

      TypeName = BaseTypeName.ReadTypeName(reader);
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      try
      {
        base.WriteXmlElements(writer);
        
        _objects.WriteXml(writer);
        _statements.WriteXml(writer);

        if (_alienDefinition != null)
          _alienDefinition.WriteXml(writer);

        if (_typeName != null)
          _typeName.WriteXml(writer);
      }
      catch (ArgumentException e)
      {
        // Only ArgumentException is wrapped, adding the hierarchical name so the failing procedure
        // can be identified; other exceptions pass through unchanged.
        throw new ArgumentException("Error in Procedure " + this.HierarchicalName + ": " + e.Message, e);
      }
    }

    /// <summary>
    /// Returns an empty instance, to be filled through ReadXml, when the reader is at a
    /// ProcedureDefinition element, and null otherwise.
    /// </summary>
    internal static ProcedureDefinition GetProcedureDefinitionAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlProcedureDefinition))
        return new ProcedureDefinition();
      
      return null;
    }

    protected internal void InitObjects(Model.IProcedureDefinition procedureDef)
    {
      _procedureDef = procedureDef;
      // A non-null BlaiseType marks a function, whose result gets an object entry before the
      // procedure's own definitions are added.
      if (procedureDef.BlaiseType != null)
        _objects.AddFunctionResultDefinition(procedureDef);

      _objects.Add(procedureDef.Definitions);
    }

    internal void InitStatements()
    {
      // Depends on InitObjects having stored the model procedure; because the reference is cleared
      // at the end, a second call finds it null.
      _statements.Add(_procedureDef as IMetaNameScope);
      if (_procedureDef.Alien != null)
      {
        _alienDefinition = AlienDefinition.Create(GetAlienKind(_procedureDef.Alien.Kind));
        _alienDefinition.Init(_procedureDef.Alien);
      }
      _procedureDef = null;
    }

    private static AlienKind GetAlienKind(Meta.Model.AlienKind kind)
    {
      if (kind == Model.AlienKind.WcfService)
        return AlienKind.WcfService;

      throw new ArgumentException("Unexpected AlienKind");
    }

    public static bool IsProcedure(Model.IProcedureDefinition oldProcedure)
    {
      // With an alien, a procedure counts only if the alien is a WCF service; without one, a
      // procedure that defines a route or checks is a block type and is not kept.
      if (oldProcedure.Alien != null)
        return oldProcedure.Alien.Kind == Meta.Model.AlienKind.WcfService;

      return !IsBlockType(oldProcedure);
    }

    internal static bool IsBlockType(Model.IProcedureDefinition oldProcedure)
    {
      return oldProcedure.DefinesRoute || oldProcedure.DefinesChecks;
    }

    #region IObjectScope Members

    public string Key
    {
      get { return HierarchicalName; }
    }

    public void SetKey(string value)
    {
      throw new System.NotSupportedException();
    }

    public ObjectScopeKind Kind
    {
      get { return ObjectScopeKind.Procedure; }
    }

    public IObjectDefinition GetObject(ObjectStructure kind, string name)
    {
      return Objects.GetObject(kind, name);
    }

    public StandardFunctions.IBaseFunctionInformation FunctionInformation
    {
      get { return null; }
    }

    #endregion
  }
}
