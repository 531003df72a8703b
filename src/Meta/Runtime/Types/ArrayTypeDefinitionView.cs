/*
 * Wraps a type definition inside a datamodel view and lazily builds an ArrayTypeView over its base
 * type, so array members are read through the view.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using PritaNor.Blaise.Meta.Runtime;

    internal class ArrayTypeDefinitionView : TypeDefinitionView
    {
        private ArrayTypeView _arrayTypeView;

        internal ArrayTypeDefinitionView(TypeDefinition definition, PreparedDatamodelView datamodelView)
            : base(definition, datamodelView)
        {
        }

        public override IBaseType BaseType
        {
            get
            {
                // A non-array base type is never cached, so each get checks again and returns
                // null.
                if (_arrayTypeView == null)
                {
                    IArrayType at = Definition.BaseType as IArrayType;
                    if (at != null)
                    {
                        _arrayTypeView = new ArrayTypeView(at, DatamodelView);
                    }
                }
                return _arrayTypeView;
            }
        }
    }
}
