/*
 * A multi-placeholder control that adds no behavior and only reports
 * FieldPropertiesAnswerListArea.
 */
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldPropertiesAnswerListArea : MultiPlaceholder
  {
    public override ControlKind Kind
    {
      get
      {
        return ControlKind.FieldPropertiesAnswerListArea;
      }
    }
  }
}
