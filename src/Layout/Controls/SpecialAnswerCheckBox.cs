using System;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

using IO = System.IO;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;

using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Controls
{
  /// <summary>
  /// SpecialAnswerCheckBox is used to put a special answer on a check box. 
  /// Only a closed question type can have a special answer.
  /// check boxes are for data bound special answers only
  /// </summary>
  public class SpecialAnswerCheckBox : SpecialAnswerControl
  {
    /// <summary>
    /// Gets the kind of this control.
    /// </summary>
    public override ControlKind Kind
    {
      get { return ControlKind.SpecialAnswerCheckBox; }
    }

    /// <summary>
    /// The background is not offered in the property grid for check boxes, but it is still created
    /// and kept.
    /// </summary>
    protected override Property CreateProperty(String name)
    {
      Property property = base.CreateProperty(name);
      if (name == BackgroundName)
      {
        property.ShowInPropertyGrid = false;
      }
      return property;
    }

    /// <summary>
    /// Default font for check box captions, without HTML tag support.
    /// </summary>
    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      return new StyleableFontDefinition(false);
    }
  }
}
