using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
  /// <summary>
  /// Template for the header drawn above a repeating group of question rows.
  /// </summary>
  public class FieldRowHeaderTemplate : AutomaticPagePartTemplate
  {
    public new const string ElementName = "FieldRowHeaderTemplate";

    #region Constructor

    public FieldRowHeaderTemplate() : this(false)
    {
    }

    /// <summary>
    /// Constructor used when creating the specific category template from Blaise
    /// </summary>
    /// <param name="createDefault"></param>
    public FieldRowHeaderTemplate(bool createDefault)
      : base(true, ControlRestrictionMode.None)
    {
      if (createDefault)
      {
        Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
        Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
      }
    }

    #endregion

    #region Overrides

    protected override void InitProperties()
    {
      base.InitProperties();

      //Design Properties
      DesignWidth.SetTypedExplicit(400);
      DesignHeight.SetTypedExplicit(50);
    }

    public override PritaNor.Blaise.Layout.Shared.TemplateTarget AppliesTo
    {
      get
      {
        // Only repeating targets use this header.
        return (Shared.TemplateTarget.FieldRowHeader);
      }
    }

    /// <summary>
    /// Must match the 400 set in InitProperties, or the default width would be serialized.
    /// </summary>
    public override bool ShouldSerializeDesignWidthProperty()
    {
      // Flag to ensure paste template works OK.
      return DesignWidth.TypedValue != 400;
    }

    public override bool ShouldSerializeDesignHeightProperty()
    {
      // Flag to ensure paste template works OK.
      return DesignHeight.TypedValue != 50;
    }

    protected override string DefaultDescription(int index)
    {
      return "Default Field Row Header Template";
    }

    public override void CreateBlaiseDefault(int index)
    {
      base.CreateBlaiseDefault(index);
      // add a panel with a top border holding the question text; this creates the header bar.
      var border = new Panel();
      // A 1-unit top border only, e.g. Top=1 with Left, Right and Bottom 0, gives a single line
      // above the header.
      border.BorderWidth.SetTypedExplicit(new Thickness() { Top = 1 });
      var firstItemText = new FieldText();
      // The "Question" role makes the text show the field's question text.
      firstItemText.RoleName.SetTypedExplicit("Question");
      border.Child = firstItemText;
      Items.Add(border);

      // header text items fill entire row
      Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
    }

    #endregion
  }
}
