/*
 * Models a group on the route that holds its own nested route items and reports their errors. The
 * constructor creates a RouteItemCollection with the group as parent, so each item added to it
 * gets this group as its Parent. Every error member delegates to that collection. The collection
 * builds its error collections on first access and caches them, so repeated calls return the same
 * objects.
 */
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class Group : RouteItem
    {
        private int _level;
        private bool _firstAppearance;
        private ObjectStructure _objectStructure;
        private string _typeName;
        private RouteItemCollection _routeItems;

        public Group()
        {
            // Level starts at 1, the lowest value the setter accepts.
            _level = 1;
            _firstAppearance = true;
            _objectStructure = ObjectStructure.Group;
            _typeName = string.Empty;
            // Passing this lets the collection's InitItem set each added item's Parent to this
            // group.
            _routeItems = new RouteItemCollection(this);
        }

        [DisallowInExpression]
        public override DataKind Kind
        {
            get { return DataKind.Group; }
        }

        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                // Values below 1 are ignored without an error, so setting 0 or -3 keeps the
                // previous level.
                if (value >= 1)
                {
                    _level = value;
                }
            }
        }

        public bool FirstAppearance
        {
            get
            {
                return _firstAppearance;
            }
            set
            {
                _firstAppearance = value;
            }
        }

        public ObjectStructure ObjectStructure
        {
            get { return _objectStructure; }
            set { _objectStructure = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public RouteItemCollection RouteItems
        {
            get { return _routeItems; }
        }

        public override ErrorCollectionBase GetErrors()
        {
            // Returns the same cached collection as Errors, which includes errors from nested
            // groups.
            return RouteItems.Errors;
        }

        /// <summary>
        /// Collection of all group's relevant errors, including errors from nested groups.
        /// </summary>
        public GroupErrorCollection Errors
        {
            get
            {
                return RouteItems.Errors;
            }
        }

        /// <summary>
        /// Collection of all group's relevant errors, without any errors from nested groups.
        /// </summary>
        public GroupErrorCollection NonGroupErrors
        {
            get
            {
                return RouteItems.NonGroupErrors;
            }
        }

        /// <summary>
        /// Collection of all group's relevant errors, including or not errors from nested groups depending 
        /// on the provided boolean.
        /// </summary>
        [AllowInExpression]
        public GroupErrorCollection GetErrors(bool includeGroupErrors)
        {
            // false returns the cached NonGroupErrors and true returns the cached Errors; each is
            // built only on its first request.
            return RouteItems.GetErrors(includeGroupErrors);
        }
    }
}
