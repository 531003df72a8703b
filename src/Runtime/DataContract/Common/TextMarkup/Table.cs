/*
 * Holds a table's content and styling as a serializable data contract: rows, columns, background
 * brush, border, grid and margin. The three Get methods expose the rows, columns and background
 * through the interface types required by ITable.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;



namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  /// <summary>
  /// Only members marked DataMember are serialized, so the Get methods never appear in the
  /// serialized form.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/common/2014/06")]
  public class Table : RichTextElement, ITable
  {

    [DataMember]
    public List<TableColumn> Columns { get; set; }

    [DataMember]
    public List<TableRow> Rows { get; set; }

    [DataMember]
    public Layout.Types.Brush Background { get; set; }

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
    /// Returns the Rows list itself, typed as ITableRow items. No copy is made, so later changes
    /// show through, and a null Rows gives null.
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
    /// Hands back the stored Brush as an IBrush. The value is null if none was set.
    /// </summary>
    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }
  }
}
