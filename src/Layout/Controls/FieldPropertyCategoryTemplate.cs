using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
  /// <summary>
  /// Template for category controls of field properties; it has two defaults, index 0 for
  /// enumerations and index 1 for sets.
  /// </summary>
  public class FieldPropertyCategoryTemplate : FieldPartTemplate
  {
    public new const string ElementName = "FieldPropertyCategoryTemplate";

    #region Constructor

    public FieldPropertyCategoryTemplate()
      : this(false)
    {
    }

    /// <summary>
    /// Constructor used when creating the specific category template from Blaise
    /// </summary>
    /// <param name="createDefault"></param>
    public FieldPropertyCategoryTemplate(bool createDefault)
      : base(true)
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
      DesignWidth.SetTypedExplicit(300);
      DesignHeight.SetTypedExplicit(50);
    }

    protected override void AddReferences(ExpressionReferenceCollection references)
    {
      base.AddReferences(references);
      // Expressions in this template can also refer to the owning field property definition.
      Template.AddDefinitionReference(references, RenderInformation.ObjectDefinitions.ObjectDefinitionKind.FieldProperty);
    }

    /// <summary>
    /// Must match the index cases in DefaultName, DefaultDescription and GetCondition; index 0 is
    /// enumeration, 1 is set.
    /// </summary>
    protected override int DefaultCount
    {
      get
      {
        // we have a default set category template and default enumeration category template
        return 2;
      }
    }

    /// <summary>
    /// this is used by the GUI generation and we need to be able to determin what the default enumeration template is
    /// </summary>
    /// <returns></returns>
    public static new CategoryTemplate GenerateDefaultCategoryTemplate()
    {
      // Returns a CategoryTemplate, not this type, which hides the base static of the same name.
      return new CategoryTemplate(true);
    }

    protected override string DefaultName(int index)
    {
      // Index 0 keeps the name "Default", so an enumeration is the fallback category template.
      return index == 1 ? "SetCategoryTemplate" : "Default";
    }

    protected override string DefaultDescription(int index)
    {
      return index == 1 ? "Set Category Template" : "Enumeration Category Template";
    }

    /// <summary>
    /// Each default holds one category control named for its index and an applicability condition
    /// on the data type.
    /// </summary>
    public override void CreateBlaiseDefault(int index)
    {
      base.CreateBlaiseDefault(index);
      var categoryControl = CategoryTemplate.CreateCategoryControl(index);
      categoryControl.Name.SetTypedExplicit(CategoryTemplate.GetCategoryControlName(index));
      Items.Add(categoryControl);
      // add corresponding condition depending on the datatype
      ApplicabilityCondition.TypedValue = GetCondition(index);
    }

    private static Expressions.Expression GetCondition(int defaultIndex)
    {
      // index 1 is a set
      return defaultIndex == 1 ? 
        ConditionHelper.GetFieldPropertyCategoryHasDataType(DataType.Set) : 
        ConditionHelper.GetFieldPropertyCategoryHasDataType(DataType.Enumeration);
    }

    public override PritaNor.Blaise.Layout.Shared.TemplateTarget AppliesTo
    {
      get
      {
        // this template applies to a field property category
        return Shared.TemplateTarget.FieldPropertyCategory;
      }
    }

    #endregion
  }
}
