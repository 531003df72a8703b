/*
 * Covers the shared security helpers: reversible Crypt with and without an expiry time,
 * IsActionAllowed over a claims principal, the change event of BlaiseTokens, and UserSecurity,
 * where a user's own permission overrides the role's for each action.
 */
using System;
using System.Linq;
using System.Security.Claims;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Shared;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part120_SecurityTests
    {
        [Fact]
        public void Crypt_DecryptsWhatItEncrypted()
        {
            // The non-ASCII character checks that the whole text, not only ASCII, survives the
            // round trip.
            string encrypted = "s3cret pässword".Crypt(true);

            Assert.NotEqual("s3cret pässword", encrypted);
            Assert.Equal("s3cret pässword", encrypted.Crypt(false));
        }

        [Fact]
        public void Crypt_TimeLimitedValueOpensOnlyWithItsTimeBeforeExpiry()
        {
            DateTime validUntil = DateTime.UtcNow.AddMinutes(5);
            string encrypted = PritaNor.Blaise.Security.Security.Crypt("password", validUntil, true);

            // Decrypting with the exact validUntil used to encrypt gives the text back.
            Assert.Equal("password", PritaNor.Blaise.Security.Security.Crypt(encrypted, validUntil, false));
            // A different time, here one minute later, gives null instead of throwing.
            Assert.Null(PritaNor.Blaise.Security.Security.Crypt(encrypted, validUntil.AddMinutes(1), false));
            // A time already in the past also gives null.
            Assert.Null(PritaNor.Blaise.Security.Security.Crypt(encrypted, DateTime.UtcNow.AddMinutes(-1), false));
        }

        [Theory]
        [InlineData("Master", null, true)]
        [InlineData("Service", null, true)]
        [InlineData("Interviewer", "user.createuser", true)]
        [InlineData("Interviewer", "user.removeuser", false)]
        public void IsActionAllowed_MasterAndServiceRolesOrTheActionClaim(string role, string actionClaim, bool allowed)
        {
            var identity = new ClaimsIdentity("Bearer");
            identity.AddClaim(new Claim(identity.RoleClaimType, role));
            if (actionClaim != null)
            {
                identity.AddClaim(new Claim(BlaiseClaim.Action, actionClaim));
            }

            // Master and Service roles are allowed with no action claim. Any other role needs an
            // Action claim equal to the requested action. A null principal is refused.
            Assert.Equal(allowed, PritaNor.Blaise.Security.Security.IsActionAllowed(new ClaimsPrincipal(identity), "user.createuser"));
            Assert.False(PritaNor.Blaise.Security.Security.IsActionAllowed(null, "user.createuser"));
        }

        [Fact]
        public void BlaiseTokens_RaisesTokensChangedOnlyForNewValues()
        {
            var tokens = new BlaiseTokens("access", "refresh");
            int raised = 0;
            tokens.TokensChanged += (sender, e) => raised++;

            // Same access token and a null refresh token: nothing changes, no event is raised, and
            // the refresh token is kept.
            tokens.UpdateTokens("access", null);
            // Only the new access token counts as a change here, so the event count ends at one.
            tokens.UpdateTokens("access2", "refresh");

            Assert.Equal(1, raised);
            Assert.Equal("access2", tokens.AccessToken);
            Assert.Equal("refresh", tokens.RefreshToken);
        }

        [Fact]
        public void UserSecurity_UserPermissionOverridesTheRole()
        {
            var rolePermissions = new[] { new ActionPermission { Action = "user.createuser", Permission = Permissions.Allowed } };
            var userPermissions = new[] { new ActionPermission { Action = "user.createuser", Permission = Permissions.Denied }, new ActionPermission { Action = "user.removeuser", Permission = Permissions.Allowed } };

            var security = new UserSecurity("anna", 1, rolePermissions, userPermissions, null);

            // The role allows createuser, but the user denies it. RoleAllowed stays true while
            // EffectivePermission is false.
            Assert.True(security.AllNodes["user.createuser"].RoleAllowed);
            Assert.False(security.AllNodes["user.createuser"].EffectivePermission);
            Assert.True(security.AllNodes["user.removeuser"].EffectivePermission);
            // updateuser appears in AllNodes though neither list names it, and it is not allowed.
            Assert.False(security.AllNodes["user.updateuser"].EffectivePermission);
            // Only the user-level entries come back, with denied written as 0 and allowed as 1.
            Assert.Equal(new[] { "user.createuser:0", "user.removeuser:1" }, security.GetAllActionPermissions().Select(p => p.Action + ":" + p.Permission).OrderBy(s => s));
        }
    }
}
