/*
 * A table cell holds its paragraphs and its own styling and alignment. RowSpan, ColSpan and
 * ColumnIndex are plain settable integers, so nothing in this contract keeps spans or indexes in
 * range or free of overlap.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
	using System.Collections.Generic;
	using Layout.Types;

	public interface ITableCell : IHasGetBackground
	{
		IEnumerable<IParagraph> GetParagraphs();
		int RowSpan { get; set; }
		int ColSpan { get; set; }
		Color BorderColor { get; set; }
		Thickness BorderWidth { get; set; }
		int ColumnIndex { get; set; }
		Thickness Margin { get; set; }
		VerticalAlignment VerticalTextAlignment { get; set; }
	}
}
