/*
 * Defines the template for a single field property: it sets a 200 by 50 design size, targets
 * TemplateTarget.FieldProperty and offers five default variants chosen by index. For indexes 0 to
 * 3, CreateBlaiseDefault first lets the base class prepare the default. It then picks an input
 * control and an applicability condition on the field property's data type, and adds the control
 * to Items. DefaultName and DefaultDescription give each index its name and description, in the
 * same index order.
 */
using System;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
  public class FieldPropertyTemplate : FieldPartTemplate
  {
    public new const string ElementName = "FieldPropertyTemplate";

    #region Constructor

    public FieldPropertyTemplate()
      : this(false)
    {
    }

    /// <summary>
    /// Constructor used when creating the specific category template from Blaise
    /// </summary>
    /// <param name="createDefault"></param>
    public FieldPropertyTemplate(bool createDefault)
      : base(true)
    {
      // Only the createDefault path adds one column and one row of undefined size; the
      // parameterless constructor leaves the grid empty.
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
      DesignWidth.SetTypedExplicit(200);
      DesignHeight.SetTypedExplicit(50);
    }

    public override PritaNor.Blaise.Layout.Shared.TemplateTarget AppliesTo
    {
      get
      {
        //this template is valid for a fieldpart and a fieldproperty
        return Shared.TemplateTarget.FieldProperty;
      }
    }

    /// <summary>
    /// Width is written only when it differs from the 200 set in InitProperties, and height below
    /// likewise only when it differs from 50.
    /// </summary>
    public override bool ShouldSerializeDesignWidthProperty()
    {
      // Flag to ensure paste template works OK.
      return DesignWidth.TypedValue != 200;
    }

    public override bool ShouldSerializeDesignHeightProperty()
    {
      // Flag to ensure paste template works OK.
      return DesignHeight.TypedValue != 50;
    }

    protected override int DefaultCount
    {
      get
      {
        // Indexes 0 to 4: four typed controls plus the Skip variant.
        return 5;
      }
    }

    public static FieldPropertyTemplate GenerateDefaultResponseValueTemplate()
    {
      return new FieldPropertyTemplate(true);
    }

    protected override string DefaultName(int index)
    {
      switch (index)
      {
        case 0: return "StringTextBox";
        case 1: return "NumberTextBox";
        case 2: return "DateControl";
        case 3: return "TimeControl";
        // Index 4, and any other value, falls through to Skip.
        default: return "Skip";
      }
    }

    protected override string DefaultDescription(int index)
    {
      switch (index)
      {
        case 0: return "String Textbox";
        case 1: return "Number Textbox";
        case 2: return "Date Control";
        case 3: return "Time Control";
        default: return "Skip";
      }
    }

    public override void CreateBlaiseDefault(int index)
    {
      base.CreateBlaiseDefault(index);
      // Stays null for the Skip index, so no control is added and this method leaves
      // ApplicabilityCondition as the base call left it.
      InputControl newDefaultControl = null;
      switch (index)
      {
        case 0:
          {
            newDefaultControl = new StringTextBox();
            ApplicabilityCondition.TypedValue = ConditionHelper.GetFieldPropertyHasDataType(DataType.String);
            break;
          }
        case 1:
          {
            newDefaultControl = new NumberTextBox();
            // Integer and Real share one number text box, so its condition is the OR of both data
            // type checks.
            ApplicabilityCondition.TypedValue = 
              ExpressionHelper.GetOr(ConditionHelper.GetFieldPropertyHasDataType(DataType.Integer), ConditionHelper.GetFieldPropertyHasDataType(DataType.Real));
            break;
          }
        case 2:
          {
            newDefaultControl = new DateControl();
            ApplicabilityCondition.TypedValue = ConditionHelper.GetFieldPropertyHasDataType(DataType.Date);
            break;
          }
        case 3:
          {
            newDefaultControl = new TimeControl();
            ApplicabilityCondition.TypedValue = ConditionHelper.GetFieldPropertyHasDataType(DataType.Time);
            break;
          }
      }

      if (newDefaultControl != null)
        Items.Add(newDefaultControl);
    }


    #endregion
  }
}
