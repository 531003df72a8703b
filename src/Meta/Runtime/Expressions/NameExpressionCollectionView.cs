/*
 * Wraps each name of a NameExpressionCollection in a view bound to one datamodel view and scope,
 * keeping the source order. The list is filled once in the constructor, so names added to the
 * source later do not appear here.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    class NameExpressionCollectionView : PritaNor.Blaise.Shared.Collections.InterfaceCollection<NameExpressionView, PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression>, PritaNor.Blaise.Meta.Runtime.Expressions.INameExpressionCollection
    {
        internal NameExpressionCollectionView(NameExpressionCollection names, PreparedDatamodelView datamodelView, IObjectScope scope) :
            base(new List<NameExpressionView>())
        {
            foreach (NameExpression name in names)
            {
                this.Add(NameExpressionView.Create(name, datamodelView, scope));
            }
        }
    }
}
