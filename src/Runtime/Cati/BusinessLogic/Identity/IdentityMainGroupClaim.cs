/*
 * Exposes a user's CATI.MainGroup claim as a string that reads and writes the claim value
 * directly, with no check that it names one of the user's groups.
 */
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class IdentityMainGroupClaim : BaseIdentityClaim
    {
        public IdentityMainGroupClaim(IUser2 user)
            : base("CATI.MainGroup", user)
        {
        }

        public string MainGroup
        {
            get => this.IdentityClaim.ClaimValue;
            set => this.IdentityClaim.ClaimValue = value;
        }
    }
}
