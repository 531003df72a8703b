/*
 * Loads CATI groups and users from the security management service and answers membership
 * questions over that loaded data. LoadData runs LoadGroups and then LoadIdentities. Each of these
 * queries the service once per provider, guarded by its loaded flag, so calling it again does not
 * refresh. Until loading, Groups and Identities are empty lists; GetIdentity and InterviewerExists
 * bypass them and query the service each time.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;
using PritaNor.Blaise.Security.Management.IServiceContract;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class CatiIdentityProvider : ICatiIdentityProvider
    {
        public IEnumerable<ICatiGroup> Groups { get; set; }

        public IEnumerable<ICatiIdentity> Identities { get; set; }

        protected ISecurityManagementService SecurityManagementService { get; set; }

        private CatiGroupClaim GroupClaim { get; set; }

        /// <summary>
        /// Preloads by default, so the service is queried during construction.
        /// </summary>
        public CatiIdentityProvider(ISecurityManagementService securityManagementProxy)
            : this(securityManagementProxy, true)
        {
        }

        /// <summary>
        /// Held only around the preload in the constructor; LoadData called later takes no lock.
        /// </summary>
        private readonly object _syncLock = new object();

        public CatiIdentityProvider(ISecurityManagementService securityManagementProxy, bool preloadData)
        {
            this.Groups = new List<CatiGroup>();
            this.Identities = new List<CatiIdentity>();
            this.SecurityManagementService = securityManagementProxy;
            lock (_syncLock)
            {
                if (preloadData)
                {
                    this.LoadData();
                }
            }
        }

        public IEnumerable<ICatiIdentity> GetGroupMembers(ICatiGroup group)
        {
            // This is a deferred query: it reads Identities when enumerated, so loading identities
            // after the call changes what it yields.
            return from ci in this.Identities where ci.Groups.Any(gr => gr.Name == @group.Name) select ci;
        }

        private bool _interviewersLoaded;
        private bool _groupsLoaded;

        public void LoadData()
        {
            this.LoadGroups();
            this.LoadIdentities();
        }

        public void LoadGroups()
        {
            if (_groupsLoaded) return;

            // Fetching the claim needs the newer service interface; a service that does not
            // implement it makes this cast throw InvalidCastException.
            var claim = ((ISecurityManagementService201603)SecurityManagementService).GetGenericClaim("CATI.Groups");
            if (claim != null)
            {
                GroupClaim = new Identity.CatiGroupClaim(claim);
            }

            // With no claim, Groups keeps the empty list set in the constructor, and the loaded
            // flag still stops any retry.
            if (GroupClaim != null)
            {
                this.Groups = GroupClaim.GetGroups();
            }

            _groupsLoaded = true;
        }

        public ICatiIdentity GetIdentity(string username)
        {
            // Queries the service on every call, with no caching; an unknown user gives null.
            var user = this.SecurityManagementService.GetUser201606(username);

            if (user == null)
            {
                return null;
            }

            return new CatiIdentity(user);
        }

        public void LoadIdentities()
        {
            if (_interviewersLoaded) return;
            var users = this.SecurityManagementService.GetAllUsers201606();
            var catiInterviewers = new List<CatiIdentity>();

            foreach (var user in users)
            {
                CatiIdentity interviewer = new CatiIdentity(user as IUser201606);
                catiInterviewers.Add(interviewer);
            }

            this.Identities = catiInterviewers;
            _interviewersLoaded = true;
        }

        public bool InterviewerExists(string name)
        {
            return GetIdentity(name) != null;
        }
    }
}
