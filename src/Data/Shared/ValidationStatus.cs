/*
 * Validation states with explicit values 0 to 3; RecordData starts at NotChecked.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum ValidationStatus
	{
		NotChecked = 0x0,
		Clean = 0x1,
		Suspect = 0x2,
		Dirty = 0x3
	}
}
