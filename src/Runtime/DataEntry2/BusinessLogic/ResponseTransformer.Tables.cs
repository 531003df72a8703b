/*
 * Converts a layout-markup table into one of several parallel response contract shapes by walking
 * it from the top down. A table converter copies the table-level styling, then converts each row
 * and each column; each row converter converts its cells, and each cell hands its paragraphs to
 * the paragraph converter of the same name. Each shape has its own overloads sharing one method
 * name, and the C# compiler picks among them by parameter type, so a field added to one shape
 * usually means touching its table, row, column and cell overloads together. The Convert6 and
 * Convert5 families pass a font definition and horizontal alignment down to paragraph conversion
 * and never read a cell's SimpleText. No state is kept between calls: each call builds new lists
 * in source order.
 */
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using System.Collections.Generic;
using LayoutActions = PritaNor.Blaise.Layout.Actions;
using LayoutControls = PritaNor.Blaise.Layout.Controls;
using LayoutExpressions = PritaNor.Blaise.Layout.Expressions;
using LayoutRender = PritaNor.Blaise.Layout.RenderInformation;
using LayoutRules = PritaNor.Blaise.Layout.Rules;
using LayoutSet = PritaNor.Blaise.Layout.InstrumentDefinition;
using LayoutShared = PritaNor.Blaise.Layout.Shared;
using LayoutTextMarkup = PritaNor.Blaise.Layout.TextMarkup;
using LayoutTypes = PritaNor.Blaise.Layout.Types;
using TypeContracts = PritaNor.Blaise.Runtime.DataContract.Common.Values;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
  public static partial class ResponseTransformer
  {
    /// <summary>
    /// Extension entry point for the 201511 shape. Rows and columns are converted independently,
    /// each by the overload whose parameter type matches (TableRow or TableColumn), so the same
    /// name resolves to different methods inside this body.
    /// </summary>
    private static Table201511 Convert201511(this LayoutTextMarkup.Table table)
    {
      // GridWidth is assigned directly while every other styling value goes through TypesConvert,
      // so the two models share its type but not the types of the other properties.
      Table201511 result = new Table201511
        {
          Background = TypesConvert.Convert2(table.Background),
          BorderColor = TypesConvert.Convert(table.BorderColor),
          BorderWidth = TypesConvert.Convert(table.BorderWidth),
          Grid = TypesConvert.Convert(table.Grid),
          GridColor = TypesConvert.Convert(table.GridColor),
          GridWidth = table.GridWidth,
          Margin = TypesConvert.Convert(table.Margin)
        };

      // Rows are taken from the Rows property and keep their source order, so row n of the result
      // is row n of the source; an empty Rows gives an empty list, but a null one would throw in
      // the foreach.
      List<TableRow201511> rows = new List<TableRow201511>();
      foreach (LayoutTextMarkup.TableRow row in table.Rows)
      {
        rows.Add(Convert201511(row));
      }
      result.Rows = rows;

      // Columns come from GetColumns() rather than a property, and result.Columns is always a new
      // list, empty rather than null when no columns are returned.
      List<TableColumn201511> columns = new List<TableColumn201511>();
      foreach (LayoutTextMarkup.TableColumn column in table.GetColumns())
      {
        columns.Add(Convert201511(column));
      }
      result.Columns = columns;

      return result;
    }
    /// <summary>
    /// Same walk as Convert201511 but producing the 8 shape, so each row and column is routed to
    /// the TableRow8 and TableColumn8 overloads of Convert8.
    /// </summary>
    private static Table8 Convert8(this LayoutTextMarkup.Table table)
    {
      Table8 result = new Table8
      {
        Background = TypesConvert.Convert2(table.Background),
        BorderColor = TypesConvert.Convert(table.BorderColor),
        BorderWidth = TypesConvert.Convert(table.BorderWidth),
        Grid = TypesConvert.Convert(table.Grid),
        GridColor = TypesConvert.Convert(table.GridColor),
        GridWidth = table.GridWidth,
        Margin = TypesConvert.Convert(table.Margin)
      };

      List<TableRow8> rows = new List<TableRow8>();
      foreach (LayoutTextMarkup.TableRow row in table.Rows)
      {
        rows.Add(Convert8(row));
      }
      result.Rows = rows;

      List<TableColumn8> columns = new List<TableColumn8>();
      foreach (LayoutTextMarkup.TableColumn column in table.GetColumns())
      {
        columns.Add(Convert8(column));
      }
      result.Columns = columns;

      return result;
    }
    /// <summary>
    /// The 7 family produces Table3 with TableRow3 rows and TableCell3 cells, so its names and
    /// result types do not line up one to one.
    /// </summary>
    private static Table3 Convert7(this LayoutTextMarkup.Table table)
    {
      Table3 result = new Table3
      {
        Background = TypesConvert.Convert2(table.Background),
        BorderColor = TypesConvert.Convert(table.BorderColor),
        BorderWidth = TypesConvert.Convert(table.BorderWidth),
        Grid = TypesConvert.Convert(table.Grid),
        GridColor = TypesConvert.Convert(table.GridColor),
        GridWidth = table.GridWidth,
        Margin = TypesConvert.Convert(table.Margin)
      };

      List<TableRow3> rows = new List<TableRow3>();
      foreach (LayoutTextMarkup.TableRow row in table.Rows)
      {
        rows.Add(Convert7(row));
      }
      result.Rows = rows;

      // Table3 holds TableColumn2 elements, so column conversion reuses the Convert6 column
      // overload; a change to Convert6 columns therefore affects this shape as well.
      List<TableColumn2> columns = new List<TableColumn2>();
      foreach (LayoutTextMarkup.TableColumn column in table.GetColumns())
      {
        columns.Add(Convert6(column));
      }
      result.Columns = columns;

      return result;
    }
    /// <summary>
    /// The font definition and alignment are not applied to the table, rows or cells; they are only
    /// forwarded through Convert6 row and cell overloads to the paragraph conversion.
    /// </summary>
    private static Table2 Convert6(this LayoutTextMarkup.Table table, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      Table2 result = new Table2
        {
          Background = TypesConvert.Convert2(table.Background),
          BorderColor = TypesConvert.Convert(table.BorderColor),
          BorderWidth = TypesConvert.Convert(table.BorderWidth),
          Grid = TypesConvert.Convert(table.Grid),
          GridColor = TypesConvert.Convert(table.GridColor),
          GridWidth = table.GridWidth,
          Margin = TypesConvert.Convert(table.Margin)
        };

      List<TableRow2> rows = new List<TableRow2>();
      foreach (LayoutTextMarkup.TableRow row in table.Rows)
      {
        // Passing the same fontDefinition and alignment to every row gives each paragraph in the
        // table the same defaults, whatever its row or cell.
        rows.Add(Convert6(row, fontDefinition, alignment));
      }
      result.Rows = rows;

      List<TableColumn2> columns = new List<TableColumn2>();
      foreach (LayoutTextMarkup.TableColumn column in table.GetColumns())
      {
        columns.Add(Convert6(column));
      }
      result.Columns = columns;

      return result;
    }
    /// <summary>
    /// Unlike the other table converters, Background here uses TypesConvert.Convert rather than
    /// Convert2, matching the Table, TableRow, TableColumn and TableCell shapes, which also use
    /// Convert for Background.
    /// </summary>
    private static Table Convert5(this LayoutTextMarkup.Table table, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      Table result = new Table
      {
        Background = TypesConvert.Convert(table.Background),
        BorderColor = TypesConvert.Convert(table.BorderColor),
        BorderWidth = TypesConvert.Convert(table.BorderWidth),
        Grid = TypesConvert.Convert(table.Grid),
        GridColor = TypesConvert.Convert(table.GridColor),
        GridWidth = table.GridWidth,
        Margin = TypesConvert.Convert(table.Margin)
      };

      List<TableRow> rows = new List<TableRow>();
      foreach (LayoutTextMarkup.TableRow row in table.Rows)
      {
        rows.Add(Convert5(row, fontDefinition, alignment));
      }
      result.Rows = rows;

      List<TableColumn> columns = new List<TableColumn>();
      foreach (LayoutTextMarkup.TableColumn column in table.GetColumns())
      {
        // Resolves to the TableColumn overload of Convert5, the only column converter that maps
        // Background with Convert rather than Convert2.
        columns.Add(Convert5(column));
      }
      result.Columns = columns;

      return result;
    }

    /// <summary>
    /// The Convert201606 and Convert201603 column overloads are extension methods, while the other
    /// column converters are plain static methods called by overload resolution; all of them copy
    /// Width and Background only.
    /// </summary>
    private static TableColumn201606 Convert201606(this LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn201606
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert2(column.Background)
        };
    }
    private static TableColumn201603 Convert201603(this LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn201603
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert2(column.Background)
        };
    }
    /// <summary>
    /// Called from Convert201511 for a table; the column body matches the other Convert2-based
    /// column overloads and differs only in the result type.
    /// </summary>
    private static TableColumn201511 Convert201511(LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn201511
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert2(column.Background)
        };
    }
    private static TableColumn8 Convert8(LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn8
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert2(column.Background)
        };
    }
    private static TableColumn2 Convert6(LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn2
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert2(column.Background)
        };
    }
    /// <summary>
    /// Background is mapped with Convert, keeping the column shape consistent with Convert5 tables,
    /// rows and cells.
    /// </summary>
    private static TableColumn Convert5(LayoutTextMarkup.TableColumn column)
    {
      return new TableColumn
        {
          Width = TypesConvert.Convert(column.Width),
          Background = TypesConvert.Convert(column.Background)
        };
    }

    /// <summary>
    /// Each row converter copies only the row Background, then converts its cells in source order
    /// into a new, never null, Cells list.
    /// </summary>
    private static TableRow201606 Convert201606(this LayoutTextMarkup.TableRow row)
    {
      TableRow201606 result = new TableRow201606 { Background = TypesConvert.Convert2(row.Background) };

      // Cell order is kept, so the source cell positions match the result; a null Cells collection
      // would throw here.
      List<TableCell201606> cells = new List<TableCell201606>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert201606(cell));
      }
      result.Cells = cells;

      return result;
    }
    private static TableRow201603 Convert201603(this LayoutTextMarkup.TableRow row)
    {
      TableRow201603 result = new TableRow201603 { Background = TypesConvert.Convert2(row.Background) };

      List<TableCell201603> cells = new List<TableCell201603>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert201603(cell));
      }
      result.Cells = cells;

      return result;
    }
    /// <summary>
    /// Resolved by parameter type from the 201511 table converter; the cells go through the
    /// TableCell overload of Convert201511.
    /// </summary>
    private static TableRow201511 Convert201511(LayoutTextMarkup.TableRow row)
    {
      TableRow201511 result = new TableRow201511 { Background = TypesConvert.Convert2(row.Background) };

      List<TableCell201511> cells = new List<TableCell201511>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert201511(cell));
      }
      result.Cells = cells;

      return result;
    }
    private static TableRow8 Convert8(LayoutTextMarkup.TableRow row)
    {
      TableRow8 result = new TableRow8 { Background = TypesConvert.Convert2(row.Background) };

      List<TableCell8> cells = new List<TableCell8>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert8(cell));
      }
      result.Cells = cells;

      return result;
    }
    /// <summary>
    /// Produces TableRow3 for the Table3 built by the table-level Convert7, with TableCell3 cells
    /// from the cell overload of Convert7.
    /// </summary>
    private static TableRow3 Convert7(LayoutTextMarkup.TableRow row)
    {
      TableRow3 result = new TableRow3 { Background = TypesConvert.Convert2(row.Background) };

      List<TableCell3> cells = new List<TableCell3>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert7(cell));
      }
      result.Cells = cells;

      return result;
    }
    /// <summary>
    /// Forwards fontDefinition and alignment unchanged to each cell, which in turn forwards them to
    /// its paragraphs.
    /// </summary>
    private static TableRow2 Convert6(LayoutTextMarkup.TableRow row, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      TableRow2 result = new TableRow2 { Background = TypesConvert.Convert2(row.Background) };

      List<TableCell2> cells = new List<TableCell2>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert6(cell, fontDefinition, alignment));
      }
      result.Cells = cells;

      return result;
    }
    /// <summary>
    /// Background uses Convert rather than Convert2, like the other parts of the Convert5 family.
    /// </summary>
    private static TableRow Convert5(LayoutTextMarkup.TableRow row, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      TableRow result = new TableRow { Background = TypesConvert.Convert(row.Background) };

      List<TableCell> cells = new List<TableCell>();
      foreach (LayoutTextMarkup.TableCell cell in row.Cells)
      {
        cells.Add(Convert5(cell, fontDefinition, alignment));
      }
      result.Cells = cells;

      return result;
    }

    /// <summary>
    /// Copies the styling and layout values, then fills either SimpleText or Paragraphs, never
    /// both. ColSpan, RowSpan and ColumnIndex are copied as they stand; because rows and columns
    /// keep source order, these positional values refer to the converted lists just as they did to
    /// the source.
    /// </summary>
    private static TableCell201606 Convert201606(LayoutTextMarkup.TableCell cell)
    {
      TableCell201606 result = new TableCell201606
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      // A cell with SimpleText "Yes" gets SimpleText = "Yes" and its Paragraphs are left as the
      // object initializer set them, unassigned here; a null or empty SimpleText falls through to
      // the paragraph branch.
      if (!string.IsNullOrEmpty(cell.SimpleText))
      {
        result.SimpleText = cell.SimpleText;
      }
      else
      {
        // Only reached without simple text; each paragraph is converted by the Convert201606
        // overload that takes a paragraph, in source order.
        List<Paragraph201606> paragraphs = new List<Paragraph201606>();
        foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
        {
          paragraphs.Add(Convert201606(paragraph));
        }
        result.Paragraphs = paragraphs;
      }

      return result;
    }
    /// <summary>
    /// Same either-or rule as the 201606 cell: non-empty SimpleText wins and Paragraphs are not
    /// built.
    /// </summary>
    private static TableCell201603 Convert201603(LayoutTextMarkup.TableCell cell)
    {
      TableCell201603 result = new TableCell201603
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      if (!string.IsNullOrEmpty(cell.SimpleText))
      {
        result.SimpleText = cell.SimpleText;
      }
      else
      {
        List<Paragraph201603> paragraphs = new List<Paragraph201603>();
        foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
        {
          paragraphs.Add(Convert201603(paragraph));
        }
        result.Paragraphs = paragraphs;
      }

      return result;
    }
    /// <summary>
    /// Same either-or rule between SimpleText and Paragraphs, producing Paragraph201511 items when
    /// there is no simple text.
    /// </summary>
    private static TableCell201511 Convert201511(LayoutTextMarkup.TableCell cell)
    {
      TableCell201511 result = new TableCell201511
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      if (!string.IsNullOrEmpty(cell.SimpleText))
      {
        result.SimpleText = cell.SimpleText;
      }
      else
      {
        List<Paragraph201511> paragraphs = new List<Paragraph201511>();
        foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
        {
          paragraphs.Add(Convert201511(paragraph));
        }
        result.Paragraphs = paragraphs;
      }

      return result;
    }
    /// <summary>
    /// Same either-or rule between SimpleText and Paragraphs, producing Paragraph8 items.
    /// </summary>
    private static TableCell8 Convert8(LayoutTextMarkup.TableCell cell)
    {
      TableCell8 result = new TableCell8
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      if (!string.IsNullOrEmpty(cell.SimpleText))
      {
        result.SimpleText = cell.SimpleText;
      }
      else
      {
        List<Paragraph8> paragraphs = new List<Paragraph8>();
        foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
        {
          paragraphs.Add(Convert8(paragraph));
        }
        result.Paragraphs = paragraphs;
      }

      return result;
    }
    /// <summary>
    /// Same either-or rule, but the paragraph items are Paragraph7 while the cell type is
    /// TableCell3, following the mixed naming of the 7 family.
    /// </summary>
    private static TableCell3 Convert7(LayoutTextMarkup.TableCell cell)
    {
      TableCell3 result = new TableCell3
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      if (!string.IsNullOrEmpty(cell.SimpleText))
      {
        result.SimpleText = cell.SimpleText;
      }
      else
      {
        List<Paragraph7> paragraphs = new List<Paragraph7>();
        foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
        {
          paragraphs.Add(Convert7(paragraph));
        }
        result.Paragraphs = paragraphs;
      }

      return result;
    }
    /// <summary>
    /// Unlike the cells above, SimpleText is never read: Paragraphs is always built, so text held
    /// only in SimpleText is not carried into TableCell2.
    /// </summary>
    private static TableCell2 Convert6(LayoutTextMarkup.TableCell cell, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      TableCell2 result = new TableCell2
        {
          Background = TypesConvert.Convert2(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      // Every paragraph gets the same fontDefinition and alignment passed down from the table; an
      // empty Paragraphs gives an empty list rather than null.
      List<Paragraph6> paragraphs = new List<Paragraph6>();
      foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
      {
        paragraphs.Add(Convert6(paragraph, fontDefinition, alignment));
      }
      result.Paragraphs = paragraphs;

      return result;
    }
    /// <summary>
    /// Background uses Convert as elsewhere in the Convert5 family, and like Convert6 this cell
    /// ignores SimpleText and always converts paragraphs.
    /// </summary>
    private static TableCell Convert5(LayoutTextMarkup.TableCell cell, LayoutTypes.StyleableFontDefinition fontDefinition, LayoutTypes.HorizontalAlignment alignment)
    {
      TableCell result = new TableCell
        {
          Background = TypesConvert.Convert(cell.Background),
          BorderColor = TypesConvert.Convert(cell.BorderColor),
          BorderWidth = TypesConvert.Convert(cell.BorderWidth),

          ColSpan = cell.ColSpan,
          RowSpan = cell.RowSpan,
          ColumnIndex = cell.ColumnIndex,
          Margin = TypesConvert.Convert(cell.Margin),
          VerticalTextAlignment = TypesConvert.Convert(cell.VerticalTextAlignment)
        };

      // Paragraphs are converted in source order with the table-wide font and alignment, and the
      // resulting list is assigned even when it is empty.
      List<Paragraph5> paragraphs = new List<Paragraph5>();
      foreach (LayoutTextMarkup.Paragraph paragraph in cell.Paragraphs)
      {
        paragraphs.Add(Convert5(paragraph, fontDefinition, alignment));
      }
      result.Paragraphs = paragraphs;

      return result;
    }
  }
}
