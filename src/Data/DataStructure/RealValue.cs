/*
 * A real data value stored as decimal that also takes integer sources. Every value it stores
 * passes through rounding tied to its real type.
 */
using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IRealType = PritaNor.Blaise.Meta.Runtime.Types.IRealType;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class RealValue : DataValue<decimal>, IRealValue
  {
    internal RealValue()
      : base(DataType.Real)
    {
    }

    internal RealValue(IRealType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    internal IRealType RealType
    {
      get { return this.ValueType as IRealType; }
    }

    protected override bool HasCorrectDataType(IDataValue dataValue)
    {
      // Integer sources are accepted alongside reals so that GetValue can take them over
      // unchanged.
      return base.HasCorrectDataType(dataValue) || IsIntegerValue(dataValue);
    }

    /// <summary>
    /// Assigned variable is integer, take its value as real
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected override decimal GetValue(IDataValue value)
    {
      if (IsIntegerValue(value))
      {
        // An integer is already held as a decimal, so its value is used as a real without
        // conversion.
        return ((IIntegerValue)value).Value;
      }

      return base.GetValue(value);
    }

    protected internal override void SetValue(decimal value, bool notifyChange, bool updateOldValue)
    {
      // Every stored value goes through DataConvert.RoundValueIfNeeded, which receives CheckValue
      // and RealType, so whether and how a value is rounded is decided there, before the base
      // stores it.
      base.SetValue(DataConvert.RoundValueIfNeeded(CheckValue, value, RealType), notifyChange, updateOldValue);
    }
  }
}
