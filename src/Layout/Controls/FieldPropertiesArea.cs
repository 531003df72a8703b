/*
 * A multi-placeholder control that adds no behavior and only reports FieldPropertiesArea.
 */
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldPropertiesArea : MultiPlaceholder
  {
    public override ControlKind Kind
    {
      get
      {
        return ControlKind.FieldPropertiesArea;
      }
    }
  }
}
