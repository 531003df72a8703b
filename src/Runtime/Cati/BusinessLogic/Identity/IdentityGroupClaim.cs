/*
 * Reads and edits a user's CATI.Groups claim, which stores the group names as one comma-separated
 * string. GetGroups parses that string into CatiGroup objects sorted by name. AddGroup and
 * RemoveGroup parse the string, change the list and join it back, so a newly added group is stored
 * last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.Management.BusinessLogic;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity
{
    public class IdentityGroupClaim  : BaseIdentityClaim
    {
        public IdentityGroupClaim(IUser2 user)
            : base("CATI.Groups", user)
        {
        }

        public List<ICatiGroup> GetGroups()
        {
            var groups = new List<ICatiGroup>();

            if (this.IdentityClaim != null)
            {
                if (!string.IsNullOrEmpty(this.IdentityClaim.ClaimValue))
                {
                    // Empty segments are dropped, so "a,,b" gives two groups; spaces are not
                    // trimmed, so " b" keeps its leading space.
                    var tempgroups = this.IdentityClaim.ClaimValue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (var gr in tempgroups)
                    {
                        groups.Add(new CatiGroup() {  Name = gr});
                    }
                }
            }
            // Sorting means reads and rewrites list names in order: a stored "b,a" is returned as
            // a then b.
            groups = groups.OrderBy(gr => gr.Name).ToList();
            return groups;
        }

        public bool IsInGroup(ICatiGroup group)
        {
            var groups = this.GetGroups();
            return groups.Any(gr => gr.Name == group.Name);
        }

        public void AddGroup(ICatiGroup group)
        {
            var groups = this.GetGroups();
            var ingroup = groups.Any(gr => gr.Name == group.Name);
            if (!ingroup)
            {
                groups.Add(group);
                // The claim is written only when the name was absent, so adding an existing group
                // leaves it untouched.
                this.IdentityClaim.ClaimValue = string.Join(",", groups.Select(gr => gr.Name));
            }
        }

        public void RemoveGroup(ICatiGroup group)
        {
            var groups = this.GetGroups();
            var gr = groups.FirstOrDefault(g => g.Name == group.Name);
            if (gr != null)
            {
                groups.Remove(gr);
            }
            // Unlike AddGroup, this rewrites the value even when nothing was removed, which also
            // stores it re-sorted.
            this.IdentityClaim.ClaimValue = string.Join(",", groups.Select(g => g.Name));
        }

        public override string ToString()
        {
            var grs = this.GetGroups();
            if (grs.Count > 0)
            {
                var gs = new List<string>();
                foreach (var g in grs)
                {
                    gs.Add(g.Name);
                }
                // Joins with a comma and a space for display, unlike the bare commas in the stored
                // value.
                return string.Join(", ", gs);
            }
            return string.Empty;
        }
    }
}
