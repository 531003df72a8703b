/*
 * Serializable table contract with a TableColumn2 column list, a TableRow3 row list, a Brush2
 * background, border, grid and margin. The Get methods expose these as ITable interface types.
 * Maximize overrides the base element's version and forwards to every row's Maximize.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
  public class Table3 : RichTextElement3, ITable
  {

    [DataMember]
    public List<TableColumn2> Columns { get; set; }

    [DataMember]
    public List<TableRow3> Rows { get; set; }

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
    /// Returns the Rows list itself, not a copy, so edits through it change this table. A null Rows
    /// comes back as null.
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
    /// The table's own members are not changed. The work is done by each TableRow3's Maximize,
    /// called in list order.
    /// </summary>
    public override void Maximize()
    {

        // With a null Rows list nothing happens. With four rows Maximize is called four times.
        if (this.Rows != null)
        {
            foreach (TextMarkup.TableRow3 r in this.Rows)
            {
                r.Maximize();
            }
        }
    }

  }
}
