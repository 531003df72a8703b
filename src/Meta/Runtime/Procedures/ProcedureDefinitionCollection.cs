/*
 * Builds the runtime procedure list from a model definition tree and looks procedures up by name.
 * Add walks the tree recursively and keeps only the entries that ProcedureDefinition.IsProcedure
 * accepts. InitStatements must be called afterwards to complete each kept procedure's statements
 * and alien definition.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  public class ProcedureDefinitionCollection : IdentifiableSerializableMetaEntityCollection<ProcedureDefinition, IProcedureDefinition>, IProcedureDefinitionCollection
  {
    public ProcedureDefinitionCollection()
    { }

    protected override ProcedureDefinition GetNextItem(XmlReader reader)
    {
      return ProcedureDefinition.GetProcedureDefinitionAhead(reader);
    }

    protected override string XmlStartElementName
    {
      get { return "ProcedureDefinitionCollection"; }
    }

    public void Add(IMetaDefinitionCollection definitions)
    {
      foreach (IMetaDefinition definition in definitions)
      {
        // Blocks are descended into; definitions with any structure other than Block or Procedure
        // are skipped.
        switch (definition.DefinitionStructure)
        {
        case DefinitionStructure.Block:
          Add(((IBlockDefinition) definition).Definitions);
          break;
        case DefinitionStructure.Procedure:
          Model.IProcedureDefinition procedureDef = definition as Model.IProcedureDefinition;
          Add(procedureDef);
          break;
        }
      }
    }

    protected virtual void Add(Model.IProcedureDefinition definition)
    {
      if (ProcedureDefinition.IsProcedure(definition))
      {
        ProcedureDefinition procedure = new ProcedureDefinition() {
          HierarchicalName = definition.HierarchicalName,
          MetaEntity = this.MetaEntity
        };
        
        // A function's result type is registered in the entity's local types under the procedure's
        // hierarchical name and used as its TypeName.
        if (definition.BlaiseType != null)
          procedure.TypeName = ((LocalTypeCollection)MetaEntity.LocalTypes).AddNonNameType(definition.BlaiseType, procedure.HierarchicalName);

        procedure.InitObjects(definition);

        Add(procedure);
      }

      // Nested definitions are walked even when this procedure is not kept, so procedures inside
      // block-type procedures are still collected.
      Add(definition.Definitions);
    }

    public void InitStatements() 
    {
      foreach (ProcedureDefinition procedure in IdentifiableItems)
        procedure.InitStatements();
    }

    public IProcedureDefinition this[string name]
    {
      get 
      {
        int i = IndexOf(name);
        // IndexOf gives -1 for an unknown name, which yields null here rather than an exception.
        if (i >= 0)
          return this[i];
        return null;
      }
    }

    int IProcedureDefinitionCollection.Count
    {
      get { return base.Count; }
    }
  }
}
