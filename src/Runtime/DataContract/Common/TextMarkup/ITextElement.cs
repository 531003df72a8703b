/*
 * Carries one settable string as the text content of an element.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	public interface ITextElement
	{
		string Text { get; set; }
	}
}
