/*
 * Main parallel over a record's top-level data block; it reports itself able to become active
 * unless the owner's check settings name the primary-key parallel as the active kind.
 */
using PritaNor.Blaise.Data;

using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
  public class MainParallel : DataBlockParallel
  {
    protected internal MainParallel(HierarchicalDataRecord record) : base(record.DataBlock) { }

    public override ParallelKind Kind
    {
      get { return ParallelKind.Main; }
    }

    internal IMainDataOwner MainDataOwner
    { get { return this.Block.MainDataOwner; } }

    public override bool CanBeActive
    {
      get { return (MainDataOwner.CheckSettings.ActiveParallelKind != ParallelKind.PrimaryKey); }
    }
  }
}
