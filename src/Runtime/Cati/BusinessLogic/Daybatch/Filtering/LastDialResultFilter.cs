/*
 * Returns CaseCompleted only for a case that was called before and reports itself complete. A case
 * never called is included without checking whether it is complete.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class LastDialResultFilter : DaybatchFilter
    {
        public LastDialResultFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            var result = DaybatchFilterResult.Inclusion;

            if (!catiCase.CaseCalledBefore())
            {
                result = DaybatchFilterResult.Inclusion;
            }
            else if (catiCase.CaseComplete())
            {
                result = DaybatchFilterResult.CaseCompleted;
            }
            return result;
        }
    }
}
