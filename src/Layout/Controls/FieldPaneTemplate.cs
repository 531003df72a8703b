/*
 * A template for field panes with four built-in variants, chosen by an index shared by
 * DefaultName, DefaultDescription and CreateBlaiseDefault: 1 table, 2 radio button list, 3 other
 * category, and anything else default. CreateBlaiseDefault builds a root grid, named RootGrid,
 * holding an error row and a data value area, plus the field text for the default variant. The
 * radio list variant instead adds only a data value area restricted to category fields. Layout
 * parameters on the template are forwarded to the root grid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;


namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldPaneTemplate : AutomaticPagePartTemplate
  {
    public new const string ElementName = "FieldPaneTemplate";
    internal const string tableFieldPaneName = "Table";
    internal const string radioButtonListFieldPaneName = "RadioButtonList";
    internal const string otherCategoryFieldPaneName = "OtherCategoryFieldPane";
    internal const string RootGridName = "RootGrid";

    public FieldPaneTemplate() : this(false)
    {
    }

    /// <summary>
    /// With createDefault, the template's own grid gets one star column and one undefined row. The
    /// parameterless constructor adds none.
    /// </summary>
    public FieldPaneTemplate(bool createDefault) : base(true, ControlRestrictionMode.None)
    {
      if (createDefault)
      {
        Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
        Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
      }
    }

    protected override void InitProperties()
    {
      base.InitProperties();
      DesignWidth.SetTypedExplicit(800);
      DesignHeight.SetTypedExplicit(200);
    }

    public override TemplateTarget AppliesTo
    {
      get
      {
        return TemplateTarget.FieldPane;
      }
    }

    public override bool ShouldSerializeDesignWidthProperty()
    {
      // The design width is written only when it differs from the 800 set in InitProperties. The
      // height works the same way with 200.
      return DesignWidth.TypedValue != 800;
    }

    public override bool ShouldSerializeDesignHeightProperty()
    {
      return DesignHeight.TypedValue != 200;
    }

    protected override int DefaultCount
    {
      get
      {
        return 4;
      }
    }

    public static FieldPaneTemplate GenerateDefaultFieldPaneTemplate()
    {
      return new FieldPaneTemplate(true);
    }

    /// <summary>
    /// Indexes other than 1 to 3, including 0, map to "Default", and DefaultDescription uses the
    /// same mapping.
    /// </summary>
    protected override string DefaultName(int index)
    {
      switch (index)
      {
        case 1:
          return tableFieldPaneName;
        case 2:
          return radioButtonListFieldPaneName;
        case 3:
          return otherCategoryFieldPaneName;
        default:
          return "Default";
      }
    }

    protected override string DefaultDescription(int index)
    {
      switch (index)
      {
        case 1:
          return "Table Field Pane";
        case 2:
          return "Radiobutton List Field Pane";
        case 3:
          return "Other Category Field Pane";
        default:
          return "Default Field Pane Template";
      }
    }

    public override void CreateBlaiseDefault(int index)
    {
      base.CreateBlaiseDefault(index);
      var dataValueArea = new DataValueArea();
      // The radio list variant (index 2) has no root grid. The grid's name is what the parameters
      // below target.
      var rootGrid = index == 2 ? null : new Grid();
      if (rootGrid != null)
      {
        rootGrid.Name.SetTypedExplicit(RootGridName);
      }

      switch (index)
      {
        //Table
        case 1:
          // Table variant: a panel with a left and top border wraps a two-row grid, with the data
          // value area in row 0 and the error row in row 1.
          var panel = new Panel();
          panel.BorderWidth.SetTypedExplicit(new Thickness() { Left = 1, Top = 1 });
          rootGrid.RowCount = 2;
          rootGrid.Children.Add(dataValueArea);
          rootGrid.Children.Add(CreateErrorRow(1));
          rootGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
          panel.Child = rootGrid;
          Items.Add(panel);
          break;

        //RadioButtonList
        case 2:
          // The data value area uses the template named RadioButtonList, and the pane applies only
          // where the condition identifies a category field.
          dataValueArea.DefaultTemplates.Add(new TemplateReference{ Kind = TemplateTarget.DataValue, Name = radioButtonListFieldPaneName });
          Items.Add(dataValueArea);
          ApplicabilityCondition.TypedValue = ConditionHelper.GetIsCategoryField();
          break;

        //Default or other category fieldpane
        default:
          Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
          rootGrid.Width.SetTypedExplicit(Unit.Auto());
          // Index 3 is left aligned and gets no field text, while the default variant gets three
          // rows: field text in row 0, the error row in row 1 and the data value area in row 2.
          if (index == 3)
          {
            rootGrid.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Left);
          }
          else
          {
            rootGrid.RowCount = 3;
          }

          rootGrid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
          if (index != 3)
          {
            var text = new FieldText();
            text.Width.SetTypedExplicit(Unit.Auto());
            text.Width.SetTypedExplicit(Unit.Stretch());
            rootGrid.Children.Add(text);
          }

          var errorRow = CreateErrorRow(1);
          rootGrid.Children.Add(errorRow);

          // For index 3, the data value area keeps its default row index.
          if (index != 3)
          {
            dataValueArea.RowIndex.SetTypedExplicit(new Cardinal(2));
          }
          dataValueArea.Width.SetTypedExplicit(Unit.Auto());
          dataValueArea.Width.SetTypedExplicit(Unit.Stretch());
          rootGrid.Children.Add(dataValueArea);
          Items.Add(rootGrid);
          break;
      }

      if (rootGrid != null)
      {
        //Add parameters to the grid
        Parameters.TypedValue.Add(new Parameter(this, "Margin", RootGridName, "Margin"));
        Parameters.TypedValue.Add(new Parameter(this, "Height", RootGridName, "Height"));
        Parameters.TypedValue.Add(new Parameter(this, "Width", RootGridName, "Width"));
        Parameters.TypedValue.Add(new Parameter(this, "Background", RootGridName, "Background"));
        Parameters.TypedValue.Add(new Parameter(this, "HorizontalAlignment", RootGridName, "HorizontalAlignment"));
        Parameters.TypedValue.Add(new Parameter(this, "VerticalAlignment", RootGridName, "VerticalAlignment"));
      }
    }

    /// <summary>
    /// Builds a grid with 90% and 10% columns: the ErrorText goes in column 0, and a 75x25 pixel
    /// light gray suppress button with the txtSuppress text key goes in column 1.
    /// </summary>
    static Grid CreateErrorRow(int rowIndex)
    {
      var errorRow = new Grid();
      errorRow.Width.SetTypedExplicit(Unit.Auto());
      errorRow.Width.SetTypedExplicit(Unit.Stretch());
      errorRow.Columns.TypedValue.Add(new Column(GridUnit.Percentage(90)));
      errorRow.Columns.TypedValue.Add(new Column(GridUnit.Percentage(10)));

      errorRow.RowIndex.SetTypedExplicit(new Cardinal(rowIndex));

      var errorText = new ErrorText();
      errorRow.Children.Add(errorText);

      var suppressButton = new SuppressButton();
      suppressButton.ColumnIndex.SetTypedExplicit(new Cardinal(1));
      suppressButton.Height.SetTypedExplicit(Unit.Pixel(25));
      suppressButton.Width.SetTypedExplicit(Unit.Pixel(75));
      suppressButton.Background.SetTypedExplicit(new SolidColorBrush(Colors.LightGray));
      suppressButton.Text.TypedValue.Text = "<text key=txtSuppress>";
      errorRow.Children.Add(suppressButton);

      return errorRow;
    }
  }
}
