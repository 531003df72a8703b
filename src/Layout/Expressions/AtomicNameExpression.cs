namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml.Serialization;

    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    ///   The atomic name expression.
    /// </summary>
    public class AtomicNameExpression : NameExpression
    {

        #region Fields

        /// <summary>
        ///   The _enum type.
        /// </summary>
        private Type _enumType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="AtomicNameExpression" /> class.
        /// </summary>
        public AtomicNameExpression()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="AtomicNameExpression" /> class.
        /// </summary>
        /// <param name="name"> The name. </param>
        public AtomicNameExpression(string name)
        {
            this.Name = name;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the name.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The try eval.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="parent">
        /// The parent. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, object parent, out object result, out string message)
        {
            // The context is tried first, so a variable of the same name hides a property of the
            // parent object; a null context skips straight to the parent.
            message = null;
            result = null;
            var success = context != null && context.GetObject(this.Name, out result);
            if (!success)
            {
                // With a parent, failure is left to the property evaluator and its own message, so
                // "Variable not found" is only reported for a name with no parent.
                if (parent != null)
                {
                    return propertyEvaluator.TryEvalProperty(parent, this.Name, out message, out result);
                }

                message = string.Format("Variable {0} not found", this.Name);
            }

            // The result is false whenever the context lookup failed and there was no parent.
            return success;
        }

        /// <summary>
        /// The try eval.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property evaluator. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <param name="expectedType">
        /// The expected type. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message, Type expectedType)
        {
            message = null;
            result = null;
            // An enum constant wins over a variable of the same name when the expected type is an
            // enum; if parsing fails, the enum message is discarded and the name is looked up as a
            // variable.
            if (expectedType.IsEnum && this.TryEvalEnum(expectedType, out result, out message))
            {
                return true;
            }

            // Passing a null parent means the name is never resolved as a property here.
            return this.TryEval(context, propertyEvaluator, null, out result, out message);
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="parentType">
        /// The parent type. 
        /// </param>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <param name="methodValidator">
        /// The method Validator. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, Type parentType, out Type type, out string message, MethodValidator methodValidator)
        {
            message = string.Empty;
            // A variable stored as null is still found, but the type it yields is null.
            var success = context.GetType(this.Name, out type);
            if (!success)
            {
                if (parentType != null)
                {
                    // The message from the property evaluator replaces the empty one set above,
                    // and so does its result.
                    success = propertyEvaluator.GetPropertyType(parentType, this.Name, out type, out message);
                }
                else
                {
                    message = string.Format("Variable {0} not found", this.Name);
                }
            }

            return success;
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <param name="context">
        /// The context. 
        /// </param>
        /// <param name="propertyEvaluator">
        /// The property Evaluator. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <param name="expectedType">
        /// The expected type. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out string message, Type expectedType)
        {
            message = string.Empty;
            Type type;
            bool success;
            string helpMessage = null;
            // The enum check runs first so that a constant such as an enum member name validates
            // even when no variable of that name exists.
            if (expectedType.IsEnum)
            {
                success = this.IsValidEnum(expectedType, out message);
                if (success)
                {
                    // remember the enum type
                    this._enumType = expectedType;
                    // Returns before the variable check, so a variable with the same name as an
                    // enum member is never checked for type.
                    return success;
                }

                // message is set by IsValidEnum
                helpMessage = message;
            }

            // A null method validator is passed because an atomic name never calls a method.
            success = this.IsValid(context, propertyEvaluator, null, out type, out message, null);
            if (success)
            {
                // Types must match exactly; a derived type or a boxed numeric of a different width
                // counts as a mismatch.
                if (type != expectedType)
                {
                    success = false;
                    message = string.Format("{0} does not have expected type {1}", this.Name, expectedType);
                }
            }
            else if (!string.IsNullOrEmpty(helpMessage))
            {
                // When both the enum and the variable checks fail, the enum message listing the
                // allowed names is shown instead of "Variable not found".
                message = helpMessage;
            }

            return success;
        }

        /// <summary>
        ///   The is valid enum.
        /// </summary>
        /// <param name="expectedType"> The expected type. </param>
        /// <param name="message"> The message. </param>
        /// <returns> The <see cref="bool"/> . </returns>
        internal bool IsValidEnum(Type expectedType, out string message)
        {
            message = string.Empty;
            // The comparison ignores case, so "yes" and "YES" both match a member named Yes; this
            // matches the case-insensitive Enum.Parse in TryEvalEnum.
            foreach (MemberInfo member in expectedType.GetMembers(BindingFlags.Public | BindingFlags.Static))
            {
                if (string.Compare(member.Name, this.Name, true) == 0)
                {
                    return true;
                }
            }

            // The public static members are read a second time only on failure, to build the list
            // of allowed names for the message.
            List<string> containingNames = new List<string>();
            foreach (MemberInfo member in expectedType.GetMembers(BindingFlags.Public | BindingFlags.Static))
            {
                containingNames.Add(member.Name);
            }

            // Example: Name "Maybe" against an enum with Yes and No gives "Maybe not in (Yes,
            // No)".
            message = string.Format("{0} not in ({1})", this.Name, string.Join(", ", containingNames));

            return false;
        }

        /// <summary>
        /// Tries to evaluate this name expression as an enum value</summary>
        /// <param name="expectedType">
        /// The expected type. 
        /// </param>
        /// <param name="value">
        /// The value. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> . 
        /// </returns>
        internal bool TryEvalEnum(Type expectedType, out object value, out string message)
        {
            var result = false;
            value = null;
            message = string.Empty;
            try
            {
                // Enum.Parse also accepts numeric strings and comma-separated lists, so a Name
                // such as "1" or "Yes, No" can parse without being a member name.
                value = Enum.Parse(expectedType, this.Name, true);
                // Enum.Parse never returns null on success, so a successful parse always sets the
                // result to true.
                result = value != null;
                if(result)
                {
                    // remember the enum type
                    _enumType = expectedType;
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }

            if (!result)
            {
                string[] list = Enum.GetNames(expectedType);
                // The message format is the same as in IsValidEnum, so validation and evaluation
                // report a bad name identically.
                message = string.Format("{0} not in ({1})", this.Name, string.Join(", ", list));
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The add string.
        /// </summary>
        /// <param name="builder">
        /// The builder. 
        /// </param>
        /// <param name="position">
        /// The position. 
        /// </param>
        /// <param name="operatorPrecedence">
        /// The operator Precedence. 
        /// </param>
        internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append(this.Name);
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public override object Clone()
        {
            return new AtomicNameExpression(this.Name);
        }

        /// <summary>
        /// The has variable.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool HasVariable(string name, bool hasParent)
        {
            // An empty or null search name matches any unparented atomic name; names under a
            // parent are properties, not variables.
            if (!hasParent && (string.IsNullOrEmpty(name) || string.Equals(this.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get variable reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public override int GetVariableReferenceCount(string name, bool hasParent)
        {
            // Unlike HasVariable, an empty name counts nothing here, because Equals against null
            // or empty does not match a real name.
            if (!hasParent && string.Equals(this.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// The get variable references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        /// </param>
        /// <param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public override void GetVariableReferences(
            string resourceSetName,
            ResourceElementType resourceElementType,
            string resourceElementSubType,
            string resourceElementName,
            string controlName,
            string propertyName,
            string eventName,
            string name,
            bool hasParent,
            List<ResourceReference> result)
        {
            // The empty-name wildcard applies here too, so an empty name collects every unparented
            // variable reference.
            if (!hasParent && (string.IsNullOrEmpty(name) || string.Equals(this.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                // A blank Name is never reported as a reference, even under the wildcard.
                if (!string.IsNullOrEmpty(this.Name))
                {
                    var resourceReference = new ResourceReference { ItemName = this.Name };
                    resourceReference.ResourceSet = resourceSetName;
                    resourceReference.ResourceElementType = resourceElementType;
                    resourceReference.ResourceElementSubType = resourceElementSubType;
                    resourceReference.ResourceElementName = resourceElementName;
                    resourceReference.ControlName = controlName;
                    resourceReference.PropertyName = propertyName;
                    resourceReference.EventName = eventName;
                    // Index is 1-based and counts every entry already in the shared list,
                    // including those added by other expressions.
                    resourceReference.Index = result.Count + 1;
                    result.Add(resourceReference);
                }
            }
        }

        /// <summary>
        /// The rename variable.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        public override void RenameVariable(string oldName, string newName, bool hasParent)
        {
            // A rename only replaces names that match regardless of case; newName is stored as
            // given.
            if (!hasParent && string.Equals(this.Name, oldName, StringComparison.OrdinalIgnoreCase))
            {
                this.Name = newName;
            }
        }

        /// <summary>
        /// The add variable names.
        /// </summary>
        /// <param name="names">
        /// The names. 
        /// </param>
        protected internal override void AddVariableNames(List<string> names)
        {
            // De-duplication ignores case, so the first spelling seen is kept.
            if (!names.Contains(this.Name, StringComparer.OrdinalIgnoreCase))
            {
                names.Add(this.Name);
            }
        }

        /// <summary>
        /// The has function declaration.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public override bool HasFunctionDeclaration(string name, bool hasParent)
        {
            return false;
        }

        /// <summary>
        /// The get function declaration reference count.
        /// </summary>
        /// <param name="name">
        /// The name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        /// <returns>
        /// The <see cref="int"/>. 
        /// </returns>
        public override int GetFunctionDeclarationReferenceCount(string name, bool hasParent)
        {
            return 0;
        }

        /// <summary>
        /// The get function declaration references.
        /// </summary>
        /// <param name="resourceSetName">
        /// The resource set name. 
        /// </param>
        /// <param name="resourceElementType">
        /// The resource element type. 
        /// </param>
        /// <param name="resourceElementSubType">
        /// The resource element sub type. 
        /// </param>
        /// <param name="resourceElementName">
        /// The resource element name. 
        ///  </param>
        ///<param name="controlName">
        /// The control name. 
        /// </param>
        /// <param name="propertyName">
        /// The property name. 
        /// </param>
        /// <param name="eventName">
        /// The event name. 
        /// </param>
        /// <param name="name">
        /// The expressions. 
        /// </param>
        /// <param name="hasParent">
        /// Parent specified. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        public override void GetFunctionDeclarationReferences(
            string resourceSetName,
            ResourceElementType resourceElementType,
            string resourceElementSubType,
            string resourceElementName,
            string controlName,
            string propertyName,
            string eventName,
            string name,
            bool hasParent,
            List<ResourceReference> result)
        {
        }

        /// <summary>
        /// The rename function declaration.
        /// </summary>
        /// <param name="oldName">
        /// The old name. 
        /// </param>
        /// <param name="newName">
        /// The new name. 
        /// </param>
        /// <param name="hasParent">
        /// The has Parent. 
        /// </param>
        public override void RenameFunctionDeclaration(string oldName, string newName, bool hasParent)
        {
        }
        #endregion

        /// <summary>
        /// Set only after a successful enum validation or evaluation; stays null until then.
        /// </summary>
        public Type EnumType
        {
            get
            {
                return _enumType;
            }
        }
    }
}
