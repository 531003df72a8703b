/*
 * Collection of RuntimeItem children whose owner is fixed at construction to the given runtime
 * container.
 */
namespace PritaNor.Blaise.Layout.Controls
{
	public class RuntimeItemCollection : BaseControlCollection<RuntimeItem>
	{
		internal RuntimeItemCollection(RuntimeControlContainer parent)
			: base(true, ControlRestrictionMode.None)
		{
			Parent = parent;
		}
	}
}
