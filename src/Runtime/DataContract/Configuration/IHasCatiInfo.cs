/*
 * Declares two read-write string settings, CatiRole and CatiSpecificationFileName, for
 * configuration records.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IHasCatiInfo
    {
        string CatiRole { get; set; }
        string CatiSpecificationFileName { get; set; }


    }
}
