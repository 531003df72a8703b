/*
 * Names the kinds of interview object, from the interview state down to categories, errors,
 * languages, parallels, sections and groups, serialized by member name under its own data contract
 * namespace. Numbering starts at 1, so the default value 0 matches no member.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry
{
  using System.Runtime.Serialization;

  using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
  using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;

  [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2014/03")]
  public enum ObjectKind3
  {
   [EnumMember]
   InterviewState = 1,
   [EnumMember]
   ActiveField = 2,
   [EnumMember]
   Field = 3,
   [EnumMember]
   Category = 4,
   [EnumMember]
   Error = 5,
   [EnumMember]
   SpecialAnswer = 6,
   [EnumMember]
   Language = 7,
   [EnumMember]
   Parallel = 8,
   [EnumMember]
   Section = 9,
   [EnumMember]
   Group = 10
}
}
