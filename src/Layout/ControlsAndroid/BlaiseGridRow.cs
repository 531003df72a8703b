/*
 * Row view inside a BlaiseDataGrid that keeps its row index and parent grid. It takes its
 * selection state from the parent's SelectedIndex, and its background colour setter colours each
 * child view.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseGridRow : RelativeLayout
    {
        private bool _isSelected = false;
        /// <summary>
        /// Stays -1 until the constructor sets it; compared with the parent's SelectedIndex.
        /// </summary>
        private int _rowIndex = -1;
        private BlaiseDataGrid _parent;

        /// <summary>
        /// Default Constructor 
        /// </summary>
        /// <param name="context">Android Context</param>
        public BlaiseGridRow(Context context, BlaiseDataGrid parent, int rowIndex)
            : base(context)
        {
            _parent = parent;
            _rowIndex = rowIndex;
        }

        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
        }

       public BlaiseDataGrid ParentGrid
       {
           get { return _parent; }
       }

        public bool IsSelected
        {
            // With SelectedIndex 2, only the row built with index 2 reports true; the parent must
            // not be null.
            get { return _parent.SelectedIndex == _rowIndex; }
            set
            {
                _isSelected = value;
            }
        }

        /// <summary>
        /// Colours every direct child and not the row's own background. It is declared without
        /// override, so calls made through a View reference reach the base method instead.
        /// </summary>
        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            for (int i = 0; i < ChildCount; i++)
            {
              GetChildAt(i).SetBackgroundColor(color);   
            }
          
        }

        public void SetLabelTextColor(Android.Graphics.Color color)
        {
        }
    }
}
