/*
 * Holds a user's name, CATI groups, main group and presence flag. The name-only constructor leaves
 * Groups and MainGroup null and marks the identity present. The user constructor reads both CATI
 * claims from the user and asks CredentialLogic whether the user is present.
 */
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class CatiIdentity : ICatiIdentity
    {
        public string Name
        {
            get;
            set;
        }

        public CatiIdentity(string name)
        {
            this.Name = name;
            this.IsPresent = true;
        }

        public CatiIdentity(IUser201606 user)
        {
            this.Name = user.Name;

            var groupClaim = new Identity.IdentityGroupClaim(user);
            this.Groups = groupClaim.GetGroups();

            var mainGroupClaim = new IdentityMainGroupClaim(user);
            // MainGroup stays null when the main-group claim names a group that is not in the
            // user's group claim.
            this.MainGroup = this.Groups.FirstOrDefault(gr => gr.Name == mainGroupClaim.MainGroup);

            this.IsPresent = CredentialLogic.UserIsPresent(user);
        }

        public IEnumerable<ICatiGroup> Groups
        {
            get;
            set;
        }

        public bool IsPresent
        {
            get;
            set;
        }

        public ICatiGroup MainGroup
        {
            get;
            set;
        }
    }
}
