namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using System;
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Statements;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using System.Xml;
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// Base class for a constant expression with a 'user-defined type'
    /// A user-defined type is any type that is non-system of nature, whether it is defined 
    /// within a a datamodel or is a library type.
    /// </summary>
    /// <typeparam name="T">Corresponding system type</typeparam>
    public abstract class UserTypeConstantExpression<T> : TypedConstantExpression<T>, ISetTypeName
    {
        #region Fields

        /// <summary>
        /// Stays null until it is set through ISetTypeName or read from XML. Writing XML while it
        /// is null throws.
        /// </summary>
        private BaseTypeName _typeName;

        internal UserTypeConstantExpression()
        {
        }

        internal UserTypeConstantExpression(T value)
            : base(value)
        {
        }
        #endregion Constructors


        #region IExpression Members


        /// <summary>
        /// Gets the fully qualified type name of this instance.
        /// </summary>
        public override IBaseTypeName TypeName
        {
            get
            {
                return this._typeName;
            }
        }

        #endregion

        #region Methods

        #region ISetTypeName


        /// <summary>
        /// Requests the type to be set by the provided value.
        /// </summary>
        /// <param name="value">
        /// Not null.
        /// </param>
        void ISetTypeName.SetTypeName(IBaseTypeName value)
        {
            // A value that is not a BaseTypeName sets the field to null, not to the value.
            this._typeName = value as BaseTypeName;
        }

        #endregion

        /// <summary>
        /// Writes elements that represent the expression to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">Not null</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // A type name must have been assigned before serialization. A constant without one
            // fails here rather than being written without a type.
            if (this._typeName == null)
            {
                throw new ArgumentException("Preparation error: UserTypeConstantExpression " + ToString() + " has no type");
            }
            this._typeName.WriteXml(writer);
        }

        /// <summary>
        /// Reads elements that represent the expression from the provided XmlReader.
        /// </summary>
        /// <param name="reader">Not null</param>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Read after the base elements, which matches the write order above.
            this._typeName = BaseTypeName.ReadTypeName(reader);
        }

        internal override void CopyTo(Expression target)
        {
            // The base class copies the value first, and then the type name is shared with the
            // target. The target receives the same instance, not a copy.
            base.CopyTo(target);
            ISetTypeName castTarget = target as ISetTypeName;
            if (castTarget != null)
            {
                castTarget.SetTypeName(this.TypeName);
            }
        }
        #endregion
    }
}
