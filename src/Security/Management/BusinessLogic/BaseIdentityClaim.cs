/*
 * Wraps one claim of a user. The constructor looks up the user's first claim of the given type, or
 * makes one with an empty value and adds it to the user's claims. After construction with a
 * non-null user, IdentityClaim is never null.
 */
using System.Linq;

using PritaNor.Blaise.Security.DataContract.Management;

namespace PritaNor.Blaise.Security.Management.BusinessLogic
{
    public abstract class BaseIdentityClaim
    {
        protected string ClaimType { get; private set; }
        protected IUser2 User { get; private set; }
        public IdentityClaim IdentityClaim { get; set; }

        public BaseIdentityClaim(string claimType,
                                 IUser2 user)
        {
            this.ClaimType = claimType;
            this.User = user;

            if (user != null)
            {
                if (user.Claims != null)
                {
                    IdentityClaim = user.Claims.FirstOrDefault(ic => ic.ClaimType == claimType);
                }
                else
                {
                    // Gives the Concat below a non-null sequence to append to.
                    user.Claims = new IdentityClaim[0];
                }

                if (IdentityClaim == null)
                {
                    IdentityClaim = new IdentityClaim()
                                    {
                                        ClaimType = claimType,
                                        ClaimValue = string.Empty
                                    };
                    // Arrays cannot grow, so a new array of the old claims plus this one replaces
                    // user.Claims.
                    user.Claims = user.Claims.Concat(new[] { IdentityClaim }).ToArray();
                }
            }
        }

        public virtual bool HasClaim()
        {
            // A claim made by the constructor has an empty value, so this stays false until a
            // value is set.
            return (IdentityClaim != null && !string.IsNullOrEmpty(IdentityClaim.ClaimValue));
        }
    }
}
