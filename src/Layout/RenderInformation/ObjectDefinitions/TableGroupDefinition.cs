/*
 * Table group whose rows are its route items; its column headers come from a
 * ColumnHeaderEnumerable wrapped around the table.
 */
using PritaNor.Blaise.Layout.Shared;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  /// <summary>
  /// A TableGroup is generated for top level array fields.
  /// </summary>
  public class TableGroupDefinition : GroupDefinition
  {
    public TableGroupDefinition()
    {
    }

    /// <summary>
    /// A new wrapper is created on every read.
    /// </summary>
    public IRouteItemDefinitionCollection ColumnHeaders { get { return new ColumnHeaderEnumerable(this); } }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public IEnumerable<RouteItemDefinition> RowHeaders { get { return RouteItems; } }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.TableGroup; } }
  }
}
