/*
 * Excludes with NoPhoneNumber a case whose telephone number is null or empty. A number made only
 * of spaces still passes.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    public class PhoneNumberFilter : DaybatchFilter
    {
        public PhoneNumberFilter(IDaybatchCreator daybatch) : base(daybatch) { }

        public override DaybatchFilterResult ApplyFilter(ICatiCase catiCase)
        {
            if (string.IsNullOrEmpty(catiCase.GetTelephoneNumber()))
                return DaybatchFilterResult.NoPhoneNumber;
            return DaybatchFilterResult.Inclusion;
        }
    }
}
