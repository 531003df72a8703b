/*
 * Builds a per-role copy of the SecurityHierarchy template tree in which each node records whether
 * the role's claims grant its action, and indexes every copied node by action in AllNodes. The
 * constructor sets Principal before calling Assign because each node copies the principal when it
 * is created. Permissions are read back by walking the copy from Root depth-first, parents before
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Security.DataContract.Management;
using System.Security.Claims;

namespace PritaNor.Blaise.Security.Shared
{
    public class RoleSecurity
    {
        public long RoleId { get; set; }

        public RoleSecurityHierarchyNode Root { get; set; }

        public Dictionary<string, RoleSecurityHierarchyNode> AllNodes { get; set; }

        public ClaimsPrincipal Principal { get; set; }

        public RoleSecurity(long roleId, string[] allowedActions, ClaimsPrincipal principal)
        {
            this.Principal = principal;
            this.RoleId = roleId;
            // Keys ignore case, so two actions differing only by case would collide and make the
            // private Assign throw.
            AllNodes = new Dictionary<string, RoleSecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
            this.Assign(allowedActions);
        }

        public void Assign(string[] roleClaims)
        {
            // AllNodes is not cleared here, so a second call on the same instance keeps the old
            // Root entry and throws as soon as the first child's key is found already present.
            this.Root = new RoleSecurityHierarchyNode(null, SecurityHierarchy.Root, roleClaims, this.Principal);
            if (!AllNodes.ContainsKey("Root"))
            {
                AllNodes.Add("Root", Root);
            }

            foreach (SecurityHierarchyNode node in SecurityHierarchy.Root.ChildNodes.Values)
            {
                Assign(this.Root, node, roleClaims);
            }
        }

        private void Assign(RoleSecurityHierarchyNode parentNode, SecurityHierarchyNode node, string[] roleClaims)
        {
            RoleSecurityHierarchyNode child = new RoleSecurityHierarchyNode(parentNode, node, roleClaims, this.Principal);
            // Action returns Name, so the key is always the node name.
            string key = string.IsNullOrEmpty(child.Action) ? child.Name : child.Action;
            if (!AllNodes.ContainsKey(key))
            {
                AllNodes.Add(key, child);
            }
            else
            {
                throw new Exception(string.Format("Key {0} already exists", child.Name));
            }

            foreach (SecurityHierarchyNode childNode in node.ChildNodes.Values)
            {
                Assign(child, childNode, roleClaims);
            }
        }



        /// <summary>
        /// Collects the action names of allowed nodes in the same parent-first order.
        /// </summary>
        private void GetAllowed(RoleSecurityHierarchyNode node, List<string> allowedActions)
        {
            if (node.Allowed)
            {
                allowedActions.Add(node.Action);
            }

            foreach (RoleSecurityHierarchyNode childNode in node.ChildNodes.Values)
            {
                GetAllowed(childNode, allowedActions);
            }
        }

        private void GetAllowed(RoleSecurityHierarchyNode node, List<ActionPermission> actionPermissions, bool allowedOnly = true)
        {
            // With allowedOnly false every node is listed, Root included; with true only nodes
            // whose own action was in the role claims, since a grant on a parent is not passed on
            // to its children.
            if ( (allowedOnly && node.Allowed) || !allowedOnly)
            {
                actionPermissions.Add(new ActionPermission() { Action = node.Action, Permission = node.Permission });
            }

            foreach (RoleSecurityHierarchyNode childNode in node.ChildNodes.Values)
            {
                GetAllowed(childNode, actionPermissions, allowedOnly);
            }
        }

        public ActionPermission[] GetAllActionPermissions(bool allowedOnly = true)
        {
            List<ActionPermission> actionPermissions = new List<ActionPermission>();
            this.GetAllowed(this.Root, actionPermissions, allowedOnly);
            return actionPermissions.ToArray();
        }



    }
}
