/*
 * Constant set of enumeration values, held as an Int32 array. Init reads each element of a model
 * set expression as an atomic name and stores its enumeration value at the same position. XML
 * conversion and question text both go through one shared SetType with an enumeration member type,
 * so AddString prints the same text as the XML value.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Text;
using System.Xml;
using blaise = PritaNor.Blaise.Meta.Model;
using blaiseValue = PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class SetConstantExpression : UserTypeConstantExpression<Int32[]>, ISetConstantExpression
    {
        #region Construct

        /// <summary>
        /// Private constructor for serialization
        /// </summary>
        internal SetConstantExpression()
        {
        }

        internal SetConstantExpression(Int32[] value)
            : base(value)
        {
        }

        internal void Init(blaise.ISetExpression oldSetExpression)
        {
            // The array length equals the element count, so three elements give three values in
            // element order.
            Int32[] values = new int[oldSetExpression.Elements.Count];
            for (int counter=0;counter<oldSetExpression.Elements.Count;counter++)
            {
                // Each element is taken as an atomic name; the `as` cast gives null for any other
                // expression.
                blaise.IAtomicNameExpression atomicExpr = oldSetExpression.Elements[counter] as blaise.IAtomicNameExpression;
                values[counter] = EnumerationConstantExpression.ExtractEnumValue(atomicExpr);
            }

            // Replaces any earlier value instead of merging with it.
            this.Value = values;
        }

        #endregion Construct

        #region Types

        /// <summary>
        /// One static instance, shared by every SetConstantExpression, used only to convert between
        /// values and text.
        /// </summary>
        private static PritaNor.Blaise.Meta.ValueTypes.SetType _setType = new SetType()
        {
            MemberType = new EnumerationType(),
        };

        #endregion Types

        #region Xml values

        internal override Int32[] ToValue(string value)
        {
            // Parsing is done by the shared set type's text conversion, so the accepted text
            // format is whatever that type defines.
            return ((ConvertibleValueType<Int32[]>)_setType).TextToValue(value);
        }

        internal override string ToXml(Int32[] value)
        {
            return ((ConvertibleValueType<Int32[]>)_setType).ValueToText(value);
        }

        public override PritaNor.Blaise.Meta.Runtime.Types.TypeStructure TypeStructure
        {
            get { return PritaNor.Blaise.Meta.Runtime.Types.TypeStructure.Set; }
        }

        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Question text reuses the XML text form instead of a separate rendering.
            builder.Append(this.ToXml(this.Value));
        }

        protected override Expression Create()
        {
            return new SetConstantExpression();
        }

        #endregion Xml values
    }
}
