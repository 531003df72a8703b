/*
 * Definition view for set types: BaseType wraps the definition's base type in a SetTypeView tied
 * to the datamodel view on first access and reuses it afterwards. When the base type is not a set,
 * null is returned and the wrap is retried on each call.
 */
using SM = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class SetTypeDefinitionView : TypeDefinitionView
    {
        private SetTypeView _setTypeView = null;

        internal SetTypeDefinitionView(TypeDefinition definition,
            PreparedDatamodelView datamodelView) : base(definition, datamodelView) { }

        #region IHasBaseType Members

        public override IBaseType BaseType
        {
            get
            {
                if (this._setTypeView == null)
                {
                    ISetType setType = this.Definition.BaseType as ISetType;
                    if (setType != null)
                        _setTypeView = new SetTypeView(setType, this.DatamodelView);
                }
                return _setTypeView;
            }
        }

        #endregion

    }
}
