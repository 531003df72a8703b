/*
 * Stores a table's content and styling as a serializable data contract: column and row lists, a
 * Brush2 background, border, grid and margin. The Get methods satisfy ITable by returning the
 * stored members under interface types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
  public class Table2 : RichTextElement2, ITable
  {

    /// <summary>
    /// Holds TableColumn2 items, which GetColumns returns unchanged as ITableColumn values.
    /// </summary>
    [DataMember]
    public List<TableColumn2> Columns { get; set; }

    [DataMember]
    public List<TableRow2> Rows { get; set; }

    [DataMember]
    public Layout.Types.Brush2 Background { get; set; }

    [DataMember]
    public Layout.Types.Color BorderColor { get; set; }

    [DataMember]
    public Layout.Types.Thickness BorderWidth { get; set; }

    [DataMember]
    public Layout.Types.Color GridColor { get; set; }

    [DataMember]
    public int GridWidth { get; set; }

    [DataMember]
    public Layout.Types.GridType Grid { get; set; }

    [DataMember]
    public Layout.Types.Thickness Margin { get; set; }

    /// <summary>
    /// Returns the Rows list itself rather than a copy. Changes made through it affect this table,
    /// and a null Rows is passed on as null.
    /// </summary>
    public IEnumerable<TextMarkup.ITableRow> GetRows()
    {
      return this.Rows;
    }

    public IEnumerable<TextMarkup.ITableColumn> GetColumns()
    {
      return this.Columns;
    }
    /// <summary>
    /// The stored Brush2 goes out as an IBrush, so callers see only the interface.
    /// </summary>
    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }
  }
}
