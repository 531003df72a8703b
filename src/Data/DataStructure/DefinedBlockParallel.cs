/*
 * A BlockParallel that also carries a parallel definition and exposes a key equal to the field's
 * full name, in the same way ArrayParallel does for array fields.
 */
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Data.DataStructure
{
    public class DefinedBlockParallel : BlockParallel, IDefinedBlockParallel
    {
        private readonly IParallelDefinition _definition;

        protected internal DefinedBlockParallel(IParallelDefinition definition, BlockField field)
            : base(field)
        {
            _definition = definition;
        }

        #region IDefinedParallel Members

        public IParallelDefinition Definition
        {
            get { return _definition; }
        }

        public string Key
        {
            get { return Field.FullName; }
        }

        public void SetKey(string value)
        {
            // The key is derived from the field, so every attempt to set it throws.
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
