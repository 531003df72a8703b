/*
 * A column has a background and a settable width given as a GridUnit rather than a plain Unit.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using Layout.Types;

	public interface ITableColumn : IHasGetBackground
	{
		GridUnit Width { get; set; }
	}
}
