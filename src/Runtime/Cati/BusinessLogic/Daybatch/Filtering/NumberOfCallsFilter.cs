/*
 * Excludes a case once its call count reaches MaxNumberOfCalls. With a maximum of 5, a case with 5
 * calls gets NumberOfCalls and a case with 4 is included.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class NumberOfCallsFilter : DaybatchFilter
    {
        public NumberOfCallsFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (catiCase.CatiMana.CallMana.NrOfCall >= Daybatch.Specification.DaybatchParameters.MaxNumberOfCalls)
                return DaybatchFilterResult.NumberOfCalls;
            return DaybatchFilterResult.Inclusion;
        }
    }
}
