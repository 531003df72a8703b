/*
 * Serves as the base for items on the interview route, such as groups and data fields. It provides
 * static helpers that split dotted and indexed names, role texts keyed without regard to case, a
 * route status that starts as OffRoute, and a parent group. The owning RouteItemCollection sets
 * the parent when an item is added. Subclasses must supply GetErrors, which GroupErrorCollection
 * uses to collect errors.
 */
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using System.Collections.Generic;
using System;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public abstract class RouteItem : NamedDataObject, IHasRoleTexts
    {
        Dictionary<string, string> _roleTexts;
        RouteStatus _routeStatus;
        Group _parent;

        protected RouteItem()
        {
            // Items stay OffRoute until a status is assigned.
            this._routeStatus = RouteStatus.OffRoute;
            // Keys ignore case, so "respondent" and "Respondent" find the same text.
            this._roleTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public string LocalName
        {
            get
            {
                return GetLocalName(this.Name);
            }
        }

        /// <summary>
        /// "A.B.C" gives "C" and "Name" gives "Name"; null or empty input is returned unchanged.
        /// </summary>
        public static string GetLocalName(string name)
        {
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

        /// <summary>
        /// For "Person[3]", pos is 6 and Substring(7, 9-6-2) gives "3", so the result is 3.
        /// "A.B[2].C" (no trailing ']'), "[3]" (pos 0) and "X[a]" (not numeric) all give -1.
        /// </summary>
        public static int GetArrayIndex(string name)
        {
            int pos = GetArrayPos(name);
            if (pos > 0 && name.EndsWith("]"))
            {
                int index = -1;
                if (int.TryParse(name.Substring(pos + 1, name.Length - pos - 2), out index))
                {
                    return index;
                }
            }
            return -1;
        }

        public int ArrayIndex
        {
            get
            {
                return GetArrayIndex(this.Name);
            }
        }

        /// <summary>
        /// Uses the last '[', so "A[1].B[2]" yields index 2 and array name "A[1].B".
        /// </summary>
        private static int GetArrayPos(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                return name.LastIndexOf('[');
            }
            return -1;
        }

        /// <summary>
        /// "Person[3]" gives "Person". No trailing ']' is required, so "A[1].B" gives "A". A
        /// missing or leading '[' gives an empty string.
        /// </summary>
        public static string GetArrayName(string name)
        {
            int pos = GetArrayPos(name);
            if (pos > 0)
            {
                return name.Substring(0, pos);
            }
            return string.Empty;
        }

        public string ArrayName
        {
            get
            {
                return GetArrayName(this.Name);
            }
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
        /// Returns the role text.
        /// </summary>
        [AllowInExpression]
        public string GetRoleText(string role)
        {
            // An empty or unknown role gives string.Empty instead of a dictionary lookup
            // exception.
            if (!string.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role))
            {
                return RoleTexts[role];
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns whether the specified role is available.
        /// </summary>
        [AllowInExpression]
        public bool RoleTextExists(string role)
        {
            return !string.IsNullOrEmpty(role) && RoleTexts.ContainsKey(role);
        }

        public RouteStatus RouteStatus
        {
            get
            {
                return _routeStatus;
            }
            set
            {
                _routeStatus = value;
            }
        }

        public bool HasParent
        {
            get { return _parent != null; }
        }

        [XmlIgnore]
        public Group Parent
        {
            get
            {
                return _parent;
            }
            // Set by RouteItemCollection.InitItem when the item is added to a collection.
            internal set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Group returns its RouteItems.Errors here; for data fields of route origin,
        /// GroupErrorCollection takes this result.
        /// </summary>
        public abstract ErrorCollectionBase GetErrors();
    }
}
