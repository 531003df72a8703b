/*
 * Drives CredentialLogic against a new credentials database in each test. It checks log-on for
 * created users and for the master account, name checks on create, and how role and user
 * permissions combine into allowed actions. It also checks what an update with a plain User keeps,
 * server park claims, and the login, activity and logout times behind presence. Every test starts
 * with NewLogic, which points the static DatabaseFile at a new random temp folder before
 * constructing the logic, so stored users are not shared between tests.
 */
using System;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part116_SecurityManagementBusinessLogicTests
    {
        static CredentialLogic NewLogic()
        {
            // The master account (Master / MasterSecret) comes from tests/app.config.
            CredentialLogic.DatabaseFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Settings", "Credentials.db");
            return new CredentialLogic();
        }

        static ActionPermission Permission(string action, ActionPermissionBitVal value)
        {
            return new ActionPermission { Action = action, Permission = (int)value };
        }

        [Fact]
        public void ACreatedUserAndTheMasterLogOnWithTheirPasswordsOnly()
        {
            var logic = NewLogic();
            logic.CreateUser(new User201606 { Name = "field_user-2", Password = "secret", Roles = new[] { "Interviewer" } });

            // The user name matches without regard to case, but the password does not: the
            // upper-case name passes, while the next line fails on a password that differs only in
            // its first letter.
            Assert.True(logic.ValidateAllowMaster("FIELD_USER-2", "secret"));
            Assert.False(logic.Validate("field_user-2", "Secret"));
            // ValidateAllowMaster accepts the master with a lower-case name and the configured
            // password, but refuses any other password string.
            Assert.True(logic.ValidateAllowMaster("master", "MasterSecret"));
            Assert.False(logic.ValidateAllowMaster("Master", "c4gqirGYrQxZL8qX8H9kkgzHIFlidNw0/K7l1TsMhl4="));
            // Validate refuses the master even with the right password. Only ValidateAllowMaster
            // lets it in.
            Assert.False(logic.Validate("Master", "MasterSecret"));
            Assert.Equal(new[] { "Interviewer" }, logic.GetUser201606("field_user-2").Roles);
        }

        [Theory]
        [InlineData("")]
        [InlineData("master")]
        [InlineData("<InternalUser>")]
        [InlineData("field user")]
        [InlineData("Ann")]
        public void ARestrictedTakenOrBadlyFormedNameIsRefusedBeforeAnythingIsWritten(string name)
        {
            var logic = NewLogic();
            logic.CreateUser(new User { Name = "ann", Password = "pw" });

            // Each row must throw ApplicationException: an empty name, the reserved master and
            // internal user names, a name containing a space, and a name that differs only in case
            // from the existing user.
            Assert.Throws<ApplicationException>(() => logic.CreateUser(new User { Name = name, Password = "pw" }));
            // Only the first user exists, so a refused create has stored nothing.
            Assert.Single(logic.GetAllUsers());
        }

        [Fact]
        public void AUserMayDoWhatItsRoleAllowsLessItsDenialsPlusItsOwnAllowances()
        {
            var logic = NewLogic();
            long roleId = logic.CreateRole(new Role { Name = "Supervisor", Permissions = new[] { Permission("Deployment", ActionPermissionBitVal.Allow), Permission("UserManagement", ActionPermissionBitVal.Allow), Permission("AppManagement", ActionPermissionBitVal.Deny) } });
            // Role names are unique without regard to case, so the upper-case duplicate is
            // refused.
            Assert.Throws<ApplicationException>(() => logic.CreateRole(new Role { Name = "SUPERVISOR", Permissions = new ActionPermission[0] }));
            logic.CreateUser(new User201606 { Name = "Ann", Password = "pw", RoleId = roleId, Permissions = new[] { Permission("UserManagement", ActionPermissionBitVal.Deny), Permission("Reporting", ActionPermissionBitVal.Allow) } });

            // The role allows Deployment and UserManagement and denies AppManagement. The user
            // denies UserManagement and allows Reporting. The result is Deployment from the role
            // plus Reporting from the user. The user's denial removes UserManagement, and
            // AppManagement is never allowed.
            Assert.Equal(new[] { "Deployment", "Reporting" }, logic.GetUserActions("Ann").OrderBy(a => a));

            // UpdateRolePermissions replaces the role's whole list, so Deployment disappears and
            // CATI appears, while the user's own Reporting allowance is kept.
            logic.UpdateRolePermissions(roleId, new[] { Permission("CATI", ActionPermissionBitVal.Allow) });
            Assert.Equal(new[] { "CATI", "Reporting" }, logic.GetUserActions("Ann").OrderBy(a => a));
            // The refused duplicate left exactly one role.
            Assert.Equal(new[] { "Supervisor" }, logic.GetRoles().Select(r => r.Name));
        }

        [Fact]
        public void UpdatingWithAPlainUserKeepsTheStoredRoleAndLoginTime()
        {
            var logic = NewLogic();
            long roleId = logic.CreateRole(new Role { Name = "Supervisor", Permissions = new ActionPermission[0] });
            logic.CreateUser(new User201606 { Name = "Ann", Password = "pw", RoleId = roleId });
            logic.ReportUserLogin("Ann");
            DateTime? lastLogin = logic.GetUser201606("Ann").LastLogin;

            // A plain User carries no role id or login time. The update changes Description but
            // keeps the stored RoleId and LastLogin, and the Roles given here do not replace the
            // role id.
            logic.UpdateUser(new User { Name = "Ann", Description = "Night shift", Roles = new[] { "Interviewer" } });

            User201606 ann = logic.GetUser201606("Ann");
            Assert.Equal("Night shift", ann.Description);
            Assert.Equal(roleId, ann.RoleId);
            Assert.Equal(lastLogin, ann.LastLogin);
        }

        [Fact]
        public void ParkClaimsAreTheUsersParksAllParksForTheMasterAndNoneForTheInternalUser()
        {
            var logic = NewLogic();
            logic.CreateUser(new User { Name = "Ann", Password = "pw", ServerParks = new[] { "North" } });
            logic.CreateUser(new User { Name = "Bob", Password = "pw", ServerParks = new[] { "South" } });
            logic.AddParkClaimToUser("East", "Ann");
            logic.AddParkClaimToUser("North", "Ann");

            // A user's claims are its own parks plus those added with AddParkClaimToUser. Adding
            // North again gives no duplicate, and the user is found by a lower-case name.
            Assert.Equal(new[] { "East", "North" }, logic.GetParkClaimsForUser("ann").OrderBy(p => p));
            // The master, named in any case, gets every park held by any user.
            Assert.Equal(new[] { "East", "North", "South" }, logic.GetParkClaimsForUser("MASTER").OrderBy(p => p));
            Assert.Empty(logic.GetParkClaimsForUser("<InternalUser>"));
            // The internal user and an unknown name both get an empty list, not an exception.
            Assert.Empty(logic.GetParkClaimsForUser("Nobody"));

            // The park name is matched without regard to case. Deleting it also removes it from
            // the user's claims.
            logic.DeleteServerPark("north");
            Assert.Equal(new[] { "East" }, logic.GetParkClaimsForUser("Ann"));
            // A second delete of the same park throws, because the park no longer exists.
            Assert.Throws<ApplicationException>(() => logic.DeleteServerPark("North"));
        }

        [Fact]
        public void AUserIsPresentFromItsLoginUntilItLogsOut()
        {
            var logic = NewLogic();
            logic.CreateUser(new User { Name = "Ann", Password = "pw" });
            logic.ReportUserLogin("Ann");
            logic.ReportUserActivity("Ann");

            User201606 ann = logic.GetUser201606("Ann");
            Assert.NotNull(ann.LastLogin);
            // After a login and a fresh activity report, with no logout, the user counts as
            // present.
            Assert.True(CredentialLogic.UserIsPresent(ann));

            logic.ReportUserLogout("Ann");
            // A logout recorded after the last activity ends presence.
            Assert.False(CredentialLogic.UserIsPresent(logic.GetUser201606("Ann")));
        }

        [Theory]
        [InlineData(19, null, true)]
        [InlineData(21, null, false)]
        [InlineData(5, 1, false)]
        [InlineData(5, 10, true)]
        public void PresenceNeedsActivityWithinTwentyMinutesAndNoLaterLogout(int activityMinutesAgo, int? logoutMinutesAgo, bool present)
        {
            DateTime now = DateTime.UtcNow;
            var user = new User201606 { LastActivity = now.AddMinutes(-activityMinutesAgo), LastLogout = logoutMinutesAgo.HasValue ? now.AddMinutes(-logoutMinutesAgo.Value) : (DateTime?)null };

            Assert.Equal(present, CredentialLogic.UserIsPresent(user));
        }
    }
}
