/*
 * Alien bound to a settable file name and procedure name.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IManipulaAlien : IAlien
	{
		string FileName { get; set;}
		string ProcedureName { get; set;}
	}
}
