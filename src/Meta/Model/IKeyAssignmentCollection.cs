/*
 * Named, list-like collection of key assignments whose Add and Insert overloads take a name and
 * return the assignment.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	public partial interface IKeyAssignmentCollection : INamedList<IKeyAssignment>, System.Collections.Generic.IList<IKeyAssignment>, System.Collections.Generic.ICollection<IKeyAssignment>, System.Collections.Generic.IEnumerable<IKeyAssignment>
	{
		IKeyAssignment Add (string name);
		IKeyAssignment Insert (int index, string name);
	}
}
