/*
 * Type that wraps a settable member type.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IComposedType : IBlaiseType
	{
		IBlaiseType MemberType { get; set;}
	}
}
