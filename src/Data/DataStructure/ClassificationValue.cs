/*
 * Holds a classification answer as a string-valued data value, and exposes its value type as a
 * classification type for callers that need classification-specific metadata.
 */
using System;

using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Data.DataStructure
{
  internal class ClassificationValue : DataValue<string>, IClassificationValue
  {
    internal ClassificationValue() : base(DataType.Classification)
    {
    }

    internal ClassificationValue(IClassificationType valueType, bool checkValue, ISpecialAnswerCollection allowedSpecialAnswers)
      : base(valueType, checkValue, allowedSpecialAnswers)
    {
    }

    internal IClassificationType ClassificationType
    {
      get
      {
        // Yields null for an instance built with the parameterless constructor, because that path
        // never stores a value type.
        return ValueType as IClassificationType;
      }
    }
  }

}
