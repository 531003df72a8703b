using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
  #region special answer templates ***************

  /// <summary>
  /// SpecialAnswerColumnHeaderTemplate defines the appearance of the special answer header label within FieldDefinitions.
  /// </summary>
  public class SpecialAnswerColumnHeaderTemplate : FieldPartTemplate
  {
    /// <summary>
    /// Initializes a new instance of the SpecialAnswerColumnHeaderTemplate class.
    /// </summary>
    public SpecialAnswerColumnHeaderTemplate() : base(true) {}

    /// <summary>
    /// Gets the value for determining to what part of an object this template is applicable to.
    /// </summary>
    public override TemplateTarget AppliesTo 
    {
      get { return TemplateTarget.SpecialAnswerColumnHeader; }
     }

    /// <summary>
    /// Create a Blaise default item for a separate index
    /// </summary>
    public override void CreateBlaiseDefault(int index)
    {
      base.CreateBlaiseDefault(index);

      Panel panel = new Panel();
      // Only left and top borders are set, presumably so neighbouring headers share edges without
      // a double line.
      Thickness thickness = new Thickness() {Left = 1, Top = 1};
      panel.BorderWidth.SetTypedExplicit(thickness);

      Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
      Rows.TypedValue.Add(new Row(GridUnit.Undefined()));

      SpecialAnswerText specialAnswerTextLabel = new SpecialAnswerText();
      specialAnswerTextLabel.Name.SetTypedExplicit("SpecialAnswerText");
      // Auto width plus centred placement and centred text keeps the label in the middle of the
      // star column, whatever the caption length.
      specialAnswerTextLabel.Width.SetTypedExplicit(Unit.Auto());
      specialAnswerTextLabel.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);
      specialAnswerTextLabel.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Center);

      specialAnswerTextLabel.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Center);
      specialAnswerTextLabel.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);

      panel.Child = specialAnswerTextLabel;

      this.Items.Add(panel);
    }
  }

  #endregion special answer templates ***************
}
