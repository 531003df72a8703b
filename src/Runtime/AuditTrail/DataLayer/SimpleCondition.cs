/*
 * Leaf filter comparing each event's stored timestamp with TimeStamp using CompareOperator; it is
 * the only condition kind that reads event data.
 */
using System;

namespace PritaNor.Blaise.Runtime.AuditTrail.DataLayer
{
    public class SimpleCondition:Condition
    {
        public DateTime TimeStamp { get; set; }
        public CompareOperator CompareOperator { get; set; }

        public override ConditionKind Kind
        {
            get { return ConditionKind.Simple; }
        }
    }
}
