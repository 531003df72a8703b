/*
 * Defines the layout template that draws one category of a category-type field and builds its
 * default variants. CreateBlaiseDefault takes a variant index and uses the static helpers to pick
 * the selection control (radio button or checkbox), its element name and the applicability
 * condition. It then appends grid columns and child controls in a fixed column order: selection
 * control, optional code text, then category text. Variants 2 to 4 wrap their single child in a
 * bordered Panel. The other variants place children directly in Items and expose alignment and
 * margin parameters that target those children by name.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Shared;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
    public class CategoryTemplate : FieldPartTemplate
    {
        #region Initialization

        public const string ElementName = "CategoryTemplate";

        /// <summary>
        /// The selection control and the category text are given these names. The parameters built
        /// in CreateBlaiseDefault refer to the children by the same strings, so the names set on
        /// the children and the names used in the parameters must stay equal.
        /// </summary>
        public const string RadioButtonName = "CategoryRadioButton";
        public const string CheckBoxName    = "CategoryCheckBox";
        public const string CategoryTextName = "CategoryText";

        public CategoryTemplate()
            : this(false)
        { }

        /// <summary>
        /// With createDefault true, the template starts with one column and one row of undefined
        /// grid size; with false, this constructor adds neither.
        /// </summary>
        public CategoryTemplate(bool createDefault)
            : base(true)
        {
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // The design size defaults to 300 by 50. The two ShouldSerialize overrides below
            // compare against the same numbers, so a change here needs the same change there.
            DesignWidth.SetTypedExplicit(300);
            DesignHeight.SetTypedExplicit(50);
        }

        #endregion Initialization
        #region Overrides / overloads

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.Category; }
        }

        public override bool ShouldSerializeDesignWidthProperty()
        {
            return DesignWidth.TypedValue != 300;
        }

        public override bool ShouldSerializeDesignHeightProperty()
        {
            return DesignHeight.TypedValue != 50;
        }
        #endregion Overrides / overloads
        #region Default Templates
        /// <summary>
        /// There are seven default variants. DefaultName, DefaultDescription, CreateCategoryControl
        /// and GetCondition give specific values for indexes 1 to 6. They treat any other index,
        /// including 0, as the plain enumeration variant.
        /// </summary>
        protected override int DefaultCount
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// For PreviewPanel in ScreenDesigner.
        /// </summary>
        public static CategoryTemplate GenerateDefaultCategoryTemplate()
        {
            return new CategoryTemplate(true);
        }

        protected override string DefaultName(int index)
        {
            switch (index)
            {
                case 1: return "SetCategoryTemplate";
                case 2: return CategoryTemplate.RadioButtonName;
                case 3: return CategoryTemplate.CheckBoxName;
                case 4: return CategoryTemplate.CategoryTextName;
                case 5: return "EnumerationCategoryCodeText";
                case 6: return "SetCategoryCodeText";
                default: return "Default";
            }
        }

        protected override string DefaultDescription(int index)
        {
            switch (index)
            {
                case 1: return "Set Category Template";
                case 2: return "RadioButton control";
                case 3: return "CheckBox control";
                case 4: return "Category text";
                case 5: return "Enumeration Category with Code and Text";
                case 6: return "Set Category with Code and Text";
                default: return "Enumeration Category Template";
            }
        }

        /// <summary>
        /// Indexes 1, 3 and 6 get a checkbox and every other index gets a radio button.
        /// GetCategoryControlName uses the same split, so the name always matches the control type.
        /// </summary>
        internal static CategoryControl CreateCategoryControl(int index)
        {
            switch (index)
            {
                case 1: // set category template
                case 3: // checkbox for an enum
                case 6: //checkbox for set with code + text
                    return new CategoryCheckBox();
            }
            // index = 0, 2, 5: radio buttons
            return new CategoryRadioButton();
        }

        internal static string GetCategoryControlName(int index)
        {
            switch (index)
            {
                case 1: // set category template
                case 3: // checkbox for an enum
                case 6: //checkbox for set with code + text
                    return CategoryTemplate.CheckBoxName;
            }
            // index = 0, 2, 5: radio buttons
            return CategoryTemplate.RadioButtonName;
        }

        #endregion Default Templates
        #region Overrides

        /// <summary>
        /// get  / set conditions for the category templates
        /// These conditions allow the Designer to check which control is supposed to be put within a certain category.
        /// </summary>
        /// <param name="index">the integer given by the DefaultQuestionTemplatesConverter</param>
        private static Expression GetCondition(int index)
        {
            // The checkbox variants (1, 3 and 6) apply to set-typed categories. Index 4 has no
            // condition (null), and every other index applies to enumeration-typed categories.
            switch (index)
            {
                case 1:
                case 3:
                case 6:
                    return ConditionHelper.GetCategoryHasDataType(DataType.Set);
                case 4:
                    return null;
                default:
                    return ConditionHelper.GetCategoryHasDataType(DataType.Enumeration);
            }
        }
        /// <summary>
        /// Builds default variant index by appending columns, children and parameters. Indexes 0
        /// and 1 give a 15-pixel control column and a star text column. Indexes 2 and 3 give only
        /// the control inside a panel, and index 4 gives only the text inside a panel. Indexes 5
        /// and 6 give three columns: a 15 px control, a 20 px code text in column 1 and the star
        /// name text in column 2.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
            Panel panel = null;
            // Indexes 2, 3 and 4 each produce exactly one child, so a single Panel with a
            // one-pixel left and top border wraps it. Panel.Child is assigned, not added to, so a
            // panel can hold only one child.
            if (index > 1 && index < 5)
            {
                panel = new Panel();
                Thickness border = new Thickness() { Left = 1, Top = 1 };
                panel.BorderWidth.SetTypedExplicit(border);
            }
            // index = 4 gives category text only, no category control
            if (index != 4)
            {
                // Column 0 holds the selection control; no ColumnIndex is set on the control.
                Columns.TypedValue.Add(new Column(GridUnit.Pixel(15)));
                CategoryControl cat = CreateCategoryControl(index);
                cat.Name.SetTypedExplicit(GetCategoryControlName(index));
                // Inside a panel, the control is left-aligned and vertically centred. Without a
                // panel it goes straight into Items, and its alignment is exposed through the
                // parameters at the end.
                if (panel != null)
                {
                    if (index > 0)
                        cat.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
                    cat.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);
                    panel.Child = cat;
                }
                else
                    Items.Add(cat);
            }

            // Variants 5 and 6 add a 20-pixel column and a text showing the category code in
            // column 1, between the control and the name text.
            if (index >= 5)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Pixel(20)));
                CategoryText BlaisCode = new CategoryText();
                BlaisCode.Name.SetTypedExplicit("CategoryCodeText");
                BlaisCode.TextSource.SetTypedExplicit(CategoryTextSource.CategoryCode);
                BlaisCode.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                BlaisCode.Width.SetTypedExplicit(Unit.Auto());
                BlaisCode.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);
                BlaisCode.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
                if (index == 2)
                {
                    BlaisCode.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Left);
                    BlaisCode.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
                }
                if (panel != null)
                    panel.Child = BlaisCode;
                else
                    Items.Add(BlaisCode);
            }

            // Every variant except 2 and 3 gets the name text in a star column. Its column index
            // is 2 after a code column (variants 5 and 6) and 1 otherwise, which equals the number
            // of columns added before it.
            if (index < 2 || index > 3) // Index 2 or 3 gives only Radiobuttons or checkboxes, no category texts
            {
                Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                CategoryText text = new CategoryText();
                text.Name.SetTypedExplicit(CategoryTextName);
                text.ColumnIndex.SetTypedExplicit(new Cardinal(index >= 5 ? 2 : 1));
                text.Width.SetTypedExplicit(Unit.Auto());
                text.VerticalAlignment.SetTypedExplicit(VerticalAlignment.Center);
                // Variant 4 keeps auto width with left-aligned text. The other variants stretch
                // the text to fill the star column.
                if (index == 4)
                {
                    text.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
                    text.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Left);
                    text.VerticalTextAlignment.SetTypedExplicit(VerticalAlignment.Center);
                }
                else
                {
                    text.Width.SetTypedExplicit(Unit.Stretch());
                }

                if (panel != null)
                    panel.Child = text;
                else
                    Items.Add(text);
            }

            // Without a panel, three parameters (horizontal alignment, vertical alignment and
            // margin) are added for the category text and three for the selection control. The
            // code text of variants 5 and 6 gets none.
            if (panel != null)
                Items.Add(panel);
            else
            { // create default parameters for combination of Radiobutton / checkbox with category text
                Parameters.TypedValue.Add(new Parameter(this, "HorizontalAlignment", CategoryTextName, "HorizontalAlignment"));
                Parameters.TypedValue.Add(new Parameter(this, "VerticalAlignment", CategoryTextName, "VerticalAlignment"));
                Parameters.TypedValue.Add(new Parameter(this, "Margin", CategoryTextName, "Margin"));

                Parameters.TypedValue.Add(new Parameter(this, "HorizontalAlignment", GetCategoryControlName(index), "HorizontalAlignment"));
                Parameters.TypedValue.Add(new Parameter(this, "VerticalAlignment", GetCategoryControlName(index), "VerticalAlignment"));
                Parameters.TypedValue.Add(new Parameter(this, "Margin", GetCategoryControlName(index), "Margin"));
            }
            // The condition is set last, from the same index, and tells which category data type
            // this variant applies to.
            ApplicabilityCondition.TypedValue = CategoryTemplate.GetCondition(index);
        }
        #endregion Overrides
    }
}
