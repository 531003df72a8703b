/*
 * A user with a name, groups, a main group and a settable presence flag.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
	public interface ICatiIdentity
	{
		string Name { get; }

		IEnumerable<ICatiGroup> Groups{ get; }

		bool IsPresent { get; set; }

		ICatiGroup MainGroup { get; }
	}
}
