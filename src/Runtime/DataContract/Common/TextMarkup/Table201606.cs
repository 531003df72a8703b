/*
 * Serializable table contract with row and column lists, a Brush2 background, border, grid and
 * margin as data members. ITable is satisfied by the Get methods, which return those members under
 * interface types. Maximize overrides the base version and forwards to each row's Maximize in list
 * order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  [DataContract(Namespace = "http://www.blaise.com/common/2016/06")]
  public class Table201606 : RichTextElement201606, ITable
  {

    [DataMember]
    public List<TableColumn201606> Columns { get; set; }

    [DataMember]
    public List<TableRow201606> Rows { get; set; }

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
    /// The list object stored in Rows is returned directly. Callers share it, and a null Rows gives
    /// null.
    /// </summary>
    public IEnumerable<TextMarkup.ITableRow> GetRows()
    {
      return this.Rows;
    }

    public IEnumerable<TextMarkup.ITableColumn> GetColumns()
    {
      return this.Columns;
    }
    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }

    /// <summary>
    /// Leaves columns and all styling members untouched. Only the rows' own Maximize calls can
    /// change anything.
    /// </summary>
    public override void Maximize()
    {

        // This guard keeps a table without a Rows list from throwing. Empty and null lists both
        // lead to no calls.
        if (this.Rows != null)
        {
            foreach (TextMarkup.TableRow201606 r in this.Rows)
            {
                r.Maximize();
            }
        }
    }
  }
}
