/*
 * Returns CaseDate when the daybatch day's Julian number is before the case start date or after
 * its end date. Both bounds themselves are included.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class CaseDateFilter : DaybatchFilter
    {
        public CaseDateFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (Daybatch.Day.Date.JulianNumber < catiCase.GetStartDate().JulianNumber ||
                Daybatch.Day.Date.JulianNumber > catiCase.GetEndDate().JulianNumber)
                return DaybatchFilterResult.CaseDate;
            return DaybatchFilterResult.Inclusion;
        }
    }
}
