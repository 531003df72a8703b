/*
 * An integer number type. It reports integer type structure and data type, and formats values with
 * the invariant culture. It serves as an index type when its ranges form an index range
 * collection.
 */
using System;
using System.Globalization;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class IntegerType : NumberType, IIntegerType
    {
        #region Implementation of TypeBase

        /// <summary>
        /// Gets the TypeStructureEnum of this type.
        /// </summary>
        public override TypeStructure TypeStructure
        {
            get
            {
                return TypeStructure.Integer;
            }
        }

        #endregion
        
        #region Implementation of ITypeValue<decimal>

        public override DataType DataType
        {
            get
            {
                return DataType.Integer;
            }
        }

        #endregion

        #region IIndexType Members

        public bool IsIndexType
        {
            get
            {
                return this.Ranges.IsIndexRangeCollection;
            }
        }

        public int MinIndex
        {
            get
            {
                // MinIndex and MaxIndex apply only to index types and otherwise throw
                // NotImplementedException, so check IsIndexType first. MaxIndex may be null, as
                // its int? type allows.
                if (this.Ranges.IsIndexRangeCollection)
                {
                    return GetRanges().MinIndex;
                }
                throw new NotImplementedException("Not an IndexType");
            }
        }

        public int? MaxIndex
        {
            get
            {
                if (this.Ranges.IsIndexRangeCollection)
                {
                    return GetRanges().MaxIndex;
                }
                throw new NotImplementedException("Not an IndexType");
            }
        }

        #endregion

        #region Internal methods

        internal override String ToText(Decimal value)
        {
            // The invariant culture keeps the text the same on every machine, e.g. -12 gives
            // "-12". A decimal stored with a scale, such as 5.0m, gives "5.0".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
