/*
 * Base for parallels backed by a DataBlock. Rule execution, the test for whether rules must run,
 * and the validation status are all delegated to that block. BlockParallel overrides ExecuteRules
 * to wrap the field's rules with its own init and finalize steps.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Parallel based on a datablock (typically a BlockField)
    /// </summary>
    public abstract class DataBlockParallel : CheckParallel
    {
        private readonly DataBlock _block;

        protected DataBlockParallel(DataBlock block)
        {
            // A null block is rejected at construction, so the members below can use _block
            // without checks.
            if (block == null)
            {
                throw new System.ArgumentNullException("block");
            }
            _block = block;
        }

        protected internal DataBlock Block
        {
            get { return _block; }
        }

        protected internal override void ExecuteRules(ICheckSettings settings)
        {
            // The cast on null selects the ExecuteRules overload that takes an
            // IExpressionCollection, so no expression collection is passed.
            _block.ExecuteRules(settings, (IExpressionCollection)null);
        }

        public override ValidationStatus Status
        {
            get
            {
                return _block.BlockStatus;
            }
        }
        public override bool IsExecuteRulesNeeded(ICheckSettings settings)
        {

            return _block.IsExecuteRulesNeeded(settings, null);
        }
    }
}
