/*
 * Wraps a grid measurement object in a scrolling Android view, so the layout engine can measure,
 * create and refresh it like any other control. The view also stores the grid line settings it
 * reports. The constructor builds the MeasuredGrid with this view as its native counterpart.
 * CreateView and RefreshView first run the shared Helper step on the grid and then the grid's own
 * step. Capability properties answer by runtime type checks, and the grid line queries report
 * whatever the three settable properties hold.
 */
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaisePanel : ScrollView, IHasMeasuredControl, ICalculatesSize, IHasGridLinesDefined
    {
        /// <summary>
        /// The grid is returned by both MeasuredControl and MeasuredGrid, so replacing it through
        /// the setter changes what both return.
        /// </summary>
        protected MeasuredGrid _base;
        private PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType _gridType;
        private PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color _gridLineColor;
        private int _gridLineWidth;

        public BlaisePanel(Context context, IBaseControl baseControl, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool)
            : base(context)
        {
            // The column and row pools are passed straight through, and the three trailing
            // arguments are passed as null.
            _base = new MeasuredGrid(baseControl, this, columnPool, rowPool, null, null, null);
        }

        public IMeasuredControl MeasuredControl
        {
            get
            {
                return this._base;
            }
            set
            {
                // Any value that is not a MeasuredGrid, including null, leaves _base null rather
                // than keeping the previous grid.
                this._base = null;
                if (value is MeasuredGrid)
                    this._base = value as MeasuredGrid;
            }
        }

        public void CreateView()
        {
            // Helper runs before the grid's own CreateView, and RefreshView keeps the same order.
            Helper.CreateView(this._base);
            this._base.CreateView();
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(this._base);
            this._base.RefreshView();
        }

        internal bool ParentIsPanel
        {
            get
            {
                // True when this view is nested directly inside another view that takes part in
                // measurement.
                return Parent != null && Parent is IMeasuredControl;
            }
        }

        public MeasuredGrid MeasuredGrid
        {
            get
            {
                return this._base;
            }
        }

        /// <summary>
        /// Always reports a zero size, whatever space is available.
        /// </summary>
        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight) {
            float width = 0;
            float height = 0;
            return new SizeF(width, height);
        }

        public ICalculatesTextSize CalculatesTextSize
        {
            get
            {
                // Each 'as' cast checks the runtime type, so these accessors return this view only
                // when its actual type implements the interface, and null otherwise.
                return this as ICalculatesTextSize;
            }
        }

        public IHasDataField HasDataField
        {
            get
            {
                return this as IHasDataField;
            }
        }

        public IHasFontInfo HasFontInfo
        {
            get
            {
                return this as IHasFontInfo;
            }
        }

        public IHasSizeConstraints HasSizeConstraints
        {
            get
            {
                return this as IHasSizeConstraints;
            }
        }

        public IContainsRichText ContainsRichText
        {
            get
            {
                return this as IContainsRichText;
            }
        }

        public IHasGetDataValueObject HasGetDataValueObject
        {
            get
            {
                // Unlike the cast-based accessors above, this one is null for every panel,
                // subclasses included.
                return null;
            }
        }

        public bool GridLinesDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType gridLines)
        {
            // All three queries return true whether or not the matching property was ever set, so
            // a panel whose properties were never set reports each field's default value.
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

        public PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType GridType
        {
            get
            {
                return this._gridType;
            }
            set
            {
                this._gridType = value;
            }
        }

        public Runtime.DataContract.Layout.Types.Color GridLineColor
        {
            get
            {
                return this._gridLineColor;
            }
            set
            {
                this._gridLineColor = value;
            }
        }

        public int GridLineWidth
        {
            get
            {
                return this._gridLineWidth;
            }
            set
            {
                this._gridLineWidth = value;
            }
        }
    }
}
