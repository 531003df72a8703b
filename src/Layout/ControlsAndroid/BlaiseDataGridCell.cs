/*
 * A grid text cell that keeps the row it belongs to, so a click on it can be traced back to that
 * row.
 */
using Android.Content;
using Android.Widget;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseDataGridCell : TextView
  {
      private BlaiseGridRow _parentRow;
      public BlaiseDataGridCell(Context context, BlaiseGridRow parentRow)
      : base(context)
    {
      _parentRow = parentRow;
    }

    public BlaiseGridRow ParentRow
    {
      get
      {
        return _parentRow;
      }
    }
  }
}
