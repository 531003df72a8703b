/*
 * Wraps an ArrayMemberExpression for a datamodel view. The index is passed through unchanged,
 * while the array is wrapped lazily in a view built for this view's datamodel and scope and then
 * kept. GetInformation goes through that wrapped array with the same index shift as the wrapped
 * expression.
 */
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	class ArrayMemberExpressionView : LocalNameExpressionView, IArrayMemberExpression
	{
		LocalNameExpressionView _arrayView;
		internal ArrayMemberExpressionView(ArrayMemberExpression arraymember, PreparedDatamodelView datamodelView, IObjectScope scope) : 
			base(arraymember, datamodelView, scope)
		{
		}

		internal ArrayMemberExpression ArrayMember
		{
			get
			{
				return _name as ArrayMemberExpression;
			}
		}
		public override IObjectInformation GetInformation(int? index)
		{
			if (index != null)
			{
				// Added, because this is also added in LocalNameExpression.GetInformation
				return (Array as LocalNameExpressionView).GetInformation(index.Value + 1);
			}

			return (Array as LocalNameExpressionView).GetInformation(0);
		}

		public IExpression Index
		{
			get
			{
				return ArrayMember.Index;
			}
		}

		public ILocalNameExpression Array
		{
			get
			{
				// The view is built on first access and reused on later reads.
				if (_arrayView == null)
				{
					_arrayView = LocalNameExpressionView.Create(ArrayMember.Array as LocalNameExpression, _datamodelView,
					                                            ObjectScope);
				}
				return _arrayView;
			}
		}
	}
}
