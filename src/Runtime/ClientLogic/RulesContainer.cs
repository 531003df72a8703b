using System.Collections.Generic;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
  /// <summary>
  /// Contains a collection of rules from both the Datacontract and the localrules.
  /// </summary>
  internal class RulesContainer : IRulesContainer
  {
    #region Variables

    /// <summary>
    /// The rules contained in this ClientLogic container.
    /// </summary>
    private IEnumerable<IRule> _dataContractRules;

    /// <summary>
    /// The local rules.
    /// </summary>
    private RuleCollection _localRules;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RulesContainer"/> class.
    /// </summary>
    /// <param name="datacontractRules">The datacontract rules.</param>
    /// <param name="localRules">The local rules.</param>
    internal RulesContainer(IEnumerable<IRule> datacontractRules, RuleCollection localRules = null)
    {
      // Both collections are stored by reference, not copied; localRules may be null when only
      // data contract rules exist.
      _dataContractRules = datacontractRules;
      _localRules = localRules;      
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Gets the rules.
    /// </summary>
    /// <value>The rules.</value>
    public IEnumerable<IRule> DataContractRules
    {
      get { return _dataContractRules; }
    }

    /// <summary>
    /// Gets the local rules.
    /// </summary>
    /// <value>The local rules.</value>
    public RuleCollection Rules
    {
      // Rules returns the local rules, not the data contract ones, which are exposed through
      // DataContractRules.
      get { return _localRules; }
    } 
    #endregion
  }
}
