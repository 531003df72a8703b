/*
 * Presents a Condition as seen through a PreparedDatamodelView. The expression is shared
 * unchanged, the involving names are wrapped in a view built on first use, and the role texts are
 * those registered for the view's mode, falling back to the condition's plain role texts. Texts
 * and UpdateChecksum both follow that mode-dependent choice.
 */
using System;
using txts = PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// View version of Condition for a PreparedDatamodelView
    /// </summary>
    /// <seealso cref="ICondition"/>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "PritaNor.Blaise.Meta.Runtime.Expressions.ConditionView", Justification = "exists in old versions")]
    internal class ConditionView : ICondition
    {
        private Condition _definition;
        private PreparedDatamodelView _datamodelView;
        private IObjectScope _scope;
        private NameExpressionCollectionView _involvingView;

        internal ConditionView(Condition definition, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
            _definition = definition;
            _datamodelView = datamodelView;
            _scope = scope;
        }

        /// <summary>
        /// Implementation of Condition.Expression
        /// </summary>
        /// <seealso cref="Condition.Expression"/>
        public IExpression Expression
        {
            get { return _definition.Expression; }
        }

        /// <summary>
        /// Implementation of Condition.Involving
        /// </summary>
        /// <seealso cref="ICondition.Involving"/>
        public INameExpressionCollection Involving
        {
            get
            {
                // Built once with the view's datamodel and scope, then reused.
                if (_involvingView == null)
                    _involvingView = new NameExpressionCollectionView(_definition.Involving as NameExpressionCollection, _datamodelView, _scope);
                return _involvingView;
            }
        }

        /// <summary>
        /// Implementation of ICondition.Texts
        /// </summary>
        /// <seealso cref="ICondition.Texts"/>
        public txts.ITextCollection Texts
        {
            get
            {
                // Relies on RoleTexts returning a RoleTextsCollection.
                return (this.RoleTexts as Texts.RoleTextsCollection).GetTextCollection();
            }
        }

        /// <summary>
        /// Implementation of IHasModeRoleTexts.RoleTexts
        /// </summary>
        /// <seealso cref="IHasModeRoleTexts.RoleTexts"/>
        public txts.IRoleTextsCollection RoleTexts
        {
            get 
            {
                // Looks up the view's mode by name, e.g. a match at index 2 gives that entry's
                // role texts; a negative index falls back to the condition's own role texts.
                int index = _definition.ModeRoleTexts.IndexOf(this._datamodelView.Mode.Name);
                if (index >= 0)
                    return _definition.ModeRoleTexts[index].RoleTexts; 
                return _definition.RoleTexts;
            }
        }

        internal void UpdateChecksum(Checksum checksum)
        {
            // Uses the same mode-dependent role texts as Texts, so the checksum follows the view's
            // mode.
            Texts.RoleTextsCollection aRoleTexts = this.RoleTexts as Texts.RoleTextsCollection;
            if (aRoleTexts.ContainsComposedTexts)
                aRoleTexts.UpdateChecksum(checksum);
        }
    }
}
