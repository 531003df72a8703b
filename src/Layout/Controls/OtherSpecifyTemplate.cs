/*
 * Defines the template for other-specify items, built on the new-page template so it can force a
 * page break. It can appear more than once. Its Blaise default is a grid of three rows and one
 * column: the category text, then a row holding the error text and a suppress button, then an
 * answer list area laid out in two columns. Expressions may reference the base definitions plus
 * the other-specify group.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class OtherSpecifyTemplate : NewPageTemplate
    {
        #region Construction
        public const string ElementName = "OtherSpecifyTemplate";

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.OtherSpecify; }
        }

		public OtherSpecifyTemplate() : this(false)
		{			
		}

        /// <summary>
        /// The true argument allows multiple templates. With createDefault, one undefined column
        /// and one undefined row are added.
        /// </summary>
        public OtherSpecifyTemplate(bool createDefault) : base(true)
        {
            if (createDefault)
            {
                Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));                
            }
        }

        #endregion

        /// <summary>
        /// Children are placed by RowIndex: the category text keeps the default row 0, the error
        /// grid sits at row 1 and the answer list at row 2, matching RowCount 3.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
            Grid mainGrid = new Grid();
            mainGrid.Width.SetTypedExplicit(Unit.Auto());
            mainGrid.Width.SetTypedExplicit(Unit.Stretch());
			mainGrid.RowCount = 3;
			mainGrid.ColumnCount = 1;
            
            var category = new FieldText();
            category.Width.SetTypedExplicit(Unit.Auto());
            category.Width.SetTypedExplicit(Unit.Stretch());
			mainGrid.Children.Add(category);

            Grid errorGrid = new Grid();
            errorGrid.Width.SetTypedExplicit(Unit.Auto());
            errorGrid.Width.SetTypedExplicit(Unit.Stretch());
            // The 90/10 percentage split gives the error text most of the row. The suppress button
            // goes to the second column through ColumnIndex 1, at a fixed 75 by 25 pixels.
            errorGrid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(90)));
            errorGrid.Columns.TypedValue.Add(new Column(GridUnit.Percentage(10)));
            errorGrid.RowIndex.SetTypedExplicit(new Types.Cardinal(1));
            
            var errorText = new ErrorText();
            errorGrid.Children.Add(errorText);
            var suppressButton = new SuppressButton();
            suppressButton.ColumnIndex.SetTypedExplicit(new Types.Cardinal(1));
            suppressButton.Height.SetTypedExplicit(Unit.Pixel(25));
            suppressButton.Width.SetTypedExplicit(Unit.Pixel(75));
            suppressButton.Text.TypedValue.Text = "<text key=txtSuppress>";
            errorGrid.Children.Add(suppressButton);
            mainGrid.Children.Add(errorGrid);
            
            var specifyArea = new AnswerListArea();
            specifyArea.RowIndex.SetTypedExplicit(new Types.Cardinal(2));
            specifyArea.Width.SetTypedExplicit(Unit.Auto());
            specifyArea.Width.SetTypedExplicit(Unit.Stretch());
			// The answers are spread over 2 column groups.
			specifyArea.Arrangement.SetTypedExplicit(new PlaceholderArrangement(2, PlaceholderArrangementType.Columns));
            mainGrid.Children.Add(specifyArea);
            
            Items.Add(mainGrid);            
        }

        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            base.AddReferences(references);
            AddDefinitionReference(references, ObjectDefinitionKind.OtherSpecifyGroup);
        }
    }
}
