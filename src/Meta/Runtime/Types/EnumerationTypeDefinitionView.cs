/*
 * A type definition view whose base type is shown as an enumeration type view bound to the same
 * datamodel view.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class EnumerationTypeDefinitionView: TypeDefinitionView
    {
        private EnumerationTypeView _typeView;

        #region Overrides of TypeDefinitionView

        public override IBaseType BaseType
        {
            get
            {
                // The view is built on first access and then cached. If the definition's base type
                // is not an IMultiModeEnumerationType, null is returned, and creation is tried
                // again on each later access.
                if (this._typeView == null)
                {
                    IMultiModeEnumerationType enumerationType = this.Definition.BaseType as IMultiModeEnumerationType;
                    if (enumerationType != null)
                    {
                        this._typeView = new EnumerationTypeView(enumerationType, DatamodelView);
                    }
                }
                return this._typeView;
            }
        }
        #endregion

        #region Constructor

        internal EnumerationTypeDefinitionView(TypeDefinition definition, PreparedDatamodelView datamodelView)
            : base(definition, datamodelView)
        {
        }
        #endregion
    }
}
