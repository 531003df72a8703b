using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules
{
    /// <summary>
    /// <para>Defines the types of local rule.</para>
    /// </summary>
    /// <de>
    /// <para>
    /// Every new rule implementation should have a member defined here.
    /// </para></de>
    [DataContract(
        Name = "RuleKind",
        Namespace = "http://www.blaise.com/dataentry/2016/06"
    )]
    public enum RuleKind
    {
        /// <de>
        /// <para>Kind of <see cref="IRule"/> that describes a simple assignment.</para>
        /// </de>
        /// <summary>
        /// <para>
        /// A simple assignment sets the value of a control or of a property of a control.
        /// </para>
        /// 
        /// </summary>
        [EnumMember]
        FieldAssignment = 0,
        /// <de>
        /// <para>Kind of <see cref="IRule"/> that describes an if-else construct.</para>
        /// </de>
        /// <summary>
        /// <para>
        /// A conditional assignment relies on if-else semantics.
        /// The container for the rule is the "If"; the rule itself is the "Else". Similarly,
        /// the then and else lists under the conditional rule are analogous to the same lists under the local rule element.
        /// </para>
        /// </summary>
        [EnumMember]
        Condition = 1,
    }
}
