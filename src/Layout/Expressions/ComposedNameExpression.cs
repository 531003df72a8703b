namespace PritaNor.Blaise.Layout.Expressions
{
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.Shared;

    /// <summary>
    ///   The composed name expression.
    /// </summary>
    public class ComposedNameExpression : NameExpression
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ComposedNameExpression" /> class.
        /// </summary>
        public ComposedNameExpression()
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="ComposedNameExpression" /> class.
        /// </summary>
        /// <param name="parent"> The parent. </param>
        /// <param name="child"> The child. </param>
        public ComposedNameExpression(NameExpression parent, string child)
        {
            // Parent may be any name form (atomic, indexed, method call or composed), as listed in
            // the XmlElement attributes on the property.
            this.Parent = parent;
            this.Child = child;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets or sets the parent.
        /// </summary>
        [XmlElement(typeof(IndexedNameExpression)), XmlElement(typeof(MethodCallExpression)), XmlElement(typeof(AtomicNameExpression)), XmlElement(typeof(ComposedNameExpression))]
        public NameExpression Parent { get; set; }

        /// <summary>
        ///   Gets or sets the child.
        /// </summary>
        [XmlAttribute]
        public string Child { get; set; }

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
            result = null;
            object parentObject;
            // The parent is evaluated first, and only on success is Child read from the resulting
            // object; the message comes from whichever step failed last.
            return this.Parent.TryEval(context, propertyEvaluator, parent, out parentObject, out message) && propertyEvaluator.TryEvalProperty(parentObject, this.Child, out message, out result);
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
        public override bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, System.Type parentType, out System.Type type, out string message, MethodValidator methodValidator)
        {
            var result = false;
            type = null;
            message = string.Empty;
            // Both a Parent and a non-empty Child are required; otherwise validation fails with
            // "Incomplete ComposedName".
            if (this.Parent != null && !string.IsNullOrEmpty(this.Child))
            {
                result = this.Parent.IsValid(context, propertyEvaluator, parentType, out type, out message, methodValidator);
                if (result)
                {
                    // The parent's type becomes the input, and the output is the Child's type;
                    // example: for a.b where a has type T, this yields the type of T.b.
                    result = propertyEvaluator.GetPropertyType(type, this.Child, out type, out message);
                }
            }
            else
            {
                message = "Incomplete ComposedName";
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
            if (this.Parent != null)
            {
                // The parent is written with precedence 0 and a left position, so a.b.c prints
                // without brackets.
                this.Parent.AddString(builder, ExpressionPosition.Left, 0);
            }
            else
            {
                // "???" marks a missing part so that an incomplete expression can still be shown.
                builder.Append("???");
            }

            builder.Append('.');

            if (this.Child != null)
            {
                builder.Append(this.Child);
            }
            else
            {
                builder.Append("???");
            }
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/> . 
        /// </returns>
        public override object Clone()
        {
            var result = new ComposedNameExpression { Child = this.Child };
            // A deep copy: the parent chain is cloned, not shared, so renaming in the clone leaves
            // the original unchanged.
            result.Parent = this.Parent != null ? this.Parent.Clone() as NameExpression : null;
            return result;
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
            // Only the parent is searched; Child is a property name and is never treated as a
            // variable.
            return this.Parent != null && this.Parent.HasVariable(name, hasParent);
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
            if (this.Parent != null)
            {
                // Child never counts; only names reached through Parent do.
                return this.Parent.GetVariableReferenceCount(name, hasParent);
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
            if (this.Parent != null)
            {
                // The hasParent flag is passed through unchanged; this class does not set it to
                // true for its own parent.
                this.Parent.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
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
            if (this.Parent != null)
            {
                // Renaming never touches Child, so a property that shares a variable's name is
                // left alone.
                this.Parent.RenameVariable(oldName, newName, hasParent);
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
            if (this.Parent != null)
            {
                this.Parent.AddVariableNames(names);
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
            return this.Parent != null && this.Parent.HasFunctionDeclaration(name, hasParent);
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
            if (this.Parent != null)
            {
                return this.Parent.GetFunctionDeclarationReferenceCount(name, hasParent);
            }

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
            if (this.Parent != null)
            {
                this.Parent.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, name, hasParent, result);
            }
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
            if (this.Parent != null)
            {
                // Function renames are forwarded to the parent, where any method call in the chain
                // can handle them.
                this.Parent.RenameFunctionDeclaration(oldName, newName, hasParent);
            }
        }

        #endregion
    }
}
