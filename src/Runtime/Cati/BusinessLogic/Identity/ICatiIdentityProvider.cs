/*
 * Holds settable identity and group collections, with a load method for each and lookups by user
 * name, group membership or interviewer name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
	public interface ICatiIdentityProvider
	{
		IEnumerable<ICatiIdentity> Identities { get; set; }
		IEnumerable<ICatiGroup> Groups { get; set; }

		IEnumerable<ICatiIdentity> GetGroupMembers(ICatiGroup group);

		void LoadIdentities();

		void LoadGroups();

		ICatiIdentity GetIdentity(string userName);

		bool InterviewerExists(string name);
	}
}
