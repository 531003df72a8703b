/*
 * A time data value stored as DateTime that also takes integer sources. HasCorrectDataType lets an
 * integer pass the type check, and GetValue turns it into a time through the decimal ToTime
 * extension.
 */
using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using ITimeType = PritaNor.Blaise.Meta.Runtime.Types.ITimeType;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class TimeValue : DataValue<DateTime>, ITimeValue
  {
    internal TimeValue()
      : base(DataType.Time)
    {
    }

    internal TimeValue(ITimeType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    protected override bool HasCorrectDataType(IDataValue dataValue)
    {
      // Integer sources pass the type check here so that GetValue can convert them; other types
      // fall back to the base rule.
      return base.HasCorrectDataType(dataValue) || IsIntegerValue(dataValue);
    }

    /// <summary>
    /// Integers are allowed for legacy (.NET).
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected override DateTime GetValue(IDataValue value)
    {
      if (IsIntegerValue(value))
      {
        // The integer's decimal value is turned into a DateTime by ToTime, the same conversion
        // Convert.ToTime uses for Integer operands.
        return ((IIntegerValue)value).Value.ToTime();
      }
      return base.GetValue(value);
    }
  }
}
