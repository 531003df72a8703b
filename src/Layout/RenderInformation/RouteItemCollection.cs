using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public abstract class RouteItemCollection<T> : NamedDataObjectCollection<T> where T : RouteItem
    {
    }

    /// <summary>
    /// Route items of a page or group; it gives each added item its owning group as Parent.
    /// </summary>
    public class RouteItemCollection : RouteItemCollection<RouteItem>, IProvideActiveGroupName
    {
        private GroupErrorCollection _errors;
        private GroupErrorCollection _nonGroupErrors;
        Group _parent;

        internal RouteItemCollection(Group parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Top-level collection: items get a null Parent.
        /// </summary>
        public RouteItemCollection()
            : this(null)
        {
        }


        /// <summary>
        /// Errors contained in this collection of RouteItems, also including the Errors of the group items it contains.
        /// </summary>
        public GroupErrorCollection Errors
        {
            get
            {
                // Built lazily and cached, so it reflects the items present at first access.
                if (_errors == null)
                {
                    _errors = new GroupErrorCollection(this, true);
                }
                return _errors;
            }
        }


        /// <summary>
        /// Errors contained in this collection of RouteItems, excluding any group items it may contain.
        /// </summary>
        public GroupErrorCollection NonGroupErrors
        {
            get
            {
                if (_nonGroupErrors == null)
                {
                    _nonGroupErrors = new GroupErrorCollection(this, false);
                }
                return _nonGroupErrors;
            }
        }

        /// <summary>
        /// Errors contained in this collection of RouteItems.
        /// </summary>
        /// <param name="includeGroupErrors">true to include errors of possible Group items, false otherwise.</param>
        public GroupErrorCollection GetErrors(bool includeGroupErrors)
        {
            if (!includeGroupErrors)
            {
                return NonGroupErrors;
            }

            return Errors;
        }

        /// <summary>
        /// Depth-first search: returns the name of the group whose own items contain the field, or
        /// empty when none is found; a top-level field yields the empty starting name.
        /// </summary>
        private string GetActiveGroupName(string activeFieldName, string groupName)
        {
            if (this.IndexOf(activeFieldName) >= 0)
                return groupName;

            foreach (var routeItem in this)
            {
                Group group = routeItem as Group;
                if (group != null)
                {
                    string result = group.RouteItems.GetActiveGroupName(activeFieldName, group.Name);
                    if (!string.IsNullOrEmpty(result))
                        return result;
                }
            }
           
            return string.Empty;
        }

        protected override void InitItem(RouteItem item)
        {
            base.InitItem(item);
            item.Parent = _parent;
        }

        string IProvideActiveGroupName.GetActiveGroupName(string activeFieldName)
        {
            return this.GetActiveGroupName(activeFieldName, string.Empty);
        }
    }
}
