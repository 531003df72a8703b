using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Base class for all page template containers.
	/// </summary>
	public abstract class PagePartTemplate : Template
	{
    /// <summary>
    /// Adds the serialization references to the specified references
    /// </summary>
    /// <param name="references">The references.</param>
    protected override void AddReferences(ExpressionReferenceCollection references)
    {
      // Adds the reference for this template's own object kind after the base references.
      base.AddReferences(references);
      Template.AddDefinitionReference(references, this.GetObjectKind());
    }

    /// <summary>
    /// Page parts may use state, data model, page and server variable expressions.
    /// </summary>
    internal override void InitTypeContext(TypeContext context)
    {
      base.InitTypeContext(context);
      Template.InitTypeContext(context, new StateExpressionReference());
      Template.InitTypeContext(context, new DatamodelExpressionReference());
      // Unlike PageTemplate, a page part also sees page properties in its type context.
      Template.InitTypeContext(context, new PageExpressionReference());
      Template.InitTypeContext(context, new ServerVariablesExpressionReference());
    }

    protected PagePartTemplate(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
      :
      base ( allowMultiple, restrictionMode)
    {
    }
	}
}
