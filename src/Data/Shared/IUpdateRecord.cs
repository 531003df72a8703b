/*
 * A record being edited: its field and check collections, a ContainsData flag and a settable
 * FormStatus; the Ex variant adds UpdateFields.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public interface IUpdateRecord
	{
		IUpdateFieldCollection Fields { get; }
		IUpdateCheckCollection Checks { get; }
		bool ContainsData { get; }
		FormStatus FormStatus { get; set; }
	}

	public interface IUpdateRecordEx : IUpdateRecord
	{
		IUpdateFieldCollectionEx UpdateFields { get; }
	}
}
