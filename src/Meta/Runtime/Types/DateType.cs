using System;
using System.Globalization;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Value type for dates; every DateTime value is accepted as valid.
    /// </summary>
    internal class DateType : ValueType<DateTime>, IDateType
    {
        #region Implementation of TypeBase

        /// <summary>
        /// Gets the TypeStructureEnum of this type.
        /// </summary>
        public override TypeStructure TypeStructure
        {
            get
            {
                return TypeStructure.Date;
            }
        }

        #endregion

        #region Implementation of IValueTypeAction<DateTime>

        public override bool IsValid(DateTime value)
        {
            return true;
        }

        #endregion

        #region Implementation of IValueType<DateTime>

        public override DataType DataType
        {
            get
            {
                return DataType.Date;
            }
        }
        #endregion

       
        #region IApiMetaEntity Members

        public override string ToKeyValue(DateTime value)
        {
            // The key is day, month then year with no separators, e.g. 5 March 2021 gives
            // "05032021". The invariant culture keeps the digits and calendar the same everywhere.
            return value.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
        }

        #endregion

    }
}
