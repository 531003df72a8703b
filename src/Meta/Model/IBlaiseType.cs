/*
 * Type node reporting whether it serves as an index or value type, its structure kind, any block
 * type, whether it is sufficiently well defined, and a composed-type view.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IBlaiseType : IMetaObject
	{
		bool IsIndexType { get;}
		bool IsValueType { get;}
		TypeStructure TypeStructure { get;}
		IBlockDefinition BlockType { get;}
		bool IsSufficientlyWellDefined { get;}
		IComposedType GetComposedType ();
	}
}
