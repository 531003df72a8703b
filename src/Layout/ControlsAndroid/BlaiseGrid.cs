/*
 * Absolute layout that hosts the child views of a MeasuredGrid and draws its grid lines. The
 * constructor builds the MeasuredGrid around this view, the column and row pools, the render state
 * and the parent table control. CreateView and RefreshView run the shared Helper step first and
 * then the grid's own step. The grid-line query methods report the style, colour and width as
 * defined, using whatever GridType, GridLineColor and GridLineWidth last received, or the type
 * defaults.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System.Timers;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Grid control that lays out its child controls in rows and columns.
    /// </summary>
    public class BlaiseGrid : AbsoluteLayout, IHasMeasuredControl, ICalculatesSize, IHasGridLinesDefined
    {
        /// <summary>
        /// Holds the grid's layout state; both MeasuredControl and MeasuredGrid return it.
        /// </summary>
        protected MeasuredGrid _base;

        public BlaiseGrid(Context context, IBaseControl baseControl,
            Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, 
            RenderInformation.RenderState state = null, ITableControl parentTableControl = null)
        : base(context)
        {
            _base = new MeasuredGrid(baseControl, this, columnPool, rowPool, state, null, parentTableControl);
        }

        /// <summary>
        /// Returning false declines every touch here, so a touch that no child consumes goes back
        /// to the parent.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// The base layout draws first, and the grid lines are then drawn on the same canvas.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            //Draw gridlines behind all, 
            Helper.DrawGridLines(canvas, _base);
        }

        #region Interface IHasMeasuredControl

        public IMeasuredControl MeasuredControl
        {
            get { return _base; }
            // Assignments are ignored; the grid built in the constructor is kept.
            set { }
        }

        public virtual void CreateView()
        {
            // The shared Helper step runs before the measured grid's own CreateView, and
            // RefreshView keeps the same order.
            Helper.CreateView(_base);
            _base.CreateView();
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(_base);
            _base.RefreshView();
        }

        #endregion

        #region Interface ICalculatesSize

        /// <summary>
        /// Returns zero by zero whatever space is offered.
        /// </summary>
        public virtual System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;
            
            return new System.Drawing.SizeF(width, height);
        }

        /// <summary>
        /// All three ...Defined methods return true, so callers always take this grid's values,
        /// even if the values were never assigned (type defaults and width 0).
        /// </summary>
        public bool GridLinesDefined(out GridType gridLines)
        {
            gridLines = _gridType;
            return true;            
        }

        public bool GridLineColorDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color color)
        {
            color = _gridLineColor;
            return true;
        }

        public bool GridLineWidthDefined(out int width)
        {
            width = _gridLineWidth;
            return true;
        }

        /// <summary>
        /// Each of these properties returns this when the runtime type implements that measurement
        /// interface, and null otherwise.
        /// </summary>
        public PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize CalculatesTextSize
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.ICalculatesTextSize; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasDataField HasDataField
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasDataField; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject HasGetDataValueObject
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasGetDataValueObject; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasFontInfo HasFontInfo
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasFontInfo; }
        }

        public PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints HasSizeConstraints
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IHasSizeConstraints; }
        }

        public PritaNor.Blaise.Layout.Measurement.IContainsRichText ContainsRichText
        {
            get { return this as PritaNor.Blaise.Layout.Measurement.IContainsRichText; }
        }
       

        /// <summary>
        /// True only when the parent view also implements IMeasuredControl.
        /// </summary>
        internal bool ParentIsPanel
        {
            get
            {
                return Parent != null &&
                    Parent is IMeasuredControl;
            }
        }

        public MeasuredGrid MeasuredGrid
        {
            get { return _base; }
        }

        #endregion


        #region IHasGridLines Members

            private GridType _gridType;
            private PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color _gridLineColor;
            private int _gridLineWidth;
            public GridType GridType
            {
                get
                {
                    return _gridType;
                }
                set
                {
                    _gridType = value;
                }
            }
            public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color GridLineColor
            {
                get
                {
                    return _gridLineColor;
                }
                set
                {
                    _gridLineColor = value;
                }
            }

            public int GridLineWidth
            {
                get
                {
                    return _gridLineWidth;
                }
                set
                {
                    _gridLineWidth = value;
                }
            }

        #endregion
    }
}
