/*
 * Represents one action in a user's copy of the security tree, combining the role's grant with an
 * optional user override whose absence means the role decides. EffectiveAllowed picks the override
 * when present and the role grant otherwise, and changing UserAllowed raises PropertyChanged for
 * both properties so bound views refresh. CascadedBy names the node an unset entry takes its
 * setting from. The constructor links the node under its parent before reading its override from
 * the supplied list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace PritaNor.Blaise.Security.Shared
{
    public partial class UserSecurityHierarchyNode : SecurityHierarchyNode, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or set the privileges defined in the specified role.
        /// This is informatory only !!!!
        /// 1 = allow
        /// 0 = dissallowed
        /// </summary>
        public int RolePermission { get; set; }

        /// <summary>
        /// Gets or set the privileges defined in the specified role.
        /// This is informatory only !!!!
        /// </summary>
        public bool? RoleAllowed
        {
            get
            {
                // Never yields null: 1 reads as true, while 0 and the -1 stored for a null
                // assignment both read as false.
                return RolePermission == 1;
            }
            set
            {
              
                if (value.HasValue)
                {
                    RolePermission = value.Value ? 1 : 0;
                }
                else
                {
                    RolePermission = -1;
                }

            }
        }

        public bool? UserAllowed
        {
            get
            {
                return UserPermission;
            }
            set
            {
                
                bool? oldValue = UserPermission;
                if (value.HasValue)
                {
                    UserPermission = value.Value;
                }
                else
                {
                    UserPermission = null;
                }

                // Comparing nullable values tells null, true and false apart, so clearing an
                // override to null also raises both notifications.
                if(oldValue != UserPermission)
                {
                    OnPropertyChanged("UserAllowed");
                    OnPropertyChanged("EffectiveAllowed");
                }

            }
        }

        /// <summary>
        /// Gets the effective privilege: the user setting if present, otherwise the role setting.
        /// </summary>
        public bool EffectiveAllowed
        {

            get
            {
                // RoleAllowed always has a value, so this is the override if set and the role
                // grant otherwise: with no override and RolePermission 1 it is true, and with an
                // override of false it is false whatever the role says.
                return UserPermission.HasValue ? UserPermission.Value : RoleAllowed.HasValue ? RoleAllowed.HasValue ? RoleAllowed.Value : false : false;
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
        /// Gets the name of the node from which the privilege is cascaded.
        /// </summary>
        public string CascadedBy
        {

            get
            {
                // A node with its own override names no source.
                if (this.UserAllowed.HasValue)
                {
                    return string.Empty;
                }


                UserSecurityHierarchyNode node = this;

                while (node.ParentNode != null)
                {
                    node = node.ParentNode;

                    // An ancestor without an override already reports its own source, found by the
                    // same walk further up, so that answer is reused; an ancestor with an override
                    // reports empty and is named instead. Example: with an override only on CATI,
                    // CATI.setgeneralparameters yields CATI.
                    if (!string.IsNullOrEmpty(node.CascadedBy))
                    {
                        return node.CascadedBy;
                    }

                    if (node.UserAllowed.HasValue)
                    {
                        return node.Name;
                    }
                }


                // With no override anywhere above, the walk ends at the top node and returns its
                // name, Root for a tree built by UserSecurity; Root itself returns its own name.
                return node.Name;
            }
        }

        /// <summary>
        /// These hide the base ParentNode and ChildNodes, which stay unset and empty for this
        /// class.
        /// </summary>
        public UserSecurityHierarchyNode ParentNode { get; set; }

        public Dictionary<string, UserSecurityHierarchyNode> ChildNodes { get; set; }


        public UserSecurityHierarchyNode()
        {
            ChildNodes = new Dictionary<string, UserSecurityHierarchyNode>(StringComparer.OrdinalIgnoreCase);
        }

        public UserSecurityHierarchyNode(UserSecurityHierarchyNode parentNode, SecurityHierarchyNode node, string[] roleClaims, DataContract.Management.ActionPermission[] userPermissions, ClaimsPrincipal principal)
            : this()
        {
            Description = node.Description;
            Level = node.Level;
            Name = node.Name;
            ParentNode = parentNode;
            RolePermission = roleClaims.Contains(node.Action) ? 1 : 0;
            ClaimsPrincipal = principal;

            if (parentNode != null)
            {

              
                ParentName = parentNode.Name;
                if (!parentNode.ChildNodes.ContainsKey(node.Name))
                {
                    parentNode.ChildNodes.Add(node.Name, this);
                }
               
            }
            else
            {
                this.ParentName = string.Empty;
            }

            if (userPermissions != null)
            {
                // Matching is exact and case-sensitive, and the first entry for the action wins if
                // the list repeats it; assigning through UserAllowed raises PropertyChanged,
                // though no handler can be attached yet.
                var permission = (from x in userPermissions where x.Action == this.Action select x).FirstOrDefault();

                if (permission != null)
                {
                    this.UserAllowed = permission.Allowed;
                }
            }

        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
