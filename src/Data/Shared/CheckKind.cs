/*
 * The two kinds reported by ICheckValue.Kind: Check and Signal.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum CheckKind
	{
		Check,
		Signal,
	}
}
