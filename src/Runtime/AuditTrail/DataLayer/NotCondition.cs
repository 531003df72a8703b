/*
 * Filter node negating its one Argument, rendered as NOT or pushed inward by Invert.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class NotCondition:Condition
    {
        public Condition Argument { get; set; }


        public override ConditionKind Kind
        {
            get { return ConditionKind.Not; }
        }
    }
}
