/*
 * Exposes rich text as a sequence of text elements together with a read-only integer tab count.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using System.Collections.Generic;

	public interface IRichText
	{
		IEnumerable<IRichTextElement> GetTextElements();
		int MaxTabCount { get; }
	}
}
