/*
 * An integer data value stored as decimal that also takes real sources. HasCorrectDataType lets a
 * real pass the type check, and GetValue then narrows it to an integer before it is stored.
 */
using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IIntegerType = PritaNor.Blaise.Meta.Runtime.Types.IIntegerType;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class IntegerValue : DataValue<decimal>, IIntegerValue
  {
    internal IntegerValue()
      : base(DataType.Integer)
    {
    }

    internal IntegerValue(IIntegerType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    internal IIntegerType IntegerType
    {
      get { return this.ValueType as IIntegerType; }
    }

    protected override bool HasCorrectDataType(IDataValue dataValue)
    {
      // Real sources pass the type check here so that GetValue can convert them; all other types
      // fall back to the base rule.
      return base.HasCorrectDataType(dataValue) || IsRealValue(dataValue);
    }

    /// <summary>
    /// Assigned variable is real, convert it to an integer
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected override decimal GetValue(IDataValue value)
    {
      if (IsRealValue(value))
      {
        // The real's decimal is narrowed with the ToInteger extension, so the stored value is an
        // integer whatever fraction the source had.
        return ((IRealValue)value).Value.ToInteger();
      }

      return base.GetValue(value);
    }
  }
}
