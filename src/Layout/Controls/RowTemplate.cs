/*
 * A row template with a design size of 400 by 50 that is left out of XML while unchanged, and two
 * default variants. Index 1 is named RadioButtonListRow, and every other index is named Default.
 * CreateBlaiseDefault gives each variant a TableCellsArea named ColumnsName and arranged as column
 * text, and only the default template references differ by index. GenerateDefaultRowTemplate
 * builds a template with one column and one row of undefined size.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.Shared;
    
    public class RowTemplate : NewPageTemplate
    {
        public const string ElementName = "RowTemplate";
        internal const string radioButtonListRowName = "RadioButtonListRow";
        
        public RowTemplate()
            : this(false)
        {

        }

        public RowTemplate(bool createDefault)
            : base (true)
        {
            // Only createDefault adds the column and row of undefined size. The base always gets
            // true.
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // The ShouldSerialize overrides below compare against these same 400 and 50 values.
            this.DesignWidth.SetTypedExplicit(400);
            this.DesignHeight.SetTypedExplicit(50);
        }

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.Row; }
        }

        public override bool ShouldSerializeDesignWidthProperty()
        {
            return (DesignWidth.TypedValue != 400);
        }

        public override bool ShouldSerializeDesignHeightProperty()
        {
            return (DesignHeight.TypedValue != 50);
        }

        /// <summary>
        /// The count is two. The index checks below give index 1 the radio button list variant and
        /// every other index the plain one.
        /// </summary>
        protected override int DefaultCount
        {
            get { return 2; }
        }

        public static RowTemplate GenerateDefaultRowTemplate()
        {
            return new RowTemplate(true);
        }

        protected override string DefaultName(int index)
        {
            // Index 1 is the radio button list row. Index 0 and every other index get Default.
            if (index == 1)
            {
                return RowTemplate.radioButtonListRowName;
            }
            return "Default";
        }

        protected override string DefaultDescription(int index)
        {
            if (index == 1)
            {
                return "Radio button list row";
            }
            return "Default Row Template";
        }

        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);

            TableCellsArea cgRowCellsArea = new TableCellsArea();
            cgRowCellsArea.Name.SetTypedExplicit(ColumnsName);
            cgRowCellsArea.Arrangement.SetTypedExplicit(new PlaceholderArrangement(PlaceholderArrangementType.ColumnText));
            // For index 1 the RadioButtonList reference is added ahead of the Table reference that
            // every variant gets. Both references use the RadioButtonList kind and differ only in
            // name.
            if (index == 1)
            {
                cgRowCellsArea.DefaultTemplates.Add(new TemplateReferenceProperty() { Kind = TemplateTarget.RadioButtonList, Name = "RadioButtonList" });
            }
            cgRowCellsArea.DefaultTemplates.Add(new TemplateReferenceProperty() { Kind = TemplateTarget.RadioButtonList, Name = "Table" });
            Items.Add(cgRowCellsArea);
        }

    }
}
