/*
 * Pairs a name with a control style string.
 */
namespace PritaNor.Blaise.Layout.Resource.DataLayer
{
	public class ResourceControlStyle
	{
		public ResourceControlStyle()
		{
			// Both properties start as empty strings rather than null.
			this.Name = "";
			this.ControlStyle = "";
		}

		public string Name { get; set; }
		public string ControlStyle { get; set; }
	}
}
