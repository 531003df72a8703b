/*
 * Builds a per-user copy of the SecurityHierarchy tree in which each node carries the role's grant
 * for its action plus an optional user override, and indexes every node by action in AllNodes.
 * GetAllActionPermissions walks the copy from Root, parents first, and returns only the overrides,
 * translating true and false into Permissions.Allowed and Permissions.Denied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using System.Security.Claims;

namespace PritaNor.Blaise.Security.Shared
{
  
    public class UserSecurity
    {
        public string UserName { get; set; }
      
        public long? RoleId { get; set; }

        public UserSecurityHierarchyNode Root { get; set; }

        public Dictionary<string, UserSecurityHierarchyNode> AllNodes { get; set; }

        public ClaimsPrincipal Principal { get; set; }

        public bool IsReadOnly { get; set; }

        public UserSecurity(string userName, long? roleId, ActionPermission[] rolePermissions, ActionPermission[] userPermissions, ClaimsPrincipal principal)
        {
            this.UserName = userName;
            this.Principal = principal;
            AllNodes = new Dictionary<string, UserSecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
            this.RoleId = roleId;

            // Only the action names of rolePermissions are kept, so every listed action counts as
            // granted by the role whatever its Permission value; a null rolePermissions throws,
            // while a null userPermissions just means no overrides.
            this.Assign(rolePermissions.Select(x => x.Action).ToArray(), userPermissions);
        }

        public void Assign(string[] roleClaims, ActionPermission[] userPermissions)
        {
            // Clearing first lets Assign rebuild the tree on an existing instance with new claims
            // or overrides without tripping the duplicate-key check below.
            AllNodes.Clear();
            this.Root = new UserSecurityHierarchyNode(null, SecurityHierarchy.Root, roleClaims, userPermissions, this.Principal);
            if (!AllNodes.ContainsKey("Root"))
            {
                AllNodes.Add("Root", Root);
            }

            foreach (SecurityHierarchyNode node in SecurityHierarchy.Root.ChildNodes.Values)
            {
                Assign(this.Root, node, roleClaims, userPermissions);
            }
        }

        private void Assign(UserSecurityHierarchyNode parentNode, SecurityHierarchyNode node, string[] roleClaims, ActionPermission[] userPermissions)
        {
            UserSecurityHierarchyNode child = new UserSecurityHierarchyNode(parentNode, node, roleClaims, userPermissions, this.Principal);
            // Action returns Name, so the key is the node name; a repeated key aborts the whole
            // build.
            string key = string.IsNullOrEmpty(child.Action) ? child.Name : child.Action;
            if (!AllNodes.ContainsKey(key))
            {
                AllNodes.Add( key, child);
            }
            else
            {
                throw new Exception(string.Format("Key {0} already exists", child.Name));
            }

            foreach (SecurityHierarchyNode childNode in node.ChildNodes.Values)
            {
                Assign(child, childNode, roleClaims, userPermissions);
            }
        }


        public ActionPermission[] GetAllActionPermissions()
        {
            List<ActionPermission> actionPermissions = new List<ActionPermission>();
            this.GetPermissions(Root, actionPermissions);
            return actionPermissions.ToArray();
        }


        private void GetPermissions(UserSecurityHierarchyNode node, List<ActionPermission> actionPermissions)
        {

            // Nodes without an override are left out, so values coming from the role never appear
            // in the result.
            if (node.UserPermission.HasValue)
            {
                actionPermissions.Add(new ActionPermission() { Action = node.Action, Permission = node.UserPermission.Value ? Permissions.Allowed : Permissions.Denied });
            }

            foreach (UserSecurityHierarchyNode childNode in node.ChildNodes.Values)
            {
                GetPermissions(childNode, actionPermissions);
            }
        }


    }
}
