/*
 * Binary logical condition that reports itself as ConditionKind.And through Kind.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class AndCondition : BinaryLogicalCondition
    {
        public override ConditionKind Kind
        {
            get { return ConditionKind.And; }
        }
    }
}
