/*
 * Presents a category as an optional integer: the category's code is the integer, and a separate
 * kind field says whether a value is present. Assigning Value rejects negative codes, stores the
 * code through SetCode and sets the kind to Number. SetCode and ClearCode change only the code and
 * its specified flag. CodeIsSpecified combines that flag with the kind, and Name passes straight
 * through to the category.
 */
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Adapts a Category to IOptionalInteger; the category code is the integer value.
    /// </summary>
    class OptionalCategory: IOptionalInteger
    {
        /// <summary>
        /// Set by SetCode and cleared by ClearCode, apart from _kind, so a code can count as
        /// specified while HasValue is false.
        /// </summary>
        bool _codeIsSpecified;
        ValueTypes.Category _category;
        OptionalIntegerKind _kind;
        #region Constructors

        /// <summary>
        /// Starts with an empty category and kind Unspecified, so HasValue is false until Value is
        /// assigned or Kind is set.
        /// </summary>
        public OptionalCategory()
            #region Implementation
        {
            _category = new ValueTypes.Category();
            _kind = OptionalIntegerKind.Unspecified;
        }

        #endregion

        #endregion

        internal ValueTypes.Category AsCategory
        #region Implementation

        {
            get
            {
                return _category;
            }
        }

        #endregion


        /// <summary>
        /// Only the flag is reset; the stored code and _kind stay, so CodeIsSpecified remains true
        /// while Kind is Number.
        /// </summary>
        internal void ClearCode()
        #region Implementation

        {
            _codeIsSpecified = false;
        }

        #endregion


        /// <summary>
        /// Unlike the Value setter, this accepts any int, negatives included, and leaves Kind
        /// unchanged, so HasValue can still be false afterwards.
        /// </summary>
        internal void SetCode(int value)
        #region Implementation

        {
            _category.Code = value;
            _codeIsSpecified = true;
        }

        #endregion


        internal bool CodeIsSpecified
        #region Implementation

        {
            get
            {
                // Setting Kind to UnsignedInteger counts as specified even when SetCode was never
                // called.
                return _codeIsSpecified || _kind == OptionalIntegerKind.Number;
            }
        }

        #endregion

        #region IOptionalInteger

        public string Name
        #region Implementation

        {
            get { return _category.Name; }
            set { _category.Name = value; }
        }

        #endregion


        public OptionalIntegerKind Kind
        #region Implementation

        {
            get
            {
                return _kind; 
            }
            // No check and no link to the code: setting Unspecified after Value = 5 makes HasValue
            // false while Value still returns 5.
            set
            {
                _kind = value;
            }
        }

        #endregion


        public int Value
        #region Implementation

        {
            get
            {
                return _category.Code; 
            }
            set
            {
                // Codes must be 0 or more; a valid value also sets Kind so HasValue becomes true.
                if (value >= 0)
                {
                    _kind = OptionalIntegerKind.Number;
                    SetCode(value);
                }
                else
                    throw new BlaiseTranslatableException("Value is out of range.", "msgIntegerUnderflow", 0);
            }
        }

        #endregion


        public bool HasValue
        #region Implementation

        {
            get 
            { 
                return Kind == OptionalIntegerKind.Number; 
            }
        }

        #endregion
        #endregion
    }
}
