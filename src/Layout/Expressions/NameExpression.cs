/*
 * Base class for expressions that name something reached from a parent object. Each operation has
 * an abstract form that takes a parent object, parent type or hasParent flag. Each also overrides
 * the parameterless form from Expression, which calls the abstract form with null or false,
 * meaning the name is resolved from the root. Subclasses implement only the parent-aware forms.
 * They can then pass the parent to the part that is resolved relative to it and use the plain
 * forms for standalone parts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Expressions
{
	public abstract class NameExpression : Expression
	{
		/// <summary>
		/// parent is the object that this name is resolved against; null means the name is resolved
		/// at the root.
		/// </summary>
		public abstract bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, object parent, out object result, out string message );
		
		public override bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message )
		{
			// A root-level evaluation is just the parent-aware form with no parent.
			return this.TryEval(context, propertyEvaluator, null, out result, out message);
		}
		
		/// <summary>
		/// parentType plays the role of parent during type checking; null asks for validation at
		/// the root.
		/// </summary>
		public abstract bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, Type parentType, out Type type, out string message, MethodValidator methodValidator );
		
		public override bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator )
		{
			return this.IsValid(context, propertyEvaluator, null, out type, out message, methodValidator);

		}
		
		/// <summary>
		/// hasParent tells the implementation that this name hangs off a parent, which can change
		/// whether a leading name counts as a variable.
		/// </summary>
		public abstract bool HasVariable( string name, bool hasParent );
		
		public override bool HasVariable( string name )
		{
			// Every root-level form below passes false for hasParent in the same way.
			return this.HasVariable(name,false);
		}
		
		public abstract int GetVariableReferenceCount( string name, bool hasParent );
		
		public override int GetVariableReferenceCount( string name )
		{
			return this.GetVariableReferenceCount(name,false);
		}
		
		public abstract void GetVariableReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result );
		
		public override void GetVariableReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<Shared.ResourceReference> result )
		{
			this.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, false, result);
		}
		
		public abstract void RenameVariable( string oldName, string newName, bool hasParent );
		
		public override void RenameVariable( string oldName, string newName )
		{
			this.RenameVariable(oldName,newName,false);
		}
		
		public abstract bool HasFunctionDeclaration( string name, bool hasParent );
		
		public override bool HasFunctionDeclaration( string name )
		{
			return this.HasFunctionDeclaration(name,false);
		}
		
		public abstract int GetFunctionDeclarationReferenceCount( string name, bool hasParent );
		
		public override int GetFunctionDeclarationReferenceCount( string name )
		{
			return this.GetFunctionDeclarationReferenceCount(name,false);
		}
		
		public abstract void GetFunctionDeclarationReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result );
		
		public override void GetFunctionDeclarationReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, List<Shared.ResourceReference> result )
		{
			this.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, false, result);
		}
		
		public abstract void RenameFunctionDeclaration( string oldName, string newName, bool hasParent );
		
		public override void RenameFunctionDeclaration( string oldName, string newName )
		{
			this.RenameFunctionDeclaration(oldName,newName,false);
		}
	}
}
