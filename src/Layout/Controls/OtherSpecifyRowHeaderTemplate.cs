/*
 * Defines the group header template used for the row headers of other-specify groups. It mirrors
 * the column header template, with a 400 by 50 design size that is serialized only when changed.
 * Its default panel has a top border instead of a left one, and its field text shows the Question
 * role. Expressions may reference the base definitions plus the other-specify group.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using Context = PritaNor.Blaise.Layout.Expressions.Context;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Controls
{
    public class OtherSpecifyRowHeaderTemplate : GroupHeaderTemplate
    {
		public OtherSpecifyRowHeaderTemplate() : this(false)
		{			
		}

        public OtherSpecifyRowHeaderTemplate(bool createDefault) : base(true)
        {
            if (createDefault)
            {
                Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        /// <summary>
        /// These design sizes must match the literals in the two ShouldSerialize overrides below,
        /// or default sizes would be written to the XML.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            DesignWidth.SetTypedExplicit(400);
            DesignHeight.SetTypedExplicit(50);
        }

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.OtherSpecifyRowHeader; }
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
            return "Default Other Specify Row Header Template";
        }

        /// <summary>
        /// The top border of 1 separates stacked row headers. No display name is set on the field
        /// text, unlike the column header, so it keeps its own default.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
            var verticalLayout = new Panel();
            verticalLayout.BorderWidth.SetTypedExplicit(new Thickness { Top = 1 });

            var question = new FieldText();
            question.RoleName.SetTypedExplicit("Question");
            verticalLayout.Child = question;
            Items.Add(verticalLayout);

            Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
        }

        /// <summary>
        /// Adds the other-specify group to whatever the base header template registers.
        /// </summary>
        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            base.AddReferences(references);
            AddDefinitionReference(references, ObjectDefinitionKind.OtherSpecifyGroup);
        }
	}
}
