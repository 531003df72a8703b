/*
 * A group header template for row group column headers, with a design size of 400 by 50 that is
 * left out of XML while unchanged. Its default layout is a panel with a left border around a
 * GroupText that shows the description by local name, in one star-sized column.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.Shared;
    
    public class RowGroupColumnHeaderTemplate : GroupHeaderTemplate
    {
        public const string ElementName = "RowGroupColumnHeaderTemplate";

		public RowGroupColumnHeaderTemplate()
            :
			this(false)
        {

        }

        /// <summary>
        /// The base always gets true. createDefault only decides whether one row of undefined
        /// height is added.
        /// </summary>
        public RowGroupColumnHeaderTemplate(bool createDefault)
            :
			base(true)
        {
            if (createDefault) 
            {
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // These 400 and 50 values must match the ones the ShouldSerialize methods compare
            // against. Otherwise the default would be written, or a changed value would be
            // dropped.
            this.DesignWidth.SetTypedExplicit(400);
            this.DesignHeight.SetTypedExplicit(50);
        }

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.RowGroupColumnHeader; }
        }

        public override bool ShouldSerializeDesignWidthProperty()
        {
            return (DesignWidth.TypedValue != 400);
        }

        public override bool ShouldSerializeDesignHeightProperty()
        {
            return (DesignHeight.TypedValue != 50);
        }

        protected override string DefaultDescription(int index)
        {
            return "Default Row Group Column Header Template";
        }

        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);

            Panel panel = new Panel();
            // Only the left edge gets width 1, while RowHeaderTemplate borders the top.
            panel.BorderWidth.SetTypedExplicit(new Thickness { Left = 1 });

            GroupText groupText = new GroupText();
            groupText.RoleName.SetTypedExplicit("Description");
            // SelectedName is set to LocalName here. RowHeaderTemplate does not set it.
            groupText.SelectedName.TypedValue = DisplayName.LocalName;

            panel.Child = groupText;

            Items.Add(panel);

            // The star-sized column is added after the base default has run.
            Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
        }

    }
}
