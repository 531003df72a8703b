/*
 * Generic base for constant expressions that hold one value of type T and always report the
 * ValueConstant structure. Subclasses turn the value into XML text and back through ToXml and
 * ToValue. The XML attributes carry the name of the type structure and that text. CopyTo moves the
 * value to another instance with the same T.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using System;
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using System.Xml;
    using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;


    /// <summary>
    /// Base class for typed constant expressions.
    /// </summary>
    /// <typeparam name="T">type of constant value</typeparam>
    public abstract class TypedConstantExpression<T> : ConstantExpression, ITypedConstantExpression<T>
    {
        // Fields

        private T _value;
        private const string xmlValue = "Value";

        /// <summary>
        /// Construction without a value starts from default(T), for example 0 for int or null for a
        /// reference type.
        /// </summary>
        internal TypedConstantExpression() : this(default(T)) { }

        internal TypedConstantExpression(T value) { _value = value; }


        #region  IExpression Members

        public override ExpressionStructure ExpressionStructure
        {
            get { return Runtime.Expressions.ExpressionStructure.ValueConstant; }
        }

        #endregion

        #region  ITypedConstantExpression Members

        public T Value
        {
            get { return _value; }
            internal set { _value = value; }
        }

        #endregion Private Methods

        /// <summary>
        /// Parses the Value attribute text. It receives null when the attribute is absent, since
        /// XmlReader.GetAttribute returns null in that case.
        /// </summary>
        internal abstract T ToValue(string value);

        #region Helper methods


        internal abstract string ToXml(T value);


        #endregion Helper methods

        #region Overrides

        /// <summary>
        /// Writes attributes that represent the object to the provided XmlWriter.
        /// </summary>
        /// <param name="writer">Not null</param>
        protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // Written as the enum member name, such as Set, not as its number; ReadXmlAttributes
            // here restores only Value.
            writer.WriteAttributeString(xmlTypeStructure, Enum.GetName(typeof(TypeStructure), this.TypeStructure));
            writer.WriteAttributeString(xmlValue, ToXml(this.Value));
        }

        /// <summary>
        /// Reads attributes that represent the expression from the provided XmlReader.
        /// </summary>
        /// <param name="reader">Not null</param>
        protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            this.Value = this.ToValue(reader.GetAttribute(xmlValue));
        }

        internal override void CopyTo(Expression target)
        {
            // A target with a different T fails the cast and keeps its own value.
            TypedConstantExpression<T> castTarget = target as TypedConstantExpression<T>;
            if (castTarget != null)
            {
                castTarget.Value = this.Value;
            }
        }

        #endregion Overrides
    }
}
