/*
 * Builds one user's view of the action hierarchy. Each node copies a SecurityHierarchyNode,
 * records whether the user's role claims grant its action, and holds an optional per-user override
 * taken from the matching ActionPermission. EffectivePermission uses the override when one is
 * present and otherwise the role grant. The constructor links a node into its parent's ChildNodes,
 * so a tree is built by constructing parents before their children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Security.Claims;

using PritaNor.Blaise.Security.DataContract.Management;

namespace PritaNor.Blaise.Security.Shared
{
    public partial class UserSecurityHierarchyNode : SecurityHierarchyNode, INotifyPropertyChanged, IComparable, IComparable<UserSecurityHierarchyNode>
    {
        private bool? _userPermission;
        /// <summary>
        /// This holds Permissions.Allowed or Permissions.Denied, and RoleAllowed converts it to and
        /// from bool.
        /// </summary>
        private int _rolePermission { get; set; }

        public bool? UserPermission
        {
            get { return this._userPermission; }
            set
            {
                bool? currentValue = this._userPermission;
                this._userPermission = value;
                // Events fire only on a real change, so reassigning the same value, including null
                // over null, raises nothing; EffectivePermission is raised too, so bound views
                // refresh the derived value.
                if (currentValue != this._userPermission)
                {
                    OnPropertyChanged("UserPermission");
                    OnPropertyChanged("EffectivePermission");
                }
            }
        }

        public bool RoleAllowed
        {
            get { return this._rolePermission == Permissions.Allowed; }
            set
            {
                int currentValue = this._rolePermission;
                this._rolePermission = value ? Permissions.Allowed : Permissions.Denied;
                if (currentValue != this._rolePermission)
                {
                    OnPropertyChanged("RoleAllowed");
                    OnPropertyChanged("EffectivePermission");
                }
            }
        }

        public bool EffectivePermission
        {
            get
            {
                // For example, if the role grants the action but the user entry has Permission 0,
                // UserPermission is false and the result is false.
                return (UserPermission.HasValue) ? UserPermission.Value : RoleAllowed;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public int CompareTo(object obj)
        {
            // A non-node argument becomes null through the as cast, so it compares as smaller and
            // this node returns 1.
            return this.CompareTo(obj as UserSecurityHierarchyNode);
        }

        public int CompareTo(UserSecurityHierarchyNode other)
        {
            if (other == null)
            {
                return 1;
            }

            // The ordering looks only at UserPermission and treats null as false, so null and
            // false tie and sort before true, while the role permission is ignored.
            bool myPermssion = this.UserPermission ?? false;
            bool otherPermssion = other.UserPermission ?? false;
            return myPermssion.CompareTo(otherPermssion);
        }

        public UserSecurityHierarchyNode ParentNode
        {
            get;
            set;
        }

        public Dictionary<string, UserSecurityHierarchyNode> ChildNodes
        {
            get;
            set;
        }

        public UserSecurityHierarchyNode()
        {
            // Child keys ignore case, so names that differ only in case share one slot.
            this.ChildNodes = new Dictionary<string, UserSecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
        }

        public UserSecurityHierarchyNode(UserSecurityHierarchyNode parentNode, SecurityHierarchyNode node, string[] roleClaims, ActionPermission[] userPermissions, ClaimsPrincipal principal) : this()
        {
            this.Description = node.Description;
            this.Level = node.Level;
            this.Name = node.Name;
            this.ParentNode = parentNode;
            // Fields are set directly here, so construction raises no PropertyChanged events.
            this._rolePermission = roleClaims.Contains(node.Action) ? Permissions.Allowed : Permissions.Denied;
            this.ClaimsPrincipal = principal;

            // Only the first permission with this action counts, and later duplicates are ignored.
            ActionPermission actionPermission = userPermissions.FirstOrDefault(up => up.Action == node.Action);
            if (actionPermission != null)
            {
                this._userPermission = actionPermission.Permission == Permissions.Allowed;
            }

            if (parentNode != null)
            {
                this.ParentName = parentNode.Name;
                // If the parent already has a child with this name, the new node keeps its
                // ParentNode link but is not added to the dictionary.
                if (!(parentNode.ChildNodes.ContainsKey(node.Name)))
                {
                    parentNode.ChildNodes.Add(node.Name, this);
                }
            }
            else
            {
                this.ParentName = string.Empty;
            }
        }
    }
}
