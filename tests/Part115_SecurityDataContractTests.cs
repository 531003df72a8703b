/*
 * Round-trips a fully filled User201606 through DataContractSerializer in memory. It checks that
 * the name, role id, nested claim, permission and preference, and a UTC activity time come back
 * unchanged, and that a time never set stays null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using PritaNor.Blaise.Security.DataContract.Management;
using Xunit;

namespace PritaNor.Blaise.Tests.Security
{
    public class Part115_SecurityDataContractTests
    {
        [Fact]
        public void User201606_CrossesTheWireWithClaimsPermissionsAndTimes()
        {
            var user = new User201606
            {
                Name = "anna",
                Roles = new[] { "Interviewer" },
                RoleId = 3,
                Claims = new[] { new IdentityClaim { ClaimType = "CATI.Groups", ClaimValue = "a,b" } },
                Permissions = new[] { new ActionPermission { Action = "user.createuser", Permission = (int)ActionPermissionBitVal.Allow } },
                Preferences = new[] { new UserPreference { PreferenceType = "Language", PreferenceValue = "nl" } },
                LastActivity = new DateTime(2026, 6, 1, 12, 0, 0, DateTimeKind.Utc),
            };

            var serializer = new DataContractSerializer(typeof(User201606));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, user);
            // Rewinds to the start of the stream, because after WriteObject the position is at the
            // end and ReadObject would find nothing to read.
            stream.Position = 0;
            var copy = (IUser201606)serializer.ReadObject(stream);

            Assert.Equal("anna", copy.Name);
            Assert.Equal(3, copy.RoleId);
            Assert.Equal("a,b", copy.Claims[0].ClaimValue);
            // Allow was cast to int when the permission was built, so the copy carries the numeric
            // value, which this test expects to be 1.
            Assert.Equal(1, copy.Permissions[0].Permission);
            Assert.Equal("nl", copy.Preferences[0].PreferenceValue);
            Assert.Equal(user.LastActivity, copy.LastActivity);
            // LastLogout was never assigned, so its null must survive the round trip instead of
            // arriving as a default time.
            Assert.Null(copy.LastLogout);
        }
    }
}
