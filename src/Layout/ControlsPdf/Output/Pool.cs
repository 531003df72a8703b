using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsPdf.Output
{
    /// <summary>
    /// This static class is mainly used in order to create a pool of objects in the existance of the flow renderer instance
    /// </summary>
    public static class Pool
    {
        /// <summary>
        /// The general Column pool
        /// </summary>
        public static Pool<MeasuredColumn> ColumnPool = new Pool<MeasuredColumn>(500, p => new MeasuredColumn(null));

        /// <summary>
        /// The general Row pool
        /// </summary>
        public static Pool<MeasuredRow> RowPool = new Pool<MeasuredRow>(500, p => new MeasuredRow(null));
    }
}
