/*
 * Defines the group header template used for the column headers of other-specify groups. Its
 * design surface defaults to 400 by 50, and each dimension is serialized only when it differs from
 * that. The Blaise default is a single star-width column holding a panel with a left border, and
 * inside it a field text that shows the description role by label. Expressions may reference the
 * base definitions plus the other-specify group.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using Context = PritaNor.Blaise.Layout.Expressions.Context;
using PritaNor.Blaise.Layout.ExpressionParser;
              
namespace PritaNor.Blaise.Layout.Controls
{
    public class OtherSpecifyColumnHeaderTemplate : GroupHeaderTemplate
    {
		public OtherSpecifyColumnHeaderTemplate() : this(false)
		{			
		}

        public OtherSpecifyColumnHeaderTemplate(bool createDefault) : base(true)
        {
            if (createDefault)
            {
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        /// <summary>
        /// These design sizes are the values the two ShouldSerialize overrides below compare
        /// against, so the three places must change together.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            DesignWidth.SetTypedExplicit(400);
            DesignHeight.SetTypedExplicit(50);
        }

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.OtherSpecifyColumnHeader; }
        }

        /// <summary>
        /// A width of 400 is treated as the default and left out of the XML.
        /// </summary>
        public override bool ShouldSerializeDesignWidthProperty()
        {
            return DesignWidth.TypedValue != 400;
        }

        public override bool ShouldSerializeDesignHeightProperty()
        {
            return DesignHeight.TypedValue != 50;
        }

        protected override string DefaultDescription(int index)
        {
            return "Default Other Specify Column Header Template";
        }

        /// <summary>
        /// The panel's left border of 1 separates adjacent column headers. The single star column
        /// lets the header take the full available width.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
            var verticalLayout = new Panel();
            verticalLayout.BorderWidth.SetTypedExplicit(new Thickness {Left = 1});

            var category = new FieldText();
            category.RoleName.SetTypedExplicit("Description");
            // The header shows the Description role using the label form of its name.
            category.SelectedName.TypedValue = DisplayName.Label;

            verticalLayout.Child = category;
            Items.Add(verticalLayout);

            Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
        }

        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            base.AddReferences(references);
            AddDefinitionReference(references, ObjectDefinitionKind.OtherSpecifyGroup);
        }
	}
}
