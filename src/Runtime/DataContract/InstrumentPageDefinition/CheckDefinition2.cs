/*
 * Check definition keyed by block type name and local name, whose texts are grouped first by role
 * and then by language.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using TextDefinitions;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class CheckDefinition2 : ICheckDefinition2
  {
    [DataMember]
    public string BlockTypeName { get; set; }

    [DataMember]
    public int MaxIndex { get; set; }

    [DataMember]
    public int MinIndex { get; set; }

    [DataMember]
    public ArrayOfRoleTextDefinition RoleTexts { get; set; }

    [DataMember]
    public string LocalName { get; set; }

    /// <summary>
    /// Returns RoleTexts as IArrayOfRoleTextDefinition, or null if none were set.
    /// </summary>
    public IArrayOfRoleTextDefinition GetRoleTexts()
    {
      return RoleTexts;
    }
  }
}
