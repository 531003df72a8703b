/*
 * A group header template for row headers, with a design size of 400 by 50 that is left out of XML
 * while unchanged. A template created with createDefault starts with one column and one row of
 * undefined size. CreateBlaiseDefault adds a panel with a top border around a GroupText that shows
 * the description, plus a column with star size 1.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.Shared;
    
    public class RowHeaderTemplate : GroupHeaderTemplate
    {
        public const string ElementName = "RowHeaderTemplate";

		public RowHeaderTemplate() : this(false)
        {

        }

        /// <summary>
        /// The base always gets true. Only createDefault adds the column and row of undefined size.
        /// </summary>
        public RowHeaderTemplate(bool createDefault) : base (true)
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
            // The ShouldSerialize methods below compare against these 400 and 50 values, so the
            // numbers must be changed together.
            this.DesignWidth.SetTypedExplicit(400);
            this.DesignHeight.SetTypedExplicit(50);
        }

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.RowHeader; }
        }

        public override bool ShouldSerializeDesignWidthProperty()
        {
            return (DesignWidth.TypedValue != 400);
        }

        public override bool ShouldSerializeDesignHeightProperty()
        {
            return (DesignHeight.TypedValue != 50);
        }

        protected override string DefaultName(int index)
        {
            // Every index gets the name Default, and every index gets the same description.
            return "Default";
        }

        protected override string DefaultDescription(int index)
        {
            return "Default Row Header Template";
        }

        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);

            Panel panel = new Panel();
            // Only the top edge gets width 1, while RowGroupColumnHeaderTemplate borders the left.
            panel.BorderWidth.SetTypedExplicit(new Thickness { Top = 1 });

            GroupText groupText = new GroupText();
            // Only the role name is set, so SelectedName keeps whatever default GroupText has.
            groupText.RoleName.SetTypedExplicit("Description");

            panel.Child = groupText;

            Items.Add(panel);

            Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
        }

    }
}
