/*
 * Runtime form of a procedure definition that owns a private data block tied to the shared main
 * data owner. Evaluate first resets that block with InitExecuteRules and then runs its rules with
 * the given check settings and arguments. Key and Name both give the definition's hierarchical
 * name.
 */
using System;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Procedures;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class UserDefinedProcedure : NamedDataObject, IDataBlockOwner, IProcedure
  {

    IProcedureDefinition _definition;

    private DataBlock _datablock;

    public UserDefinedProcedure(IProcedureDefinition definition, IMainDataOwner mainDataOwner)
    {
      _definition = definition;
      // CreateDataBlock is virtual and called from the constructor, so an override runs before any
      // derived constructor body has set its own fields.
      _datablock = CreateDataBlock(mainDataOwner);
    }

    public virtual DataBlock CreateDataBlock(IMainDataOwner mainDataOwner)
    {
      return new DataBlock(this) { MainDataOwner = mainDataOwner };
    }

    public override NamedDataObjectKind ObjectKind
    {
      get { return NamedDataObjectKind.Procedure; }
    }

    public override string Key
    {
      get { return _definition.HierarchicalName; }
    }

    protected internal virtual void InitCheck()
    {
      _datablock.InitExecuteRules();
    }

    protected internal DataBlock DataBlock
    {
      get { return _datablock; }
    }

    #region IProcedure

    public string Name { get { return this.Key; } }
    public PritaNor.Blaise.Meta.Runtime.IObjectScope Definition { get { return _definition; } }

    internal IProcedureDefinition ProcedureDefinition
    {
      get { return _definition; }
    }

    public virtual void Evaluate(CheckSettings checksettings, IExpressionCollection arguments)
    {
      this.InitCheck();
      _datablock.ExecuteRules(checksettings, arguments);
    }
    #endregion


    #region IIdentifiableObject Members
    
    /// <summary>
    /// Always empty, unlike Key, which gives the hierarchical name.
    /// </summary>
    public string ID
    {
      get { return String.Empty; }
    }

    #endregion
  }
}
