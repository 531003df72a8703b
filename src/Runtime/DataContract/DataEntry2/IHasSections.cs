/*
 * Declares a settable array of Section entries on the implementer.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	public interface IHasSections
	{
		Section[] Sections { get; set; }
	}
}
