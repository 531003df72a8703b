/*
 * Adds a settable IsEmbedded flag to the block definition contract.
 */
namespace PritaNor.Blaise.Meta.Model
{
	public interface IBlockDefinition : IBaseBlockDefinition
	{
		bool IsEmbedded
		{
			get;
			set;
		}
	}
}
