/*
 * Two placeholder controls that add no behavior and differ only in the ControlKind they report.
 */
using PritaNor.Blaise.Layout.RenderInformation;
namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldArea : Placeholder
  {
    public override ControlKind Kind
    {
      get
      {
        return ControlKind.FieldArea;
      }
    }
  }
  public class FieldColumnHeaderArea : Placeholder
  {
    public override ControlKind Kind
    {
      get
      {
        return ControlKind.FieldColumnHeaderArea;
      }
    }
  }
}
