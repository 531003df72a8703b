/*
 * Block definition that is a full meta name scope and also carries texts.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBlockDefinition : IBaseBlockDefinition, IMetaNameScope
	{
		ITextCollection Texts { get;}
	}
}
