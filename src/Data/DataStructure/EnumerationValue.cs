using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// Enumeration answer stored as an int code; it also accepts integer and real values so formula
  /// results such as Ord() can be assigned.
  /// </summary>
  internal class EnumerationValue : DataValue<int>, IEnumerationValue
  {
    internal EnumerationValue()
      : base(DataType.Enumeration)
    {
    }

    /// <summary>
    /// checkValue and allowedSpecialAnswers go unchanged to the base, which holds them for this
    /// value type.
    /// </summary>
    internal EnumerationValue(IEnumerationType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    internal IEnumerationType EnumerationType
    {
      get { return this.ValueType as IEnumerationType; }
    }

    protected override bool HasCorrectDataType(IDataValue dataValue)
    {
      //Because of formulas, enumertions are also intergers, to support the Ord() method
      return base.HasCorrectDataType(dataValue) || IsIntegerValue(dataValue) || IsRealValue(dataValue);
    }

    /// <summary>
    /// Unboxing conversion to Enumeration. Casts real and integer values.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    protected override int GetValue(IDataValue value)
    {
      //Value can be real or integer because of formulas, in which enumerations are also sometimes integers (for example ord())
      if (IsIntegerValue(value))
      {
        // Integer and real sources are narrowed to an int code here; any other accepted source
        // falls through to the base conversion.
        return ((IIntegerValue)value).Value.ToInt();
      }
      if (IsRealValue(value))
      {
        // A real source is narrowed to an int code the same way as an integer one.
        return ((IRealValue)value).Value.ToInt();
      }
      return base.GetValue(value);
    }
  }
}
