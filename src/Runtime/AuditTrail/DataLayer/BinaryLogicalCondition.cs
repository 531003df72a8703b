/*
 * Base for conditions that combine two sub-conditions, held as settable first and second
 * arguments.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public abstract class BinaryLogicalCondition : Condition
    {
        public Condition FirstArgument { get; set; }
        public Condition SecondArgument { get; set; }
    }
}
