/*
 * ExpressionCollection holds runtime expressions converted from model expressions against the
 * collection's meta entity and object scope, and it reports a conversion failure by returning
 * false. The argument-list overload pairs each model expression with the parameter definition at
 * the same index. That way it can apply each parameter's own usage and fill in a missing type
 * name. The collection also renders its items as comma-separated text, deep-copies them through
 * Expression.Clone, and uses Expression.GetExpressionAhead to create each item when reading XML.
 */
using System;
using System.Linq;
using System.Xml;
using System.Text;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
  using Model = PritaNor.Blaise.Meta.Model;
	public class ExpressionCollection : GenericExpressionCollection<Expression, IExpression>, IExpressionCollection
	{
		public ExpressionCollection()
		{
		}

		internal bool Add(Model.IExpression expression, bool allowGeneratedParameters)
		{
			// Usage is fixed to Import here. A null result means the converter rejected the
			// expression, and nothing is added.
			ConvertedExpression convertedExpression = Expression.Convert(expression, MetaEntity, ObjectScope,
			                                                             ParameterUsage.Import, allowGeneratedParameters);
			if (convertedExpression == null)
				return false;
			base.Add(convertedExpression.GetExpression(ObjectScope));
			return true;
		}

		internal bool Add(Model.IExpressionCollection expressions, bool allowGeneratedParameters)
		{
			bool result = true;

			// Expressions added before a failure stay in the collection; the loop only stops at
			// the first expression that fails.
			foreach (Model.IExpression expression in expressions)
			{
				if (!Add(expression, allowGeneratedParameters))
				{
					result = false;
					break;
				}
			}
			return result;
		}


		internal bool Add(Model.IExpressionCollection expressions, IdentifiableObjectCollection paramDefColl,
		                  bool allowGeneratedParameters = true)
		{

			bool result = true;
			

			// The loop ends at the first failure. paramDefColl is indexed by the same i, so it
			// needs at least as many entries as there are expressions.
			for (int i = 0; result && (i < expressions.Count); i++)
			{
				// Each parameter definition can have a different usage, so we have check at addition-time
				var paramDef = paramDefColl[i] as IParameterDefinition;
				
				Expression expr = null;
				Model.ExpressionStructure eStruct = expressions[i].ExpressionStructure;
				if (eStruct == Model.ExpressionStructure.Constant)
				{
					
					// Constants skip the converter and the parameter's usage; the parameter is
					// consulted only for its type name below.
					expr = ConstantExpression.Convert((expressions[i] as Model.ISetExpression));
				}
				else
				{ 
					ConvertedExpression convertedExpression =
						Expression.Convert(expressions[i], MetaEntity, ObjectScope, paramDef.Usage,
						                   allowGeneratedParameters);
					if (convertedExpression == null)
					{
						result = false;
						// With result now false, continue ends the loop at the next condition
						// check, and nothing is added for this item.
						continue;
					}
					else
						expr = (convertedExpression.GetExpression(ObjectScope));
				}
				if (result)
				{
					// An untyped expression that implements ISetTypeName takes the declared type
					// of its parameter, for example a constant argument passed to a typed
					// parameter.
					if (expr.TypeName == null && paramDef.TypeName != null && expr is ISetTypeName)
					{
						(expr as ISetTypeName).SetTypeName(paramDef.TypeName);
					}
					this.Add(expr);
				}
			}

			return result;
		}


		internal void AddString(StringBuilder builder)
		{
			for (int i = 0; i < Count; i++)
			{
				if (i > 0)
					builder.Append(',');
				// Items rendering as A and B produce "A,B", with no spaces.
				Items[i].AddString(builder);
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			AddString(builder);
			return builder.ToString();
		}

		#region Implementation specific for serializable collection

		protected override Expression GetNextItem(XmlReader reader)
		{
			return Expression.GetExpressionAhead(reader);
		}

		protected override string XmlStartElementName
		{
			get { return "ExpressionCollection"; }
		}

		#endregion

		public void CopyTo(ExpressionCollection result)
		{
			// A null target is ignored. Otherwise each item is cloned and appended, so items
			// already in the target are kept.
			if (result == null) return;
			{
				foreach (Expression expr in this)
				{
					result.Add(expr.Clone());
				}
			}
		}

		int IExpressionCollection.Count
		{
			get { return base.Count; }
		}

		IExpression IExpressionCollection.this[int index]
		{
			get { return base[index]; }
		}
	}
}
