/*
 * Serializable table contract with row and column lists, a Brush2 background, border, grid and
 * margin as data members. The Get methods present these through the ITable interface types.
 * Maximize overrides the base element's version and passes the call to each row in list order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  [DataContract(Namespace = "http://www.blaise.com/common/2015/06")]
  public class Table8 : RichTextElement8, ITable
  {

    [DataMember]
    public List<TableColumn8> Columns { get; set; }

    [DataMember]
    public List<TableRow8> Rows { get; set; }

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
    /// The Rows list object is returned directly, so changes through it reach this table. A null
    /// list is passed on as null.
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
    /// Returns the stored Brush2 as an IBrush. The value is null when no background was set.
    /// </summary>
    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }

    /// <summary>
    /// Only the rows are touched. The table's columns and styling values stay as they were.
    /// </summary>
    public override void Maximize()
    {

        // A table whose Rows is null returns without error, and an empty list also makes no calls.
        if (this.Rows != null)
        {
            foreach (TextMarkup.TableRow8 r in this.Rows)
            {
                r.Maximize();
            }
        }
    }
  }
}
