/*
 * Represents one action in a role's copy of the security tree, keeping an integer Permission and
 * exposing it as the bindable Allowed flag. The four-argument constructor copies the template
 * node's text fields, sets the permission from whether the role claims contain its action, and
 * links itself under its parent.
 */
using PritaNor.Blaise.Security.DataContract.Management;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Claims;

namespace PritaNor.Blaise.Security.Shared
{
    public class RoleSecurityHierarchyNode : SecurityHierarchyNode, System.ComponentModel.INotifyPropertyChanged
    {
        public int Permission { get; set; }

        public bool Allowed
        {
            get
            {
                return Permission == Permissions.Allowed;
            }
            set
            {
                int oldValue = Permission;

                if (value)
                {
                    Permission = Permissions.Allowed;
                }
                else
                {
                    Permission = Permissions.Denied;
                }
                // PropertyChanged fires only when the stored value really changes; assigning
                // Permission directly raises nothing.
                if (oldValue != Permission)
                {
                    OnPropertyChanged("Allowed");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// ParentNode and ChildNodes hide the base members of the same names; code holding this
        /// node as a SecurityHierarchyNode sees the base ones, which this class leaves unset and
        /// empty.
        /// </summary>
        public RoleSecurityHierarchyNode ParentNode { get; set; }

        public Dictionary<string, RoleSecurityHierarchyNode> ChildNodes { get; set; }

        public RoleSecurityHierarchyNode()
        {
            ChildNodes = new Dictionary<string, RoleSecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
        }

        public RoleSecurityHierarchyNode(RoleSecurityHierarchyNode parentNode, SecurityHierarchyNode node, string[] roleClaims, ClaimsPrincipal principal)
            : this()
        {
            Description = node.Description;
            Level = node.Level;
            Name = node.Name;
            this.ParentNode = parentNode;
            // The action must match a claim exactly, with case; a null claims array throws.
            Permission = roleClaims.Contains(node.Action) ? Permissions.Allowed : Permissions.Denied;
            ClaimsPrincipal = principal;

            if (parentNode != null)
            {

              
                this.ParentName = parentNode.Name;
                // If the parent already has a child of that name the new node is not attached,
                // though it still exists.
                if (!parentNode.ChildNodes.ContainsKey(node.Name))
                {
                    parentNode.ChildNodes.Add(node.Name, this);
                }
               
            }
            else
            {
                this.ParentName = string.Empty;
            }

        }

         public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}
