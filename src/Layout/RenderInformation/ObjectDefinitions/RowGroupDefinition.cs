using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  /// <summary>
  /// A row group is like a grid with some similarities to a table element.
  /// Blaise sometimes uses row groups to represent table constructs (single
  /// element of array field with one grid per row).
  /// </summary>
  public class RowGroupDefinition : GroupDefinition
  {
    bool _isTableRow;

    public RowGroupDefinition()
    {
      // New row groups count as table rows unless the XML says otherwise.
      IsTableRow = true;
    }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.RowGroup; } }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsTableRow
    {
      get { return _isTableRow; }
      set { _isTableRow = value; }
    }


  }
}
