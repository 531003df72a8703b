/*
 * Wraps a type definition inside a datamodel view and lazily builds a BlockTypeView over its base
 * type, so the block is read through the view.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using PritaNor.Blaise.Meta.Runtime;

    internal class BlockTypeDefinitionView : TypeDefinitionView
    {
        private BlockTypeView _blockTypeView;

        internal BlockTypeDefinitionView(TypeDefinition definition, PreparedDatamodelView datamodelView)
            : base(definition, datamodelView)
        {
        }

        public override IBaseType BaseType
        {
            get
            {
                // The cast targets the concrete BlockType; any other base type yields null, and
                // that null is not cached.
                if (_blockTypeView == null)
                {
                    BlockType bt = Definition.BaseType as BlockType;
                    if (bt != null)
                    {
                        _blockTypeView = new BlockTypeView(bt, DatamodelView);
                    }
                }
                return _blockTypeView;
            }
        }
    }
}
