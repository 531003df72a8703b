/*
 * Repeats ObjectKind3 number for number and adds the field property kinds 11 and 12, but carries
 * no data contract attributes; 0 again has no member.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
  using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;

  public enum ObjectKind4
  {
    InterviewState = 1,
    ActiveField = 2,
    Field = 3,
    Category = 4,
    Error = 5,
    SpecialAnswer = 6,
    Language = 7,
    Parallel = 8,
    Section = 9,
    Group = 10,
    FieldProperty = 11,
    FieldPropertyCategory = 12
}
}
