/*
 * Alien bound to a COM ProgID and a method name, both settable.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IComAlien : IAlien
	{
		string ProgID { get; set;}
		string MethodName { get; set;}
	}
}
