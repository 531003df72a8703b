/*
 * Marks a type that carries a settable font name as a plain string, separate from any FontInfo.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions
{
	public interface IHasFontName
	{
		string FontName { get; set; }
	}
}
