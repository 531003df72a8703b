/*
 * Declares a concrete text control that reports ControlKind.Label and offers a default styleable
 * font definition built with false.
 */
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
  public class Label : GeneralTextControl
  {
    public override ControlKind Kind
    {
      get { return ControlKind.Label; }
    }

    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      return new StyleableFontDefinition(false);
    }

    public Label()
      : base()
    {
    }
  }
}
