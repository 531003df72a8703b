/*
 * Runtime type for time-of-day values that accepts every DateTime.
 */
using System;
using PritaNor.Blaise.Meta.ValueTypes;

using MetaModel = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class TimeType : ValueType<DateTime>, ITimeType
  {
    public override TypeStructure TypeStructure { get { return Runtime.Types.TypeStructure.Time; } }

    public override bool IsValid(DateTime value)
    {
      return true;
    }

    public override DataType DataType { get { return Meta.ValueTypes.DataType.Time; } }

    /// <summary>
    /// Keys use the 24-hour invariant form and drop the date; for example, 2:05:09 PM gives
    /// "14:05:09".
    /// </summary>
    public override string ToKeyValue(DateTime value)
    {
      // De datum ophalen wordt niet ondersteund...
      return value.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }

  }
}
