/*
 * A set data value that stores its codes as an int array and adds Remove, Contains and Add.
 * Remove, Contains and unchecked Add go directly to the underlying member value viewed as
 * ISetValue. A checked Add instead rebuilds the whole array and assigns it through Value.
 */
using System;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class SetValue : DataValue<int[]>, ISetValue
  {
    internal SetValue()
      : base(DataType.Set)
    {
    }

    internal SetValue(ISetType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    /// <summary>
    /// The underlying member value viewed as a set, used for direct code operations.
    /// </summary>
    private ISetValue MemberSetValue
    {
      get { return this.MemberValue as ISetValue; }
    }

    public bool Remove(int code)
    {
      bool result = MemberSetValue.Remove(code);
      // A change is raised only when a code was actually removed.
      if (result)
      {
        NotifyChange();
      }
      return result;
    }

    public bool Contains(int code)
    {
      return MemberSetValue.Contains(code);
    }

    public void Add(int code)
    {
      // Adding a code that is already present does nothing, so Add never creates duplicates.
      if (Contains(code))
      {
        return;
      }
      // With checking on, a new array is built and assigned through the Value property instead of
      // changing the member set in place.
      if (CheckValue)
      {
        int originalLength = 0;
        int lowerBound = 0;
        // Only a Response holds existing codes to copy; otherwise the result contains just the new
        // code, so an empty set plus 5 gives [5].
        if (AnswerStatus == AnswerStatus.Response)
        {
          originalLength = Value.Length;
          // Copying from the lower bound moves the codes into a zero-based array, even when the
          // source array does not start at 0.
          lowerBound = Value.GetLowerBound(0);
        }
        int[] value = new int[originalLength + 1];
        for (int i = 0; i < originalLength; i++)
        {
          value[i] = Value[i + lowerBound];
        }
        value[originalLength] = code;
        Value = value;
      }
      else
      {
        // Without checking, the code is added directly to the member set.
        MemberSetValue.Add(code);
      }
    }
  }
}
