/*
 * Request entry naming a check by index, block type name and local name, used by
 * DefinitionsRequest2 and DefinitionsRequest3.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "http://www.surveyinstrument.example/instrumentpagedefinition/2013/09")]
  [SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotUseTooManyParameters", Justification = "DataContract.")]
  public class CheckName2
  {
    [DataMember]
    public int Index { get; set; }

    [DataMember]
    public string BlockTypeName { get; set; }

    /// <summary>
    /// LocalName is the one field CheckName lacks; CheckDefinition2 and CheckDefinition3 carry a
    /// member of the same name.
    /// </summary>
    [DataMember]
    public string LocalName { get; set; }
  }
}
