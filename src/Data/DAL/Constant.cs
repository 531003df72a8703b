/*
 * Holds a value, optionally named, for use as a token in generated SQL. It has no sub-tokens, so
 * GetList returns null.
 */
using System;

namespace PritaNor.Blaise.Data.DAL
{
    public class Constant : IToken
    {
        string _name;
        object _value;

        public Constant(object value)
        {
            // A null value is stored as DBNull.Value, so Value is never null.
            if (value == null)
            {
                _value = System.DBNull.Value;
                return;
            }
            // Unboxing to int works only for enums whose underlying type is int; other enums throw
            // InvalidCastException. The named constructor below skips this conversion and keeps
            // enums unchanged.
            if (value is Enum)    //Convert Enum to Int
            {
                _value = (int)value;
                return;
            }
            _value = value;
        }

        public Constant(string name, object value)
        {
            _name = name;      
            if (value == null)
            {
                _value = System.DBNull.Value;
                return;
            }
            _value = value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        public string Name
        {
            get { return _name; }
        }

        public object Value
        {
            get{ return _value;}
        }

        /// <summary>
        /// Implement IToken
        /// </summary>
        public TokenList GetList()
        {
            return null;
        }
    }
}
