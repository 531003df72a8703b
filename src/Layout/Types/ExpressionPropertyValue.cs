/*
 * Base for property values defined by an Expression rather than a constant. It keeps the
 * expression, a type context provider, and a cached validity flag and error message, which are
 * cleared whenever Definition changes. The resource methods pass field-reference and
 * function-declaration queries and renames through to the expression and ignore other resource
 * kinds. ToString and ExpressionAsString both render the expression text through AddString.
 */
using System.Collections.Generic;
using System.Text;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Types {
	public abstract class ExpressionPropertyValue: PropertyValue {
		/// <summary>
		/// Reset to null on each new Definition, so a cached result never outlives the expression
		/// it was computed for.
		/// </summary>
		internal string _errormessage;
		internal bool? _isValid;
		internal IProvideTypeContext _typecontextProvider;
		private Expression _definition;

		/// <summary>
		/// The base constructor runs first; then a null provider or a null definition throws.
		/// </summary>
		protected ExpressionPropertyValue(Property parent, IProvideTypeContext typecontext, Expression definition)
			:base(parent) {
			if (typecontext==null) {
				throw new System.ArgumentNullException("typecontext");
			}
			this._typecontextProvider=typecontext;
			if (definition==null) {
				throw new System.ArgumentNullException("definition");
			}
			this.Definition=definition;
		}

		/// <summary>
		/// The other value's expression is copied through Clone; a null other, or a null definition
		/// in it, throws.
		/// </summary>
		protected ExpressionPropertyValue(Property parent, IProvideTypeContext typecontext, ExpressionPropertyValue other)
			: base(parent) {
			if (typecontext==null) {
				throw new System.ArgumentNullException("typecontext");
			}
			this._typecontextProvider=typecontext;
			if (other==null) {
				throw new System.ArgumentNullException("other");
			}
			if (other.Definition==null) {
				throw new System.ArgumentNullException("other.Definition");
			}
			this.Definition=other.Definition.Clone() as Expression;
		}

		public Expression Definition {
			get {
				return _definition;
			}
			// Null is rejected, so Definition is never null once construction succeeds.
			set {
				if (value==null) {
					throw new System.ArgumentNullException("value");
				}
				_definition=value;
				_isValid=null;
				_errormessage=null;
			}
		}

		internal static bool IsValidExpression(IProvideTypeContext contextProvider, Expression expression, System.Type expectedType, out string errormessage) {
			return IsValidExpression(contextProvider, expression, expectedType, out errormessage, false);
		}

		/// <summary>
		/// Checks the context, then the expression, then type-checks with a fresh
		/// PropertiesObjectPropertyEvaluator. A result of another type passes only if
		/// expectedType's converter accepts it, and a string result is refused outright unless
		/// allowString is set. For example, with expected type double and a string result, the
		/// default overload fails with the message Expression does not have expected type Double.
		/// </summary>
		internal static bool IsValidExpression(IProvideTypeContext contextProvider, Expression expression, System.Type expectedType, out string errormessage, bool allowString) {
			var context=contextProvider.GetTypeContext();
			if (context==null) {
				errormessage="No context";
				return false;
			}
			if (expression==null) {
				errormessage="Expression is null";
				return false;
			}
			System.Type resultType;
			bool valid=expression.IsValid(context, new PropertiesObjectPropertyEvaluator(), out resultType, out errormessage);
			if (valid && resultType!=expectedType) {
				bool convertible=allowString || resultType!=typeof(string);
				if (convertible) {
					convertible=System.ComponentModel.TypeDescriptor.GetConverter(expectedType).CanConvertFrom(resultType);
				}
				if (!convertible) {
					errormessage=string.Format("Expression does not have expected type {0}", expectedType.Name);
					return false;
				}
			}
			return valid;
		}

		/// <summary>
		/// True when the expression uses the named variable or function declaration; other resource
		/// kinds give false.
		/// </summary>
		public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo) {
			switch (resourceKind) {
				case ResourceKind.FieldReference:
					if (this.Definition!=null) {
						if (this.Definition.HasVariable(resourceName)) {
							return true;
						}
					}
					break;
				case ResourceKind.FunctionDeclaration:
					if (this.Definition!=null) {
						if (this.Definition.HasFunctionDeclaration(resourceName)) {
							return true;
						}
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Counts occurrences in the expression for the two handled kinds; other resource kinds
		/// give zero.
		/// </summary>
		public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo) {
			int count=0;
			switch (resourceKind) {
				case ResourceKind.FieldReference:
					if (this.Definition!=null) {
						count+=this.Definition.GetVariableReferenceCount(resourceName);
					}
					break;
				case ResourceKind.FunctionDeclaration:
					if (this.Definition!=null) {
						count+=this.Definition.GetFunctionDeclarationReferenceCount(resourceName);
					}
					break;
			}
			return count;
		}

		/// <summary>
		/// Appends matches to result, tagged with the caller's location arguments; other resource
		/// kinds append nothing.
		/// </summary>
		public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, List<ResourceReference> result) {
			switch (resourceKind) {
				case ResourceKind.FieldReference:
					if (this.Definition!=null) {
						this.Definition.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceName, result);
					}
					break;
				case ResourceKind.FunctionDeclaration:
					if (this.Definition!=null) {
						this.Definition.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceName, result);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Renames occurrences inside the expression itself for the two handled kinds.
		/// </summary>
		public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo) {
			switch (resourceKind) {
				case ResourceKind.FieldReference:
					if (this.Definition!=null) {
						this.Definition.RenameVariable(oldResourceName, newResourceName);
					}
					break;
				case ResourceKind.FunctionDeclaration:
					if (this.Definition!=null) {
						this.Definition.RenameFunctionDeclaration(oldResourceName, newResourceName);
					}
					break;
			}
		}

		public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo, bool setCurrent) {
		}

		public override void ApplyStyle(Style style) {
		}

		/// <summary>
		/// Writes the expression's text as it is; the quoting and formatting flags are not used
		/// here.
		/// </summary>
		internal override void AddString(StringBuilder builder, bool addQuotes=false, bool prettyPrint=false, int indentLevel=0) {
			if (this.Definition!=null) {
				builder.Append(this.Definition.ToString());
			}
		}

		/// <summary>
		/// Produces {Expression &lt;expression text&gt;}.
		/// </summary>
		public override string ToString() {
			StringBuilder builder=new StringBuilder();
			builder.Append("{Expression ");
			AddString(builder);
			builder.Append('}');
			return builder.ToString();
		}

		public string ExpressionAsString {
			get {
				StringBuilder builder=new StringBuilder();
				this.AddString(builder, false, true);
				return builder.ToString();
			}
		}

		/// <summary>
		/// Empty when IsValid is true; otherwise returns the cached message, which is null if none
		/// has been stored yet.
		/// </summary>
		public string ErrorMessage {
			get {
				if (this.IsValid) {
					return string.Empty;
				}
				return this._errormessage;
			}
		}
	}
}
