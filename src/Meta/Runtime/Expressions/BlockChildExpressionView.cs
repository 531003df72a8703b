/*
 * Wraps a BlockChildExpression for a PreparedDatamodelView. Views of its parent and child are
 * created on first access with the view's datamodel and this node's scope, then cached.
 * GetInformation goes through the child view and ignores the index.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// View version of BlockChild for a PreparedDatamodelView
    /// </summary>
    /// <seealso cref="IBlockChildExpression"/>
    internal class BlockChildExpressionView : NameExpressionView, IBlockChildExpression
    {
        /// <summary>
        /// Cached parent view, built on the first read of Parent.
        /// </summary>
        private NameExpressionView _parentView;
        /// <summary>
        /// Cached child view, built on the first read of Child.
        /// </summary>
        private LocalNameExpressionView _childView;

        internal BlockChildExpressionView(BlockChildExpression blockchild, PreparedDatamodelView datamodelView, IObjectScope scope)
            : base(blockchild, datamodelView, scope)
        { }

        internal BlockChildExpression BlockChild
        {
            get { return _name as BlockChildExpression; }
        }

        

        /// <summary>
        /// Implementation of blaise::Meta::Expressions::IBlockChild.Child
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Child", Justification = "Exists in old versions.")]
        public ILocalNameExpression Child
        {
            get
            {
                // Created once from the wrapped expression's child and reused on later reads.
                if (_childView == null)
                    _childView = LocalNameExpressionView.Create(this.BlockChild.Child as LocalNameExpression, _datamodelView, this.ObjectScope);
                return _childView;
            }
        }

        /// <summary>
        /// Implementation of blaise::Meta::Expressions::IBlockChild.Parent
        /// </summary>
        public INameExpression Parent
        {
            get
            {
                if (_parentView == null)
                    _parentView = NameExpressionView.Create(this.BlockChild.Parent as NameExpression, _datamodelView, this.ObjectScope);
                return _parentView;
            }
        }

        /// <summary>
        /// Implementation of IExpression.GetInformation
        /// </summary>
        /// <seealso cref="IExpression.GetInformation"/>
        public override IObjectInformation GetInformation(int? index)
        {
            // Reading Child first ensures the child view field is built before it is used.
            return (this.Child != null) ? _childView.GetInformation(null) : null;
        }
    }
}
