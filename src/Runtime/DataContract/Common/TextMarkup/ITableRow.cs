/*
 * A row has a background and exposes its cells as a sequence; columns are listed on the table, not
 * on the row.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using System.Collections.Generic;

	public interface ITableRow : IHasGetBackground
	{
		IEnumerable<ITableCell> GetCells();
	}
}
