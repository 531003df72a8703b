/*
 * A named check whose value holds a boolean, a CheckKind and a settable IsSuppressed flag.
 */
namespace PritaNor.Blaise.Data.Shared
{
	public interface ICheckData
	{	
		string Name { get; }
		ICheckValue Value { get; }
	}

    public interface ICheckValue
    {
        bool Value { get; }

        CheckKind Kind { get; }

		bool IsSuppressed { get; set; }
    }
}
