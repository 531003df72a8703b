/*
 * Base for the daybatch filters. It keeps the daybatch creator, through which each subclass's
 * ApplyFilter reads the day and the specification when it judges one case.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.Filtering
{
    /// <summary>
    /// Base class for datbatch filters
    /// </summary>
    public abstract class DaybatchFilter : IDaybatchFilter
    {
        public abstract Enums.DaybatchFilterResult ApplyFilter(ICatiCase catiCase);

        protected DaybatchFilter(IDaybatchCreator daybatch)
        {
            Daybatch = daybatch;
        }

        protected IDaybatchCreator Daybatch { get; set; }

    }
}
