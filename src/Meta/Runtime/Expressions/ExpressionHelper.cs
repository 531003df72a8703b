/*
 * Static helpers that copy expressions and replace named local indexes in them by integer
 * constants. The public overloads first check for an Expression and a non-empty dictionary. They
 * then hand the work to the internal recursive Substitute pair and put the source's MetaEntity and
 * ObjectScope on the new root. The recursive methods rebuild applied functions and composite names
 * part by part and clone every other expression whole.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	public static class ExpressionHelper
	{
		/// <summary>
		/// Creates a copy of the expression
		/// </summary>
		public static IExpression CreateCopy(IExpression expression)
		{
			// Any IExpression that is not an Expression becomes null through the cast, so the
			// result is null rather than a copy.
			return CreateCopy(expression as Expression);
		}

		internal static Expression CreateCopy(Expression ex)
		{
			if (ex != null) 
			{
				// The clone is given the source's MetaEntity and ObjectScope here before it is
				// returned.
				Expression copy = ex.Clone();
				copy.MetaEntity = ex.MetaEntity;
				copy.ObjectScope = ex.ObjectScope;
				return copy;
			}
			return null;
		}

		/// <summary>
		/// Returns the  new IExpression where all named local indexes
		/// are substituted bij their corresponding values.
		/// If no substitution is necessary, the original expression is returned.
		/// </summary>
		public static IExpression Substitute(IExpression expression, IDictionary<string,decimal> localIndexes)
		{
			Expression ex = expression as Expression;

			// With a null or empty dictionary, or an argument that is not an Expression, the same
			// instance comes back, not a copy, so a caller must not assume it may change the
			// result freely.
			if ((ex != null) && (localIndexes != null) && (localIndexes.Count>0))
			{
				Expression copy = Substitute(ex, localIndexes);
				// The recursive Substitute only builds the new tree; the entity and scope of the
				// original root are attached here.
				copy.MetaEntity = ex.MetaEntity;
				copy.ObjectScope = ex.ObjectScope;
				return copy;
			}
			return expression;
		}

		/// <summary>
		/// Returns the copy of the list of names where all named local indexes
		/// are substituted bij their corresponding values.
		/// If no substitution is necessary, the original list of names is returned.
		/// </summary>
		public static INameExpressionCollection Substitute(INameExpressionCollection names, IDictionary<string, decimal> localIndexes)
		{
			NameExpressionCollection nec = names as NameExpressionCollection;
			if ((nec != null) && (localIndexes!=null) && ( localIndexes.Count > 0))
			{
				NameExpressionCollection copyList = new NameExpressionCollection();
				foreach (NameExpression name in names)
				{
					copyList.Add((INameExpression)(Substitute(name, localIndexes) as NameExpression));
				}
				copyList.MetaEntity = nec.MetaEntity;
				copyList.ObjectScope = nec.ObjectScope;
				return copyList;			
			}
			return names;
		}
		#region Internal-Part

		internal static Expression Substitute(Expression expression, IDictionary<string, decimal> localIndexes)
		{
			if (expression != null)
			{
				// Only applied functions and names are looked into; any other structure is cloned
				// whole, so a local index inside it stays as it is.
				switch (expression.ExpressionStructure)
				{
					case ExpressionStructure.AppliedFunction:
						AppliedFunctionExpression exp = expression as AppliedFunctionExpression;
						// A fresh function with the same name receives a substituted copy of each
						// argument, in the original order.
						AppliedFunctionExpression copy = new AppliedFunctionExpression(exp.FunctionName);
						ExpressionCollection copyList = copy.Arguments as ExpressionCollection;
						foreach (Expression arg in exp.Arguments)
						{
							copyList.Add(Substitute(arg, localIndexes));
						}
						return copy;
					case ExpressionStructure.Name:
						//Substitute the expression
						return Substitute(expression as NameExpression, localIndexes);
					default:
						//copy it
						return expression.Clone();
				} 
			}
			return expression;
		}

		internal static Expression Substitute(NameExpression name, IDictionary<string, decimal> localIndexes)
		{
			switch (name.NameStructure)
			{
				case NameStructure.Atomic:
					AtomicNameExpression aname = name as AtomicNameExpression;
					// Only an atomic Parameter name that is a key of the dictionary is replaced:
					// with localIndexes {"i": 3}, the parameter i becomes the constant 3, while a
					// field also called i is merely cloned.
					if (aname.ObjectStructure == ObjectStructure.Parameter && localIndexes.ContainsKey(aname.Name))
					{
						//Replace it by the constant value
						return new IntegerConstantExpression(localIndexes[aname.Name]);
					}
					else
					{
						//Copy it
						return name.Clone();
					}

				case NameStructure.ArrayMember:
					ArrayMemberExpression arrayName = name as ArrayMemberExpression;
					// For a[i] with i mapped to 3, the array name a is copied and the index
					// becomes the constant 3.
					ArrayMemberExpression array = new ArrayMemberExpression
					                              	{
					                              		Array = Substitute(arrayName.Array as LocalNameExpression, localIndexes) as LocalNameExpression,
					                              		Index = Substitute(arrayName.Index as Expression, localIndexes)
					                              	};
					return array;

				case NameStructure.BlockChild:
					BlockChildExpression blockName = name as BlockChildExpression;
					BlockChildExpression copyName  = new BlockChildExpression{Parent = Substitute(blockName.Parent as NameExpression, localIndexes) as NameExpression,
						                                                    Child = Substitute(blockName.Child as LocalNameExpression, localIndexes) as LocalNameExpression
					                                                  };
					return copyName;
				case NameStructure.ExternalField:
					ExternalFieldExpression extfield = name as ExternalFieldExpression;
					return new ExternalFieldExpression
					       	{
					       		External = Substitute(extfield.External, localIndexes) as NameExpression,
					       		Field = Substitute(extfield.Field, localIndexes) as NameExpression
					       	};
				default:
					// Other name structures, such as FieldProperty, are not handled and raise an
					// ArgumentException.
					throw new System.ArgumentException(string.Format("Substitute: Unexpected name structure {0}", name.NameStructure));
			}
		} 
		#endregion 
	}
}
