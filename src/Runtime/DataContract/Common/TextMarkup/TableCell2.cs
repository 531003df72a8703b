/*
 * Serializable table cell contract holding paragraphs, spans, a column index, a Brush2 background,
 * border, margin and vertical alignment. Its two Get methods return stored members under the
 * interface types ITableCell requires.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
  [DataContract(Namespace = "http://www.blaise.com/common/2014/09")]
  public class TableCell2 : ITableCell
  {

    [DataMember]
    public List<Paragraph6> Paragraphs { get; set; }

    /// <summary>
    /// The Paragraphs list object is returned directly, so callers share it. A null list comes back
    /// as null.
    /// </summary>
    public IEnumerable<TextMarkup.IParagraph> GetParagraphs()
    {
      return Paragraphs;
    }

    /// <summary>
    /// No range check is made here. Zero or negative values are stored unchanged.
    /// </summary>
    [DataMember]
    public Int32 RowSpan { get; set; }

    [DataMember]
    public Int32 ColSpan { get; set; }

    [DataMember]
    public Layout.Types.Brush2 Background { get; set; }

    [DataMember]
    public Layout.Types.Color BorderColor { get; set; }

    [DataMember]
    public Layout.Types.Thickness BorderWidth { get; set; }

    /// <summary>
    /// Taken as given. Nothing here ties it to a real column.
    /// </summary>
    [DataMember]
    public Int32 ColumnIndex { get; set; }


    [DataMember]
    public Layout.Types.Thickness Margin { get; set; }

    [DataMember]
    public Layout.Types.VerticalAlignment VerticalTextAlignment { get; set; }


    /// <summary>
    /// Returns the Brush2 as an IBrush, which is null when no background was set.
    /// </summary>
    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }

    

  }
}
