/*
 * Real-number set of ranges that reports the Real kind and a set type name called "RealSet";
 * Create gives an empty instance to fill from XML.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using blaise = PritaNor.Blaise.Meta.Model;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public class RealRangeCollectionExpression : NumberRangeCollectionExpression
    {
        /// <summary>
        /// Each call builds a new SystemTypeName, so two calls never return the same instance.
        /// </summary>
        public override IBaseTypeName TypeName
        {
            get
            {
                return new SystemTypeName(TypeStructure.Set)
                {
                    Name = "RealSet",
                };
            }
        }

        public override RangeCollectionKind Kind
        {
            get { return RangeCollectionKind.Real; }
        }

        protected override Expression Create()
        {
            return new RealRangeCollectionExpression();
        }

    }
}
