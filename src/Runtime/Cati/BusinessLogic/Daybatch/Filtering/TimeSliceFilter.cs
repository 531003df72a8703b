/*
 * Returns TimeSlices when the case reports no available time slice on the daybatch day between the
 * daybatch's first and last times; otherwise the case is included.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class TimeSliceFilter : DaybatchFilter
    {
        public TimeSliceFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (!catiCase.SliceAvailable(Daybatch.Day.Date, Daybatch.GetFirstTimeForDb(), Daybatch.GetLastTimeForDb()))
            {
                return DaybatchFilterResult.TimeSlices;
            }
            return DaybatchFilterResult.Inclusion;
        }
    }
}
