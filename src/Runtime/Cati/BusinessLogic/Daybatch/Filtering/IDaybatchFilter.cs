/*
 * Contract for a check that maps one case to a DaybatchFilterResult.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
	public interface IDaybatchFilter
	{
		DaybatchFilterResult ApplyFilter(ICatiCase catiCase);
	}
}
