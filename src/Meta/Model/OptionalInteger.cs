/*
 * Wraps a value-type optional integer and adds an optional lower bound. Assigning Value stores the
 * number and sets the wrapped kind to Number. Once MinValue has been set, any value below it
 * throws a translatable exception that carries the bound. Kind accepts only Unspecified, while
 * HasValue and the Value getter read the wrapped value directly.
 */
using System;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
    [Obsolete("Use int? in stead")]
    class OptionalInteger: IOptionalInteger
    {
        #region Fields

        int _minValue;
        /// <summary>
        /// Stays false until MinValue is first assigned, which tells a bound of 0 apart from having
        /// no bound.
        /// </summary>
        bool _hasMinValue;
        PritaNor.Blaise.Meta.ValueTypes.OptionalInteger _value;

        private const string XmlElementName = "OptionalInteger";
        private const string XmlValueName = "Value";
        private const string XmlKindName = "Kind";

        #endregion

        #region Constructors

        /// <summary>
        /// The given value is used as is, so its existing Kind and Value carry over.
        /// </summary>
        public OptionalInteger(PritaNor.Blaise.Meta.ValueTypes.OptionalInteger value)
            #region Implementation
        {
            _value = value;
        }

        #endregion

        /// <summary>
        /// Starts from a default wrapped value with no lower bound.
        /// </summary>
        public OptionalInteger()
            #region Implementation
            : this(new PritaNor.Blaise.Meta.ValueTypes.OptionalInteger())
        {
        }

        #endregion

        #endregion

        #region IOptionalInteger

        public OptionalIntegerKind Kind
        #region Implementation

        {
            get
            {
                return _value.Kind; 
            }
            set
            {
                // Only a change to None is accepted here; to get UnsignedInteger, assign Value.
                if (value == OptionalIntegerKind.Unspecified)
                    _value.Kind = value;
            }
        }

        #endregion


        public int Value
        #region Implementation

        {
            get
            {
                return _value.Value; 
            }
            set
            {
                // The lower bound applies only after MinValue has been set; before that any value
                // is accepted.
                if (!_hasMinValue || value >= _minValue)
                {
                    // With MinValue = 1, assigning 0 throws before reaching here and leaves kind
                    // and value unchanged, while assigning 1 stores 1 with Kind Number.
                    _value.Kind = OptionalIntegerKind.Number;
                    _value.Value = value;
                }
                else
                    throw new BlaiseTranslatableException("Value out of range.", "msgIntegerUnderflow", _minValue);
            }
        }

        #endregion


        public bool HasValue
        #region Implementation

        {
            get 
            { 
                return _value.HasValue; 
            }
        }

        #endregion

        #endregion

        #region IMutableOptionalInteger

        public int MinValue
        #region Implementation

        {
            get
            {
                return _minValue;
            }
            // Changing the bound does not recheck a value already stored, and once set the bound
            // cannot be removed, only replaced.
            set
            {
                _minValue = value;
                _hasMinValue = true;
            }
        }

        #endregion

        #endregion

    }
}
