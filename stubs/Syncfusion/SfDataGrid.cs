// Stands in for Syncfusion's SfDataGrid for Xamarin.Android (Syncfusion.SfDataGrid): a grid view that keeps its
// columns, items source, style and selected row, and fires SelectionChanged when a row is picked with
// PerformSelect.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Syncfusion.SfDataGrid
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple,
        SingleDeselect,
    }

    public class GridColumn
    {
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
        public GravityFlags TextAlignment { get; set; }
    }

    public class GridTextColumn : GridColumn
    {
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems) { AddedItems = addedItems; RemovedItems = removedItems; }

        public IList<object> AddedItems { get; private set; }
        public IList<object> RemovedItems { get; private set; }
    }

    /// <summary>Colours of a grid; each one can be overridden.</summary>
    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() { return Color.Rgb(255, 255, 255); }
        public virtual Color GetHeaderForegroundColor() { return Color.Rgb(0, 0, 0); }
        public virtual Color GetAlternatingRowBackgroundColor() { return Color.Rgb(255, 255, 255); }
        public virtual Color GetSelectionBackgroundColor() { return Color.Rgb(0, 120, 215); }
        public virtual Color GetSelectionForegroundColor() { return Color.Rgb(255, 255, 255); }
        public virtual Color GetCaptionSummaryRowBackgroundColor() { return Color.Rgb(255, 255, 255); }
        public virtual Color GetCaptionSummaryRowForeGroundColor() { return Color.Rgb(0, 0, 0); }
        public virtual Color GetBordercolor() { return Color.Rgb(200, 200, 200); }
        public virtual int GetHeaderSortIndicatorDown() { return 0; }
        public virtual int GetHeaderSortIndicatorUp() { return 0; }
    }

    /// <summary>
    /// The grid: row 0 is the header, so the first data row has index 1 and -1 means nothing is selected.
    /// </summary>
    public class SfDataGrid : ViewGroup
    {
        public SfDataGrid(Context context) : base(context) { }

        public bool AllowSorting { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public DataGridStyle GridStyle { get; set; } = new DataGridStyle();
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public object ItemsSource { get; set; }
        public Collection<GridColumn> Columns { get; } = new Collection<GridColumn>();
        public int SelectedIndex { get; set; } = -1;

        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        /// <summary>Picks a row as a tap would.</summary>
        public void PerformSelect(int rowIndex)
        {
            SelectedIndex = rowIndex;
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(new List<object>(), new List<object>()));
        }
    }
}
