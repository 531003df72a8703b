using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using IStringType = PritaNor.Blaise.Meta.Runtime.Types.IStringType;

namespace PritaNor.Blaise.Data.DataStructure
{
  /// <summary>
  /// String answer; values longer than the type allows are cut to length instead of being rejected.
  /// </summary>
  internal class StringValue : DataValue<string>, IStringValue
  {
    internal StringValue()
      : base(DataType.String)
    {
    }

    internal StringValue(IStringType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    internal IStringType StringType
    {
      get { return this.ValueType as IStringType; }
    }

    protected internal override void SetValue(string value, bool notifyChange, bool updateOldValue)
    {
      bool isOutOfRange;
      // isOutOfRange is ignored here; a long value is cut off, never refused.
      base.SetValue(StringType.CutOffValueIfNeeded(value, CheckValue, out isOutOfRange), notifyChange, updateOldValue);
    }

    //Strings can be out of range because of length > maxlength, handle this case in TryAssign
    internal override bool TryAssign(ICoreDataValue value)
    {
      // A valid Ok value is stored directly, so being over length does not trigger the
      // out-of-range event.
      if (IsValid(value) && value.AnswerStatus == AnswerStatus.Response)
      {
        //cutoff any string longer than MaxLength without out of range trigger action
        SetValue(GetValue(value as IDataValue), true, true);
        return true;
      }
      return base.TryAssign(value);
    }
  }
}
