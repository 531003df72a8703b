using System.Collections.Generic;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Container class for both old (datacontractrules) and new (localrules) rules.
  /// </summary>
  public interface IRulesContainer
  {
    /// <summary>
    /// The older rules from the data contract.
    /// </summary>
    IEnumerable<IRule> DataContractRules { get; }
    /// <summary>
    /// The newer local rules, which may be null.
    /// </summary>
    RuleCollection Rules { get; }
  }
}
