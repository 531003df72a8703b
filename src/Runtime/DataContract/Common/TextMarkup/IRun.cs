/*
 * A run exposes its font and its elements through getter methods, with no setters.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using System.Collections.Generic;
	using LayoutFormatInfo;

	public interface IRun
	{
		IFontInfo GetFont();
		IEnumerable<IRunElement> GetElements();
	}
}
