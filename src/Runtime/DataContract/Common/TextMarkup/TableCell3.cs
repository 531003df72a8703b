/*
 * Serializable table cell contract whose text is supplied either as a Paragraphs list or as a
 * single SimpleText string, alongside spans, column index, background, border, margin and vertical
 * alignment. Maximize converts a non-empty SimpleText into one paragraph and then maximizes every
 * paragraph, so GetParagraphs shows the content afterwards.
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
  [DataContract(Namespace = "http://www.blaise.com/common/2014/12")]
  public class TableCell3 : ITableCell, IHasSimpleText, IHasMaximize
  {

    [DataMember]
    public List<Paragraph7> Paragraphs { get; set; }

    /// <summary>
    /// The list itself is returned, not a copy. It can be null before Maximize even when SimpleText
    /// is set.
    /// </summary>
    public IEnumerable<TextMarkup.IParagraph> GetParagraphs()
    {
      return Paragraphs;
    }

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

    [DataMember]
    public Int32 ColumnIndex { get; set; }


    [DataMember]
    public Layout.Types.Thickness Margin { get; set; }

    [DataMember]
    public Layout.Types.VerticalAlignment VerticalTextAlignment { get; set; }

    [DataMember]
    public String SimpleText { get; set; }


    public Layout.Types.IBrush GetBackground()
    {
      return this.Background;
    }
    /// <summary>
    /// SimpleText is not cleared, so calling this again rebuilds Paragraphs from it.
    /// </summary>
    public void Maximize()
    {
        // Non-empty SimpleText replaces any stored paragraphs. For example, SimpleText "Total"
        // with four paragraphs leaves one paragraph holding "Total". Null or empty text changes
        // nothing.
        if (!String.IsNullOrEmpty(SimpleText))
        {
            this.Paragraphs = new List<Paragraph7>();
            TextMarkup.Paragraph7 p = new Paragraph7();
            p.SimpleText = SimpleText;
            this.Paragraphs.Add(p);
        }

        // This runs after the replacement so the created paragraph is also maximized. A null list
        // is skipped.
        if (this.Paragraphs != null)
        {
            foreach (Paragraph7 p in this.Paragraphs)
            {
                p.Maximize();
            }
        }

    }

  }
}
