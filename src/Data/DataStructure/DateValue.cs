/*
 * Date answer that also accepts integer-typed values: HasCorrectDataType lets integers pass the
 * data-type test in IsValid, and GetValue turns their decimal value into a date with
 * Convert.ToDate before the date type's range check runs.
 */
using System;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IDateType = PritaNor.Blaise.Meta.Runtime.Types.IDateType;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class DateValue : DataValue<DateTime>, IDateValue
  {
    internal DateValue() : base(DataType.Date)
    {
    }

    internal DateValue(IDateType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    protected override bool HasCorrectDataType(IDataValue dataValue)
    {
      // Check if it is an integervalue. Integersvalues can be assigned to datevalues.
      return (base.HasCorrectDataType(dataValue) || DataValue<DateTime>.IsIntegerValue(dataValue));
    }

    protected override DateTime GetValue(IDataValue value)
    {
      if (DataValue<DateTime>.IsIntegerValue(value))
      {
        return DataValues.Convert.ToDate((value as IDataValue<decimal>).Value);
      }
      else
      {
        return base.GetValue(value);
      }
    }
  }
}
