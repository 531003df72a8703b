/*
 * Wraps a defined expression with a chain of name parts: block child names, converted indexes and
 * extracted indexes. A parallel list tracks the type after each part. When an ancestor root scope
 * is set, users see a generated parameter of the scope in place of the expression. GetExpression
 * places the converted indexes onto that parameter as array members. GetActualParameter places the
 * extracted parts onto it as extract functions. An optional set index wraps either result in a
 * set-element function, and Key identifies the wrapper by the defined expression's text plus the
 * extracted part names.
 */
using System;
using System.Collections.Generic;
using System.Text;

using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	public class ConvertedExpression
	{
		Expression _definedExpression;

		/// <summary>
		/// Parallel to _nameParts: entry i is the type after part i is applied. AddPart and the
		/// NamePartCount setter keep both lists the same length.
		/// </summary>
		List<IBaseTypeName> _typeNames;
		List<ParameterNamePart> _nameParts;
		/// <summary>
		/// Counts only the converted index parts. HasExtractedPartNames and HasIndexes are derived
		/// from it.
		/// </summary>
		int _convertedIndexCount;
		Expression _setIndex;

		internal ConvertedExpression(Expression expression)
		{
			_definedExpression = expression;
			// Every new instance starts as an import parameter.
			Usage = ParameterUsage.Import;
			_nameParts = new List<ParameterNamePart>();
			_convertedIndexCount = 0;
			_typeNames = new List<IBaseTypeName>();
		}

		#region internal properties
		/// <summary>
		/// Null means the defined expression is used directly; when it is set, a generated
		/// parameter found in the scope's objects stands for it.
		/// </summary>
		internal IObjectScope AncestorRootScope { get; set; }

		internal IEnumerable<string> ExtractedPartNames
		{
			get
			{
				return new ExplicitEnumerableConvertor<ParameterExtractNamePart, string>
					(part => part.PartName, ExtractedParts);
			}
		}
		internal IEnumerable<ParameterExtractNamePart> ExtractedParts
		{
			get
			{
				return new ExplicitEnumerableConvertor<ParameterNamePart, ParameterExtractNamePart>
					(part => part as ParameterExtractNamePart,
					new PredicateEnumerable<ParameterNamePart>(part => part is ParameterExtractNamePart, _nameParts));
			}
		}
		/// <summary>
		/// Yields the expressions of the converted index parts only, in the order they were added.
		/// </summary>
		internal IEnumerable<Expression> ConvertedIndexes
		{
			get
			{
				return new ExplicitEnumerableConvertor<ParameterNamePart, Expression>
					(part => (part as ParameterConvertedIndex).ConvertedExpression,
					new PredicateEnumerable<ParameterNamePart>(part => part.Kind == ParameterNamePartKind.ConvertedIndex,
                    																_nameParts));
			}
		}
		/// <summary>
		/// True when at least one part is not a converted index; for example two converted indexes
		/// plus one block child give 3 &gt; 2.
		/// </summary>
		internal bool HasExtractedPartNames { get { return _nameParts.Count > _convertedIndexCount; } }
		#endregion

		#region internal methods
		internal void AddBlockChildName(string childName)
		{
			// The child's field type is looked up from the current TypeName, which is the type
			// after the last part, so child names chain through nested blocks.
			AddPart((_definedExpression.MetaEntity.LocalTypes as Types.LocalTypeCollection).GetFieldTypeName(TypeName, childName),
					new ParameterBlockChildName(childName));
		}
		private void AddPart(IBaseTypeName typeName, ParameterNamePart part)
		{
			_typeNames.Add(typeName);
			_nameParts.Add(part);
		}
		internal bool HasIndexes { get { return _convertedIndexCount > 0; } }
		/// <summary>
		/// Only converted indexes increase the counter; extracted indexes and block child names do
		/// not.
		/// </summary>
		internal void AddConvertedIndex(Expression index)
		{
			AddIndex(new ParameterConvertedIndex(index));
			_convertedIndexCount++;
		}
		internal void AddExtractedIndex(ConvertedExpression index)
		{
			// The extracted index stores the number of converted indexes added so far as its
			// depth; after two converted indexes it gets 2.
			AddIndex(new ParameterExtractedIndex(index, _convertedIndexCount));
		}
		internal Expression SetIndex { get { return _setIndex; } set { _setIndex = value; } }
		internal int NamePartCount
		{
			get { return _nameParts.Count; }
			set
			{
				// Only shrinks the chain. A value below zero, or not below the current count, is
				// ignored. With 4 parts, setting 2 removes the last two parts and their type
				// names.
				if ((value >= 0) && (value < _nameParts.Count))
				{
					while (_nameParts.Count > value)
					{
						_nameParts.RemoveAt(_nameParts.Count - 1);
						_typeNames.RemoveAt(_typeNames.Count - 1);
					}
				}
			}
		}
		public string OriginalExpression
		{
			get
			{
				// Rebuilds the source text: the defined expression's text, then each part appends
				// its own text in order.
				StringBuilder result = new StringBuilder();
				result.Append(_definedExpression.ToString());
				foreach (ParameterNamePart part in _nameParts)
				{
					part.AddOriginalExpression(result);
				}
				return result.ToString();
			}
		}
		#endregion

		private void AddIndex(ParameterNamePart namePart)
		{
			// The current type must be an array type; the member type is recorded so that the next
			// part sees the element type.
			IArrayType arrayType = _definedExpression.MetaEntity.GetType(TypeName) as IArrayType;
			AddPart(arrayType.MemberType, namePart);
		}
		internal IBaseTypeName TypeName
		{
			get
			{
				// The type after the last part, or the defined expression's own type when there
				// are no parts.
				if (_typeNames.Count > 0)
				{
					return _typeNames[_typeNames.Count - 1];
				}
				else
				{
					return _definedExpression.TypeName;
				}
			}
		}
		public Expression DefinedExpression { get { return _definedExpression; } }

		/// <summary>
		/// A group is replaced by its parameter scope, and a check is unwrapped recursively through
		/// its object scope; any other scope is returned unchanged.
		/// </summary>
		internal static IObjectScope GetNonGroupScope(IObjectScope scope)
		{
			GroupDefinition group = scope as GroupDefinition;
			if (group != null)
			{
				return group.ParameterScope;
			}
			CheckDefinition check = scope as CheckDefinition;
			if (check != null)
			{
				return GetNonGroupScope(check.ObjectScope);
			}
			return scope;
		}
		public Expression GetExpression(IObjectScope scope)
		{
			// Names the generated parameter of the non-group scope, then nests one
			// ArrayMemberExpression per converted index, each wrapping the previous result;
			// indexes i then j give the parameter indexed by i, then by j.
			if (AncestorRootScope != null)
			{
				IObjectScope actualScope = GetNonGroupScope(scope);
				String name = (actualScope.Objects as ObjectCollection).GetGeneratedParameter(this).Name;
				AtomicNameExpression parameter = new AtomicNameExpression()
				{
					Name = name,
					ObjectScope = actualScope,
					MetaEntity = _definedExpression.MetaEntity
				};
				parameter.SetObjectStructure(ObjectStructure.Parameter);
				LocalNameExpression result = parameter;
				if (HasIndexes)
				{
					foreach (Expression index in ConvertedIndexes)
					{
						result = new ArrayMemberExpression()
						{
							ObjectScope = scope,
							MetaEntity = _definedExpression.MetaEntity,
							Array = result,
							Index = index
						};
					}
				}
				return AddSetElementIfNeeded(result);
			}
			return AddSetElementIfNeeded(_definedExpression);
		}
		internal Expression AddSetElementIfNeeded(Expression argument)
		{
			// Without a set index the argument is returned unchanged. With one, the argument must
			// be a name expression for the set-element function.
			if (_setIndex != null)
			{
				AppliedFunctionExpression result = new AppliedFunctionExpression()
				{
					MetaEntity = argument.MetaEntity,
					ObjectScope = argument.ObjectScope
				};
				result.InitSetElementFunction(argument as INameExpression, _setIndex);
				return result;
			}
			else
			{
				return argument;
			}
		}
		internal bool GeneratedParameterExists(IObjectScope scope)
		{
			// Returns false without a lookup when there is no ancestor root scope.
			return (AncestorRootScope != null) && ((scope.Objects as ObjectCollection).GeneratedParameterExists(this));
		}
		internal ParameterUsage Usage { get; set; }
		private Expression GetActualExpression(ConvertedExpression value, IObjectScope targetScope, BasePreparedMetaEntity metaEntity)
		{
			IObjectScope valueScope = null;
			if (value.AncestorRootScope != null)
			{
				valueScope = GetNonGroupScope(targetScope);
			}
			// The defined expression is used as it is when it has no ancestor root, or when the
			// target's non-group scope is the ancestor root's; otherwise it refers to the
			// generated parameter in the target's scope.
			if ((value.AncestorRootScope == null)
					|| (valueScope == GetNonGroupScope(value.AncestorRootScope)))
			{
				return value.DefinedExpression;
			}
			else
			{
				string name = (valueScope.Objects as ObjectCollection).GetGeneratedParameter(value).Name;
				AtomicNameExpression result = new AtomicNameExpression()
				{
					MetaEntity = metaEntity,
					Name = name,
					ObjectScope = valueScope
				};
				result.SetObjectStructure(ObjectStructure.Parameter);
				return result;
			}
		}
		internal Expression GetActualParameter(IObjectScope targetScope, BasePreparedMetaEntity metaEntity)
		{
			Expression result = GetActualExpression(this, targetScope, metaEntity);
			// Extracted parts are applied only when the target's non-group scope equals the
			// ancestor root's. Each part wraps the previous result, so the extractions run in the
			// order the parts were added.
			if ((result != null) && HasExtractedPartNames && (GetNonGroupScope(targetScope) == GetNonGroupScope(AncestorRootScope)))
			{
				foreach (ParameterExtractNamePart part in ExtractedParts)
				{
					AppliedFunctionExpression expression = new AppliedFunctionExpression();
					switch (part.Kind)
					{
						case ParameterNamePartKind.BlockChildName:
							expression.InitExtractBlockChildFunction(result, (part as ParameterBlockChildName).Name);
							break;
						case ParameterNamePartKind.ExtractedIndex:
							ParameterExtractedIndex index = part as ParameterExtractedIndex;
							expression.InitExtractArrayMemberFunction(result, index.Depth,
									GetActualExpression(index.Expression, targetScope, metaEntity));
							break;
					}
					result = expression;
				}
			}
			return result;
		}
		private string BlockChildKey
		{
			get
			{
				if (HasExtractedPartNames)
				{
					// For extracted parts named "a" and "b" this gives "_a_b"; converted indexes
					// add nothing.
					return "_" + String.Join("_", ExtractedPartNames);
				}
				else
				{
					return String.Empty;
				}
			}
		}

		public string Key
		{
			// Two wrappers over the same defined expression share a key when they have the same
			// extracted part names, whatever their converted indexes are.
			get { return DefinedExpression.ToString() + BlockChildKey; }
		}
	}
}
