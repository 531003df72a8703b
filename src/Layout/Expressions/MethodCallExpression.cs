/*
 * Models a call such as obj.Method(args). ObjectName yields the target, and MethodName is matched
 * case-insensitively against that target's public methods. GetMethodInfo picks an overload by
 * argument count. IsValid uses GetMethodType to check the count and each argument's type. TryEval
 * evaluates the arguments and invokes the method through reflection, turning failures into a false
 * result with a message. The variable and function-declaration helpers forward hasParent to
 * ObjectName only and treat the arguments as standalone expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Expressions
{
	public class MethodCallExpression : NameExpression
	{
		public MethodCallExpression()
		{
			// Starts with an empty argument collection so that Arguments.Count and the CopyTo in
			// Clone have an object to work on. The three-argument constructor then replaces it
			// with the collection passed in.
			this.Arguments = new ExpressionCollection();
		}
		
		public MethodCallExpression( NameExpression objectName, string methodName, ExpressionCollection arguments) 
			: this()
		{
			this.ObjectName = objectName;
			this.MethodName = methodName;
			this.Arguments = arguments;
		}
		
		[XmlElement]
		public NameExpression ObjectName { get; set; }
		
		[XmlAttribute]
		public string MethodName { get; set; }
		
		/// <summary>
		/// These attributes list the concrete expression types that XML serialization accepts as
		/// argument items.
		/// </summary>
		[XmlArrayItem(typeof(AtomicNameExpression))]
		[XmlArrayItem(typeof(ComposedNameExpression))]
		[XmlArrayItem(typeof(IndexedNameExpression))]
		[XmlArrayItem(typeof(MethodCallExpression))]
		[XmlArrayItem(typeof(SerializedValue))]
		[XmlArrayItem(typeof(IntegerConstantExpression))]
		[XmlArrayItem(typeof(AppliedFunctionExpression))]
		
		public ExpressionCollection Arguments { get; set; }
		
		/// <summary>
		/// Evaluates ObjectName against the parent to obtain the target, then resolves the method
		/// from the target's runtime type and the number of arguments.
		/// </summary>
		public override bool TryEval( IContext context, PropertyEvaluator propertyEvaluator, object parent, out object result, out string message )
		{
			result = null;
			object obj;
			if ( this.ObjectName.TryEval(context, propertyEvaluator, parent, out obj, out message) ) 
			{
				if ( obj != null ) 
				{
					try 
					{
						MethodInfo meth = GetMethodInfo(obj.GetType(), this.MethodName, this.Arguments.Count, out message);
						if ( meth != null ) 
						{
							List<object> args = new List<object>();
							ParameterInfo[] pars = meth.GetParameters();
							for ( int i = 0; i < this.Arguments.Count; i++ ) 
							{
								Expression e = this.Arguments[i];
								object v;
								bool ok = false;
								// When a parameter exists at this position, an
								// AtomicNameExpression argument is evaluated with that parameter
								// type passed to it. Every other argument is evaluated without a
								// type.
								if ( e is AtomicNameExpression ) 
								{	
									if ( pars != null && pars.Length > i && pars[i].ParameterType != null ) 
									{
										ok = (e as AtomicNameExpression).TryEval(context, propertyEvaluator, out v, out message, pars[i].ParameterType);	
									}
									else
									{
										ok = e.TryEval(context, propertyEvaluator, out v, out message);	
									}
								}
								else
								{
									ok = e.TryEval(context, propertyEvaluator, out v, out message);	
								}
								// An argument that evaluates to null fails the whole call, so the
								// method never receives null. An int meant for a decimal parameter
								// is converted first, for example 5 becomes 5m.
								if ( ok ) 
								{
									// argument value has been evaluated
									if ( v == null )
									{
										// error evaluation argument
										message = "Could not evaluate method argument";
										return false;
									}
									else if ( v is int && pars != null && pars.Length > i && pars[i].ParameterType == typeof(decimal) )
									{
										// convert argument to decimal
										args.Add(Convert.ToDecimal(v));
									}
									else
									{
										// add argument				
										args.Add(v);
									}
								}
								else
								{
									// error evaluating argument
									return false;
								}
							}
							// The call is made by name through InvokeMember, so the default binder
							// chooses among same-named overloads using the evaluated argument
							// values.
							result = obj.GetType().InvokeMember(meth.Name, 
							                                    BindingFlags.InvokeMethod,
							                                    null,
							                                    obj,
							                                    args.ToArray());
							return true;
						}
						// Reached when no method matched. GetMethodInfo has already set the
						// message.
						return false;
					}
					catch ( Exception ex )
					{
						message = ex.Message;
						// Reflection wraps exceptions thrown by the invoked method in a
						// TargetInvocationException, so the inner message is the one that
						// describes the real failure.
						if ( ex.InnerException != null )
						{
							message = ex.InnerException.Message;
						}
						return false;
					}
				}
				else
				{
					message = "Parent is null";
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		
		public override bool IsValid( ITypeContext context, PropertyEvaluator propertyEvaluator, Type parentType, out Type type, out string message, MethodValidator methodValidator )
		{
			bool isValid = false;
			type = null;
			message = string.Empty;
			if ( this.ObjectName != null
			    && ! string.IsNullOrEmpty(this.MethodName)
			    ) 
			{
				// At this point type holds the target's type. GetMethodType below overwrites it
				// with the method's return type, which becomes the type of the whole expression.
				isValid = this.ObjectName.IsValid(context, propertyEvaluator, parentType, out type, out message, methodValidator);
				if ( isValid ) 
				{
					IList<Type> argumentTypes;
					isValid = GetMethodType(type, this.MethodName, this.Arguments.Count, out argumentTypes, out type, out message, methodValidator);
					if ( isValid ) 
					{
						// This check is needed because GetMethodInfo returns a lone method
						// whatever its parameter count. For example, if the only Foo takes 2
						// parameters, a call with 1 argument fails with "Foo-method expects 2
						// arguments".
						if ( this.Arguments.Count != argumentTypes.Count )
						{
							message = string.Format("{0}-method expects {1} arguments", this.MethodName, argumentTypes.Count );
							isValid = false;
						}
						else
						{
							for ( int i = 0; i < this.Arguments.Count; i++ ) 
							{
								 Expression e = this.Arguments[i];
								 // Once an argument fails, the rest are skipped, so the message
								 // describes the first bad argument.
								 if ( isValid ) 
								 {
								 	if ( e == null ) 
								 	{
								 		isValid = false;
								 		message = "Null argument not allowed";
								 	}
						 			else
						 			{
						 				// Each argument is checked against the parameter type at
						 				// the same position.
						 				isValid = AppliedFunctionExpression.HasType(context, propertyEvaluator, e, argumentTypes[i], out message, methodValidator);						 				
						 			}
								 }
							}
						}
					}
				}
			}
			else 
			{
				message = "Incomplete MethodCallExpression";
			}
			return isValid;
		}
		
		/// <summary>
		/// Matches method names case-insensitively among the public methods of parentType. With one
		/// match, that method is returned whatever its parameter count. With several matches, the
		/// first whose parameter count equals expectedArgumentCount is returned. Parameters with
		/// defaults are still counted, so they cannot be left out.
		/// </summary>
		internal static MethodInfo GetMethodInfo( Type parentType, string methodName, int expectedArgumentCount, out string message )
		{
			if ( string.IsNullOrEmpty(methodName) )
			{
				message = "Empty method name";
				return null;
			}
			message = null;
			List<MethodInfo> methods = new List<MethodInfo>(parentType.GetMethods().Where(mi => methodName.Equals(mi.Name, StringComparison.OrdinalIgnoreCase)));
			if ( methods.Count == 0 )
			{
				// Type.GetMethods on an interface does not include members of the interfaces it
				// inherits, so those are searched one at a time.
				if ( parentType.IsInterface ) 
				{
					Type[] ifaces = parentType.GetInterfaces();
					foreach ( Type iface in ifaces ) 
					{
						MethodInfo m = GetMethodInfo(iface, methodName, expectedArgumentCount, out message );
						if ( m != null ) 
						{
							return m;
						}
					}
				}
				message = "Unknown method " + methodName;
				return null;
			}
			if ( methods.Count == 1 )
			{
				return methods[0];
			}
			// For example, with overloads Run(a) and Run(a, b), a count of 2 returns Run(a, b). A
			// count of 3 returns null with the mismatch message.
			foreach ( MethodInfo mi in methods ) 
			{
				if ( mi.GetParameters().Length == expectedArgumentCount ) 
				{
					// matches argument count
					message = null;
					return mi;
				}
				message = string.Format("Number of argument for method {0} of does not match", methodName);
			}
			return null;
		}
		
		internal static bool GetMethodType( Type parentType, string methodName, int expectedArgumentCount, out IList<Type> argumentTypes, out Type returnType, out string message, MethodValidator methodValidator )
		{	
			try
			{
				MethodInfo meth = GetMethodInfo(parentType, methodName, expectedArgumentCount, out message);
				if ( meth != null )
				{
					ParameterInfo[] pars = meth.GetParameters();
					argumentTypes = new List<Type>();
					if ( pars != null ) 
					{
						foreach( ParameterInfo par in pars ) 
						{
							argumentTypes.Add(par.ParameterType);
						}
					}
					// A MethodValidator may report a different return type; without one, the
					// declared return type is used.
					returnType = methodValidator != null ? methodValidator.GetReturnType(meth) : meth.ReturnType;
					return true;
				}
				else
				{
					returnType = null;
					argumentTypes = null;
					return false;
				}
			}
			catch ( Exception ex)
			{
				returnType = null;
				argumentTypes = null;
				message = string.Format("Unable to get method {0}: {1}",methodName, ex.Message);
				return false;
			}
		}
		
		#region ExpressionSupport
		
		/// <summary>
		/// Renders ObjectName, a dot, MethodName and then the argument list. A missing part becomes
		/// "???", or "(???)" for a missing argument list.
		/// </summary>
		internal override void AddString( StringBuilder builder, ExpressionPosition position, int operatorPrecedence )
		{
			if ( this.ObjectName != null ) 
			{
				this.ObjectName.AddString(builder, ExpressionPosition.Unspecified, 0);
			}
			else
			{
				builder.Append("???");
			}
			builder.Append('.');
			if ( this.MethodName != null ) 
			{
				builder.Append(this.MethodName);
			}
			else
			{
				builder.Append("???");
			}
			
			if ( this.Arguments != null ) 
			{
				this.Arguments.AddString(builder);
			}
			else
			{
				builder.Append("(???)");
			}
		}

		/// <summary>
		/// The copy gets its own cloned ObjectName. Arguments are copied from this collection into
		/// the new instance's own collection.
		/// </summary>
		public override object Clone()
		{
			MethodCallExpression e = new MethodCallExpression() {
				MethodName = this.MethodName
				};
			e.ObjectName = this.ObjectName != null ? this.ObjectName.Clone() as NameExpression : null;
			this.Arguments.CopyTo(e.Arguments);
			return e;
		}

		#endregion

		
		#region Variable support
		
		/// <summary>
		/// hasParent goes to ObjectName only; the arguments are checked as root expressions because
		/// TryEval evaluates them without the parent.
		/// </summary>
		public override bool HasVariable( string name, bool hasParent )
		{
			if ( this.ObjectName != null && this.ObjectName.HasVariable(name, hasParent) ) 
				return true;
			if ( this.Arguments.HasVariable(name) ) 
				return true;
			return false;

		}
		
		/// <summary>
		/// Adds the counts from ObjectName and all arguments, so each occurrence is counted.
		/// </summary>
		public override int GetVariableReferenceCount( string name, bool hasParent )
		{
			int count = 0;
			if ( this.ObjectName != null ) 
				count += this.ObjectName.GetVariableReferenceCount(name, hasParent);
			count += this.Arguments.GetVariableReferenceCount(name);
			return count;
		}
		
		/// <summary>
		/// Appends the references of ObjectName before those of the arguments.
		/// </summary>
		public override void GetVariableReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result )
		{
			if ( this.ObjectName != null ) 
				this.ObjectName.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
			this.Arguments.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
		}
		
		public override void RenameVariable( string oldName, string newName, bool hasParent )
		{
			if ( this.ObjectName != null ) 
				this.ObjectName.RenameVariable(oldName, newName, hasParent);
			this.Arguments.RenameVariable(oldName, newName);
		}
		
		internal protected override void AddVariableNames( List<string> names )
		{
			if ( this.ObjectName != null ) 
				this.ObjectName.AddVariableNames(names);
			this.Arguments.AddVariableNames(names);
		}
		
		#endregion

		#region FunctionDeclaration support
		
		/// <summary>
		/// Uses the same split as the variable helpers: ObjectName is parent-aware and the
		/// arguments stand alone.
		/// </summary>
		public override bool HasFunctionDeclaration( string name, bool hasParent )
		{
			if ( this.ObjectName != null && this.ObjectName.HasFunctionDeclaration(name, hasParent) ) 
				return true;
			if ( this.Arguments.HasFunctionDeclaration(name) ) 
				return true;
			return false;

		}
		
		public override int GetFunctionDeclarationReferenceCount( string name, bool hasParent )
		{
			int count = 0;
			if ( this.ObjectName != null ) 
				count += this.ObjectName.GetFunctionDeclarationReferenceCount(name, hasParent);
			count += this.Arguments.GetFunctionDeclarationReferenceCount(name);
			return count;
		}
		
		public override void GetFunctionDeclarationReferences( string resourceSetName, Shared.ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, string name, bool hasParent, List<Shared.ResourceReference> result )
		{
			if ( this.ObjectName != null ) 
				this.ObjectName.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
			this.Arguments.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, result);
		}
		
		public override void RenameFunctionDeclaration( string oldName, string newName, bool hasParent )
		{
			if ( this.ObjectName != null ) 
				this.ObjectName.RenameFunctionDeclaration(oldName, newName, hasParent);
			this.Arguments.RenameFunctionDeclaration(oldName, newName);
		}
		
		#endregion
	}
}
