/*
 * A table is itself a rich-text element with a background. It exposes its rows and its columns as
 * separate sequences, alongside settable margin, border and grid styling.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using System.Collections.Generic;
	using Layout.Types;

	public interface ITable : IRichTextElement, IHasGetBackground
	{
		IEnumerable<ITableRow> GetRows();
		IEnumerable<ITableColumn> GetColumns();
		Thickness Margin { get; set; }
		Color BorderColor { get; set; }
		Thickness BorderWidth { get; set; }
		Color GridColor { get; set; }
		/// <summary>
		/// Grid width is a plain integer while border width is a Thickness, so one value cannot be
		/// copied into the other without conversion.
		/// </summary>
		int GridWidth { get; set; }
		GridType Grid { get; set; }
	}
}
