using Android.Content;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// The grid of a table control; its rows are the grids of the table's row controls.
    /// </summary>
    public class TableControl : BlaiseGrid
    {
        public TableControl(Context context, IBaseControl baseControl,
            Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, RenderState state = null)
            : base(context, baseControl, columnPool, rowPool, state)
        {
        }
    }
}
