namespace PritaNor.Blaise.Layout.Controls
{
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;


/// <summary>The <see cref="SpecialAnswerRadioButton"/> control is a kind of radio button.</summary>
/// <seealso cref="PritaNor.Blaise.Layout.Controls.SpecialAnswerControl">SpecialAnswerControl</seealso>
public class SpecialAnswerRadioButton : SpecialAnswerControl
{
	/// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
	public override ControlKind Kind { get { return ControlKind.SpecialAnswerRadioButton; } }

  protected override Property CreateProperty(string name)
  {
    Property property = base.CreateProperty(name);

    // Background stays on the control but is hidden in the property grid for this radio button.
    if (name == SpecialAnswerRadioButton.BackgroundName)
    {
      property.ShowInPropertyGrid = false;
    }

    return property;
  }

	/// <summary>Gets a StyleableFontDefinition with default values.</summary>
	/// <returns>The StyleableFontDefinition containing the default values.</returns>
	public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
	{
		// Passing false gives a font definition with its default values.
		return new StyleableFontDefinition(false);
	}
}
}
