/*
 * Two special answer kinds: DontKnow (0) and Refusal (1).
 */
namespace PritaNor.Blaise.Data.Shared
{
	public enum SpecialAnswerKind
	{
		DontKnow,
		Refusal
	}
}
