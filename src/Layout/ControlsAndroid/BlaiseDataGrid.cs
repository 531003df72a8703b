/*
 * A scrollable grid that shows a search result as a header row of field names followed by one row
 * per data row, and raises SelectRecord with the field names and that row's values when a data
 * cell is clicked. Column widths are measured first from the header and cell texts; every cell is
 * then placed in one RelativeLayout by left and top margins, with each row 25 pixels high. Rows
 * are found again by walking the result's DataRows in order, so row indices must match that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Shared.App;
using Convert = System.Convert;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
  public class BlaiseDataGrid : ScrollView
  {    
    public event EventHandler<SelectRecordEventArgs> SelectRecord;       
    private ISearchResult _searchResult;
    private List<int> _columnWidths;
    /// <summary>
    /// Number of data rows, counted while column widths are measured.
    /// </summary>
    private int _dataRowCount;

    private List<BlaiseGridRow> _dataRows;
    private static Color headerTextColor = Color.Black;
    private static Color itemTextColor = Color.Blue;
    private int _selectedIndex = -1;
    private bool _showHeader = true;

    public BlaiseDataGrid(Context context, ISearchResult searchResult) : base(context)
    {
      this._searchResult = searchResult;
      // Without a result or field names no view is built and RowCount stays 0.
      if (null != _searchResult && null != _searchResult.FieldNames)
      {
        CreateResultGrid();
      }
    }

    public int RowCount
    {
      get
      {
        return _dataRowCount;
      }
    }

    public int GetTotalWidth()
    {
      int width = 0;
      if (null != _columnWidths)
      {
        foreach (int columnWidth in _columnWidths)
        {
          width += columnWidth;
        }
      }
      return width;
    }

    public int GetTotalHeight()
    {
      // Header row plus data rows at 25 each, plus 10: e.g. 4 data rows give 5 * 25 + 10 = 135.
      return (_showHeader ? ((_dataRowCount + 1) * 25) : (_dataRowCount * 25)) + 10;
    }

    private void CreateResultGrid()
    {
      RelativeLayout mainLayout = new RelativeLayout(this.Context);
      RelativeLayout.LayoutParams layoutParams = null;
      if (null != _searchResult)
      {
        _dataRows = new List<BlaiseGridRow>();
        DetermineColumnWidths();

        List<TextView> headerCells = new List<TextView>();
        int index = 0;
        int leftMargin = 0;
        int topMargin = 0;

        // The header row gets index -1, so GetDataRow finds no data row for it; its cells also get
        // no click handler.
        BlaiseGridRow headerRow = new BlaiseGridRow(this.Context, this, -1);

        foreach (var fieldName in _searchResult.FieldNames)
        {
          BlaiseDataGridCell header = new BlaiseDataGridCell(this.Context, headerRow);
          header.Text = fieldName; ;
          // Header cells use the measured column width, so header and data columns line up.
          layoutParams = new RelativeLayout.LayoutParams(_columnWidths[index], 25);
          layoutParams.LeftMargin = leftMargin;
          layoutParams.TopMargin = topMargin;
          header.LayoutParameters = layoutParams;
          headerRow.AddView(header);
          leftMargin += _columnWidths[index];
          index++;
        }
        topMargin += 25;

        layoutParams = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        headerRow.LayoutParameters = layoutParams;
        mainLayout.AddView(headerRow);

        var rowIndex = 0;
        foreach (var dataRow in _searchResult.DataRows)
        {
          index = 0;
          leftMargin = 0;
          BlaiseGridRow gridRow = new BlaiseGridRow(this.Context, this, rowIndex);

          foreach (IDataValue dataValue in dataRow)
          {

            BlaiseDataGridCell table_cell = new BlaiseDataGridCell(this.Context, gridRow);
            table_cell.Text = AndroidConverter.GetText(dataValue);
            table_cell.Tag = rowIndex;
            table_cell.Click += new System.EventHandler(HandleClick);

            layoutParams = new RelativeLayout.LayoutParams(_columnWidths[index], 25);
            layoutParams.LeftMargin = leftMargin;
            // Cells are positioned absolutely: leftMargin is the sum of earlier column widths and
            // topMargin grows by 25 per row, starting below the header.
            layoutParams.TopMargin = topMargin;
            table_cell.LayoutParameters = layoutParams;
            gridRow.AddView(table_cell);
            leftMargin += _columnWidths[index];
            index++;

          }
          gridRow.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
          mainLayout.AddView(gridRow);
          _dataRows.Add(gridRow);
          topMargin += 25;
          rowIndex++;
        }
      }

      mainLayout.LayoutParameters = new FrameLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
      this.AddView(mainLayout);
    }

    private void HandleClick(object sender, EventArgs e)
    {
      if (sender is BlaiseDataGridCell)
      {
        // A cell without a parent row, or no SelectRecord subscriber, ends the click without
        // raising anything.
        if (null != (sender as BlaiseDataGridCell).ParentRow)
        {
          if (null != SelectRecord)
          {
            var dataRow = GetDataRow((sender as BlaiseDataGridCell).ParentRow.RowIndex);
            if (null != dataRow)
            {
              List<IDataValue> dv = new List<IDataValue>();
              foreach (IDataValue dataValue in dataRow)
              {
                dv.Add(dataValue);
              }
              SelectRecordEventArgs sra = new SelectRecordEventArgs();
              sra.FieldNames = _searchResult.FieldNames;
              sra.Values = dv;
              // Values are gathered into a new list, so the args do not hold the row object
              // itself.
              SelectRecord(this, sra);
            }
          }
        }
      }
    }

    private void DetermineColumnWidths()
    {
      _columnWidths = new List<int>();
      TextView sizeTextView = new TextView(this.Context);
      foreach (var fieldName in _searchResult.FieldNames)
      {
        // Starting width per column is its header text width plus 15, or 20 when the header is
        // hidden.
        _columnWidths.Add(_showHeader ? (Convert.ToInt32(AndroidConverter.CalculateStringSize(sizeTextView.TextSize, sizeTextView.Typeface, fieldName).Width) + 15) : 20);
      }
      _dataRowCount = 0;
      foreach (var dataRow in _searchResult.DataRows)
      {
        var columnCount = 0;
        foreach (IDataValue dataValue in dataRow)
        {
          string strValue = AndroidConverter.GetText(dataValue);
          // Each column widens to its widest value plus 15, an empty value counting as 15: e.g.
          // header 40 gives 55, and a 70-wide value then makes it 85. A row with more values than
          // field names indexes past the list and throws.
          _columnWidths[columnCount] = System.Math.Max(_columnWidths[columnCount], (string.IsNullOrEmpty(strValue) ? 15 : Convert.ToInt32(AndroidConverter.CalculateStringSize(sizeTextView.TextSize, sizeTextView.Typeface, strValue).Width) + 15));
          columnCount++;
        }
        _dataRowCount++;
      }
    }

    internal int SelectedIndex
    {
      get
      {
        return _selectedIndex;
      }
      set
      {
        _selectedIndex = value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    private IDataRow GetDataRow(int rowIndex)
    {
      IDataRow dataRow = null;
      int dataRowCount = 0;
      if (null != _searchResult)
      {
        // Linear walk in DataRows order; returns null when rowIndex is negative or beyond the last
        // row.
        foreach (var currentDataRow in _searchResult.DataRows)
        {
          if (dataRowCount == rowIndex)
          {
            dataRow = currentDataRow;
            break;
          }
          dataRowCount++;
        }
      }
      return dataRow;
    }
  }
}
