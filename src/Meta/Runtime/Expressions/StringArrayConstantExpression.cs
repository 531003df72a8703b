/*
 * Array constant of strings whose XML form is the elements joined by ';'. An empty or null text
 * reads back as an empty array.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class StringArrayConstantExpression : ArrayConstantExpression<string>, IStringArrayConstantExpression
    {
        public StringArrayConstantExpression()
        {
        }

        public StringArrayConstantExpression(string[] value)
            : base(value)
        {
        }

        public override TypeStructure ElementStructure
        {
            get { return TypeStructure.String; }
        }

        internal override string[] ToValue(string value)
        {
            // "a;b" becomes {"a", "b"}. An element that itself contains ';' does not survive a
            // round trip: {"a;b"} is written as "a;b" and read back as two elements. Likewise {""}
            // is written as "" and read back as an empty array.
            if (string.IsNullOrEmpty(value) == false)
            {
                return value.Split(';');
            }
            return new string[0];
        }

        internal override string ToXml(string[] value)
        {
            return string.Join(";", value);
        }


        #region Xml

        protected override Expression Create()
        {
            return new StringArrayConstantExpression();
        }
        #endregion Xml
    }
}
