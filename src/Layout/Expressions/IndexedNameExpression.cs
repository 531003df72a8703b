/*
 * Models an indexed name such as list[2]. Collection is evaluated to an object, Index to an int,
 * and the element is read through the object's public "Item" property by reflection. IsValid
 * requires the index to be typed int and then asks the PropertyEvaluator for the type of "Item" on
 * the collection's type. The variable and function-declaration helpers pass hasParent only to
 * Collection. Index is queried through the one-argument forms, because TryEval evaluates it
 * without the parent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class IndexedNameExpression : NameExpression
	{
		/// <summary>
		/// C# exposes a default indexer as a property named "Item", which is why reflection can
		/// find indexers under this name.
		/// </summary>
		private const string itemPropertyName = "Item";
		
		public IndexedNameExpression()
		{
		}
		
		public IndexedNameExpression( NameExpression collection, Expression index )
		{
			this.Collection = collection;
			this.Index = index;
		}
		
		/// <summary>
		/// These attributes list the concrete name expression types that XML serialization accepts
		/// for Collection.
		/// </summary>
		[XmlElement(typeof(MethodCallExpression))]
		[XmlElement(typeof(ComposedNameExpression))]
		[XmlElement(typeof(IndexedNameExpression))]
		[XmlElement(typeof(AtomicNameExpression))]
		public NameExpression Collection { get; set; }
		
		/// <summary>
		/// Index serializes either as a plain "Index" element or as one of the listed concrete
		/// expression types.
		/// </summary>
		[XmlElement("Index", typeof(Expression))]
		[XmlElement(typeof(IntegerConstantExpression))]
		[XmlElement(typeof(AppliedFunctionExpression))]
		public Expression Index { get; set; }
		
		/// <summary>
		/// Collection is evaluated against the given parent, but Index is evaluated on its own.
		/// When either evaluation fails, the message it produced is returned unchanged.
		/// </summary>
		public override bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, object parent, out object result, out string message )
		{
			result = null;
			object collection;
			if ( this.Collection.TryEval(context, propertyEvaluator, parent, out collection, out message)  ) 
			{
				object index;
				if ( this.Index.TryEval(context, propertyEvaluator, out index, out message) ) 
				{
					// The boxed value must be exactly int. An index that evaluates to long or
					// decimal fails here, even when its value is small.
					if ( collection != null && index is int )
					{
						// This only checks that some public instance or static "Item" property
						// exists. The getter call below then passes the index as the indexer
						// argument.
						if ( collection.GetType().GetMember(itemPropertyName, MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Length > 0 ) 
						{
							try 
							{
								result = collection.GetType().InvokeMember(itemPropertyName, 
								                                    BindingFlags.GetProperty,
								                                    null,
								                                    collection,
								                                    new object[]{index});
								return true;
							}
							catch ( Exception ex ) 
							{
								// Exceptions from the getter, such as an index out of range, are
								// turned into a false result carrying the exception's message.
								message = ex.Message;
								return false;
							}
						}
						else
						{
							message = "Invalid Property Item";
							return false;
						}
					}
					else
					{
						message = "null Collection or non integer Index";
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Validates the collection with no parent type, then returns the type of its "Item"
		/// property. The overload below does the same for a collection that is validated relative
		/// to a parent type.
		/// </summary>
		internal static bool GetItemType( ITypeContext context, PropertyEvaluator propertyEvaluator, Expression collection, out Type itemType, out string message, MethodValidator methodValidator )
		{	
			message = string.Empty;
			itemType = null;
			Type parentType;
			bool isValid = collection.IsValid(context, propertyEvaluator, out parentType, out message, methodValidator);
			if ( isValid ) 
			{
				// GetPropertyType falls back to a case-insensitive search, so any property spelled
				// "item" in another case also matches.
				isValid = propertyEvaluator.GetPropertyType(parentType, itemPropertyName, out itemType, out message);
			}
			return isValid;
		}
		
		internal static bool GetItemType( ITypeContext context, PropertyEvaluator propertyEvaluator, Type parentType, NameExpression collection, out Type itemType, out string message, MethodValidator methodValidator )
		{	
			message = string.Empty;
			itemType = null;
			Type collectionItemType;
			// Here collectionItemType holds the collection's own type. The following line replaces
			// it with the element type read from "Item".
			bool isValid = collection.IsValid(context, propertyEvaluator, parentType, out collectionItemType, out message, methodValidator);
			if ( isValid ) 
			{
				isValid = propertyEvaluator.GetPropertyType(collectionItemType, itemPropertyName, out itemType, out message);
			}
			return isValid;
		}
		
		public override bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, Type parentType, out Type type, out string message, MethodValidator methodValidator )
		{

			bool isValid = false;
			type = null;
			message = string.Empty;
			// Both parts are required; a missing part fails with "Incomplete IndexedName".
			if ( this.Collection != null && this.Index != null ) {
				Type indexType;
				isValid = Index.IsValid(context, propertyEvaluator, out indexType, out message, methodValidator);
				// The index type must be exactly int, matching the runtime check in TryEval. When
				// it is not, no message of this method's own is set; message keeps whatever
				// Index.IsValid wrote.
				isValid = isValid && indexType == typeof(int) ;
				if ( isValid ) {
					isValid = GetItemType(context, propertyEvaluator, parentType, this.Collection, out type, out message, methodValidator);
				}
			} else {
				message = "Incomplete IndexedName";
			}
			return isValid;
		}
			
		#region ExpressionSupport
		
		/// <summary>
		/// Renders the expression, for example Collection "a" with Index 3 becomes "a[3]". A
		/// missing part is written as "???", so "???[3]" shows an absent collection.
		/// </summary>
		internal override void AddString( StringBuilder builder, ExpressionPosition position, int operatorPrecedence )
		{
			if ( this.Collection != null ) 
			{
				this.Collection.AddString(builder, ExpressionPosition.Left, 0);
			}
			else
			{
				builder.Append("???");
			}
			builder.Append('[');
			if ( this.Index != null ) 
			{
				this.Index.AddString(builder, ExpressionPosition.Unspecified, 0);
			}
			else
			{
				builder.Append("???");
			}
			builder.Append(']');
		}

		/// <summary>
		/// Copies each child through its own Clone, so the copy does not share the Collection or
		/// Index objects.
		/// </summary>
		public override object Clone()
		{
			return new IndexedNameExpression() {
				Collection = this.Collection != null ? this.Collection.Clone() as NameExpression : null,
				Index = this.Index != null ? this.Index.Clone() as Expression : null
				};
		}

		#endregion

		#region Variable support
		
		/// <summary>
		/// Only Collection receives hasParent, because it is the part resolved from the parent. The
		/// Index is checked as a root expression.
		/// </summary>
		public override bool HasVariable( string name, bool hasParent )
		{
			if ( this.Collection != null && this.Collection.HasVariable(name, hasParent) ) 
				return true;
			if ( this.Index != null && this.Index.HasVariable(name) ) 
				return true;
			return false;

		}
		
		/// <summary>
		/// Adds the reference counts from both parts, so a name used in both collection and index
		/// counts twice.
		/// </summary>
		public override int GetVariableReferenceCount( string name, bool hasParent )
		{
			int count = 0;
			if ( this.Collection != null ) 
				count += this.Collection.GetVariableReferenceCount(name, hasParent);
			if ( this.Index != null ) 
				count += this.Index.GetVariableReferenceCount(name);
			return count;
		}
		
		/// <summary>
		/// Appends the references of Collection before those of Index into the caller's result
		/// list.
		/// </summary>
		public override void GetVariableReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result )
		{
			if ( this.Collection != null ) 
				this.Collection.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
			if ( this.Index != null ) 
				this.Index.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
		}
		
		/// <summary>
		/// Renames in both parts, forwarding hasParent to Collection only, the same way the lookups
		/// do.
		/// </summary>
		public override void RenameVariable( string oldName, string newName, bool hasParent )
		{
			if ( this.Collection != null ) 
				this.Collection.RenameVariable(oldName, newName, hasParent);
			if ( this.Index != null ) 
				this.Index.RenameVariable(oldName, newName);
		}
		
		/// <summary>
		/// Collects the variable names used in both parts into the caller's list.
		/// </summary>
		internal protected override void AddVariableNames( List<string> names )
		{
			if ( this.Collection != null ) 
				this.Collection.AddVariableNames(names);
			if ( this.Index != null ) 
				this.Index.AddVariableNames(names);
		}
		
		#endregion

		#region FunctionDeclaration support
		
		/// <summary>
		/// Follows the same pattern as the variable helpers: hasParent goes to Collection, and
		/// Index is treated as standalone.
		/// </summary>
		public override bool HasFunctionDeclaration( string name, bool hasParent )
		{
			if ( this.Collection != null && this.Collection.HasFunctionDeclaration(name, hasParent) ) 
				return true;
			if ( this.Index != null && this.Index.HasFunctionDeclaration(name) ) 
				return true;
			return false;

		}
		
		public override int GetFunctionDeclarationReferenceCount( string name, bool hasParent )
		{
			int count = 0;
			if ( this.Collection != null ) 
				count += this.Collection.GetFunctionDeclarationReferenceCount(name, hasParent);
			if ( this.Index != null ) 
				count += this.Index.GetFunctionDeclarationReferenceCount(name);
			return count;
		}
		
		public override void GetFunctionDeclarationReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result )
		{
			if ( this.Collection != null ) 
				this.Collection.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
			if ( this.Index != null ) 
				this.Index.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
		}
		
		public override void RenameFunctionDeclaration( string oldName, string newName, bool hasParent )
		{
			if ( this.Collection != null ) 
				this.Collection.RenameFunctionDeclaration(oldName, newName, hasParent);
			if ( this.Index != null ) 
				this.Index.RenameFunctionDeclaration(oldName, newName);
		}
		
		#endregion
	}
}
