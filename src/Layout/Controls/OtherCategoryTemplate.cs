/*
 * Defines the template for other-category items: an automatic page part that can appear more than
 * once and is created once by default. Its Blaise default lays out two columns, with the category
 * area in the first and a field area in the second. The field area points at the question template
 * named OtherCategoryFieldPane. Expressions may reference category and other-specify group
 * definitions.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	public class OtherCategoryTemplate : AutomaticPagePartTemplate
    {
        public const string ElementName = "OtherCategoryTemplate";

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.OtherCategory; }
        }

        #region Construction

		public OtherCategoryTemplate() : this(false)
		{			
		}

        /// <summary>
        /// With createDefault, one undefined column and one undefined row are added to the grid
        /// definition.
        /// </summary>
        public OtherCategoryTemplate(bool createDefault): base(true, ControlRestrictionMode.None)
        {
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }            
        }
        #endregion

        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            AddDefinitionReference(references, ObjectDefinitionKind.Category);
			AddDefinitionReference(references, ObjectDefinitionKind.OtherSpecifyGroup);
        }

        /// <summary>
        /// One default instance of this template is created.
        /// </summary>
        protected override int DefaultCount
        {
            get { return 1; }
        }

        /// <summary>
        /// ColumnCount is set after the base default, so the two-column grid overrides whatever the
        /// base set up.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);

            ColumnCount = 2;
            var categoryArea = new CategoryArea();
            Items.Add(categoryArea);

            var fieldArea = new FieldArea();
            // The CategoryArea keeps its default column, while the FieldArea is moved to column
            // index 1, the second column.
            fieldArea.ColumnIndex.SetTypedExplicit(new Cardinal(1));
            fieldArea.DefaultTemplates.Add(new TemplateReference
                                               {
                                                   Kind = TemplateTarget.Question,
                                                   Name = "OtherCategoryFieldPane"
                                               });
            Items.Add(fieldArea);
        }    
    }
}
