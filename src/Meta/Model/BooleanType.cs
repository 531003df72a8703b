/*
 * Represents the Boolean type; every value is valid, and values convert to and from text with the
 * framework's Boolean parsing and formatting.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using System;

namespace PritaNor.Blaise.Meta.Model
{
    public class BooleanType : ConvertibleValueType<Boolean>, IBooleanType
    {
        #region Constructors

        public BooleanType()
            : base()
        {
        }

        #endregion Constructors

        #region IBlaiseType interface

        public override TypeStructure TypeStructure
        {
            get
            {
                return TypeStructure.Boolean;
            }
        }

        #endregion

        #region IRangeableValueType Members

        public override Boolean IsValid(Boolean value)
        {
            return true;
        }

        #endregion

        #region IConvertibleValueType<Boolean> Members

        public override Boolean TextToValue(String value)
        {
            // Boolean.Parse accepts "True" or "False" in any case, with surrounding white space,
            // and throws FormatException for any other text.
            return Boolean.Parse(value);
        }

        public override String ValueToText(Boolean value)
        {
            // Produces "True" or "False", which TextToValue parses back.
            return value.ToString();
        }

        #endregion IConvertibleValueType<Boolean> Members


        #region IBlaiseType Members

        public override Boolean IsBooleanType
        {
            get { return true; }
        }

        #endregion

        #region IValueType Members

        /// <summary>
        /// Returns null, so this type supplies no underlying value type.
        /// </summary>
        public override PritaNor.Blaise.Meta.ValueTypes.ValueType GetValueType()
        {
            return null;
        }

        #endregion
    }
}
