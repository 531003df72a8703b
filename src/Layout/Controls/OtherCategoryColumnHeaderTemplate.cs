/*
 * Defines the automatic page-part template that targets column headers for other-category items.
 * It can appear more than once, with no control restriction. Its expressions may reference
 * category and other-specify group definitions.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using Context = PritaNor.Blaise.Layout.Expressions.Context;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Controls
{
	public class OtherCategoryColumnHeaderTemplate : AutomaticPagePartTemplate
    {
        #region Construction
        public OtherCategoryColumnHeaderTemplate()
            : base(true, ControlRestrictionMode.None)
        {
        }                
        #endregion

        public override TemplateTarget AppliesTo
        {
            get { return TemplateTarget.OtherCategoryColumnHeader; }
        }

        /// <summary>
        /// Registers the definition kinds that expressions in this template may refer to. The base
        /// references are not added here.
        /// </summary>
        protected override void AddReferences(ExpressionReferenceCollection references)
        {
            AddDefinitionReference(references, ObjectDefinitionKind.Category);
            AddDefinitionReference(references, ObjectDefinitionKind.OtherSpecifyGroup);
        }
        
        /// <summary>
        /// Delegates entirely to the base default.
        /// </summary>
        public override void CreateBlaiseDefault(int index)
        {
            base.CreateBlaiseDefault(index);
        }
	}
}
