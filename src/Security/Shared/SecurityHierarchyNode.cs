/*
 * Describes one action in the permission tree: name, description, level, links to parent and
 * children, and the principal that decides whether it may be edited. Action is simply Name, and
 * EditAllowed is false when ReadOnly is set or no principal is attached, otherwise it defers to
 * Security.IsActionAllowed.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace PritaNor.Blaise.Security.Shared
{
    public class SecurityHierarchyNode
    {

        public string Name { get; set; }

        public string Description { get; set; }

        public int Level { get; set; }

        public string ParentName { get; set; }
     
        public SecurityHierarchyNode ParentNode { get; set; }

        public Dictionary<string, SecurityHierarchyNode> ChildNodes { get; set; }

        public ClaimsPrincipal ClaimsPrincipal { get; set; }

        public bool ReadOnly { get; set; }


        public bool EditAllowed
        {
            get
            {
                if (ReadOnly)
                {
                    return false;
                }

                return ClaimsPrincipal != null && Security.IsActionAllowed(ClaimsPrincipal, this.Action);
            }
        }

        public string Action
        {
            get
            {
                return this.Name;
            }
        }

        public SecurityHierarchyNode()
        {
            // Child keys ignore case, matching SecurityHierarchy.AllNodes.
            ChildNodes = new Dictionary<string, SecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
