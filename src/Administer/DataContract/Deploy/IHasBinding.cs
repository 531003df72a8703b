/*
 * Holds a binding as a plain string, not as a ClientPreferredBinding value.
 */
namespace PritaNor.Blaise.Administer.DataContract.Deploy
{
	public interface IHasBinding
	{
		string Binding { get; set; }
	}
}
