/*
 * Filter node whose two arguments are joined with OR inside parentheses.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class OrCondition: BinaryLogicalCondition
    {
        public override ConditionKind Kind
        {
            get { return ConditionKind.Or; }
        }
    }
}
