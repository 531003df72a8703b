namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Template that groups several controls into a single panel that represents a group, block, or section, etc.
	/// </summary>
	public abstract class GroupTemplate : PagePartTemplate
	{   
		/// <summary>
		/// Initializes a new group templates.
		/// </summary>
		/// <param name="allowMultiple">Determines if multiple nested templates are allowed.</param>        
		/// <param name="restrictionMode">Control allowed in template.</param>    
		protected GroupTemplate(bool allowMultiple, ControlRestrictionMode restrictionMode = ControlRestrictionMode.None)
			: base(allowMultiple, restrictionMode)
		{
		}
	}
}
