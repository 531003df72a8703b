using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A parallel instrument with its activation flags and role texts.
    /// </summary>
    public class ParallelInfo : DescriptionInfo, IHasRoleTexts
    {
        private string _displayName = string.Empty;
        private Dictionary<string, string> _roleTexts;
        public ParallelInfo()
        {
            this.DefinedName = string.Empty;

            // Role names are matched case-insensitively.
            _roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Indicates whether this parallel is the current selected parallel.
        /// </summary>
        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether this parallel can be the active parallel according to it's expression.
        /// </summary>
        public bool CanBeActive
        {
            get;
            set;
        }

        public override DataKind Kind
        {
            get { return DataKind.ParallelInfo; }
        }

        /// <summary>
        /// Last segment after the final dot of DisplayName; a name without dots is returned whole.
        /// </summary>
        public string LocalName
        {
            get
            {
                string name = DisplayName;
                if (!string.IsNullOrEmpty(name))
                {
                    var lastPos = name.LastIndexOf('.');
                    if (lastPos >= 0)
                    {
                        return name.Substring(lastPos + 1);
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Returns the name to be displayed. This is equal to Name, or if Name is empty, equal to DisplayName.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            // Name takes precedence; the setter only affects the result while Name is empty.
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return _displayName;
                }
                return Name;
            }
            set
            {
                _displayName = value;
            }
        }

        public string DefinedName
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the dictionary with role texts.
        /// </summary>
        [DisallowInExpression]
        public Dictionary<string, string> RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

        /// <summary>
        /// Returns whether the specified role is available.
        /// </summary>
        /// <param name="role">Name of the role (for example, 'Respondent')</param>
        /// <returns>True when role is known, false otherwise</returns>
        [AllowInExpression]
        public bool RoleTextExists(string role)
        {
            // Null or empty roles return false without a lookup, which would throw on a null key.
            return !string.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role);
        }

        /// <summary>
        /// Returns the role text from the parallel info.
        /// </summary>
        /// <param name="role">Name of the role (for example, 'Respondent')</param>
        /// <returns>Role text when roletext is known, otherwise an empty string.</returns>
        [AllowInExpression]
        public string GetRoleText(string role)
        {
            if (!string.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role))
            {
                return RoleTexts[role];
            }
            return string.Empty;
        }        
    }
}
