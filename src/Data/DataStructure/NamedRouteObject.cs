using System;
using System.Xml;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Meta.Runtime.Statements;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Base class for objects (blocks, groups and fields) that participate in
    /// routing. A routing object has a route status and a previous status.
    /// </summary>
    public abstract class NamedRouteObject : NamedDataObject
    {
        /// <summary>
        /// Gets the local name of the object.
        /// </summary>
        public new abstract string LocalName { get; }

        private RouteStatus _routeStatus;
        private RouteStatus _previousStatus;
        private DataBlock _parent;
        private Group _parentGroup;
        private const string xmlRouteStatus = "RouteStatus";

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedRouteObject"/> class.
        /// </summary>
        protected internal NamedRouteObject() : base()
        {
            // Unspecified marks an object whose status has not yet been set by a check;
            // IsInitialized reads exactly this value.
            _routeStatus = RouteStatus.Unspecified;
            _previousStatus = RouteStatus.Unspecified;
        }

        /// <summary>
        /// Gets the parent data block.
        /// </summary>
        protected internal DataBlock Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Gets or sets the main data owner of this object.
        /// </summary>
        public virtual IMainDataOwner MainDataOwner { get; set; }

        /// <summary>
        /// Gets the parent group for this object. This is set when the object
        /// is created.
        /// </summary>
        protected internal Group ParentGroup
        {
            get { return _parentGroup; }
            set { _parentGroup = value; }
        }

        /// <summary>
        /// Gets the parent blockfield for this object.
        /// </summary>
        protected internal BlockField ParentField
        {
            // Only valid when Parent is set; the cast yields null when the parent block's owner is
            // not a BlockField.
            get { return Parent.Owner as BlockField; }
        }

        /// <summary>
        /// Gets the name of the parent known at runtime. Normally this this property will return
        /// the name of the parent block that is provided by the owner. Sometimes, like
        /// for the root block at runtime the name of the parent is known from its local name instead.
        /// </summary>
        protected internal virtual string ParentName
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.OwnerName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the ID of the owner of the parent block, or an empty string when there is no parent.
        /// </summary>
        protected internal virtual string ParentID
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.Owner.ID;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the qualified name of this object. For a non-array block field or a group, qualification
        /// is done within the present instance. For array block fields, qualified name includes
        /// the instance qualification.
        /// </summary>
        public string FullName
        {
            get
            {
                if (!string.IsNullOrEmpty(ParentName))
                {
                    return ParentName + "." + LocalName;
                }

                return LocalName;
            }
        }

        /// <summary>
        /// Gets the route path of this object in the current instance.
        /// </summary>
        protected internal IRoutePath RoutePath
        {
            get { return GetRoutePath(false); }
        }

        /// <summary>
        /// Gets the route path of this object in the current instance.
        /// </summary>
        /// <param name="mustExist">
        /// When the path does not exist, then this parameter determines whether a null value is
        /// returned (<c>false</c>) or an exception is thrown (<c>true</c>).
        /// </param>
        protected internal IRoutePath GetRoutePath(bool mustExist)
        {
            // A group's own route paths take precedence over the block's; without a group, Parent
            // must be non-null or this throws.
            var collection = (ParentGroup == null) ? Parent.RoutePaths : ParentGroup.RoutePaths;
            var result = (collection != null) ? collection.GetPathOf(Key) : null;

            if (mustExist && (result == null))
            {
                throw new InvalidOperationException(string.Format("{0} is not on route", Key));
            }

            return result;
        }

        /// <summary>
        /// Ask, Must and Mandatory all map to the same status, so route order cannot tell them
        /// apart; any other method gives Unspecified.
        /// </summary>
        internal static RouteStatus ToRouteStatus(RouteMethod method)
        {
            switch (method)
            {
                case RouteMethod.Ask:
                case RouteMethod.Must:
                case RouteMethod.Mandatory:
                    return RouteStatus.Ask;
                case RouteMethod.Show:
                    return RouteStatus.Show;
                case RouteMethod.Keep:
                    return RouteStatus.Keep;
                default:
                    return RouteStatus.Unspecified;
            }
        }

        /// <summary>
        /// Called when checking is initialized.
        /// </summary>
        protected internal virtual void InitExecuteRules()
        {
            // The status before this check run is kept, then everything starts off route.
            // Statements executed during the check raise it again through ApplyRouteMethod.
            _previousStatus = _routeStatus;
            _routeStatus = RouteStatus.OffRoute;
        }

        /// <summary>
        /// Updates the previous route status.
        /// </summary>
        protected internal virtual void UpdatePreviousRouteStatus()
        {
            // Called after a change has been handled, so the next comparison in UpdateRouteStatus
            // starts from the current status.
            _previousStatus = _routeStatus;
        }

        internal bool IsInitialized
        {
            get { return _routeStatus != RouteStatus.Unspecified; }
        }

        /// <summary>
        /// Called when checking is ended.
        /// </summary>
        protected internal virtual void EndCheck()
        {
        }

        /// <summary>
        /// Called when checking has finalized its execute rules.
        /// </summary>
        protected internal virtual void FinalizeExecuteRules()
        {
        }

        /// <summary>
        /// Notifies only on a real change, measured against the status saved at the start of the
        /// check, not the one before the last ApplyRouteMethod call.
        /// </summary>
        private void UpdateRouteStatus()
        {
            if (_routeStatus != _previousStatus)
            {
                NotifyRouteStatusChanged();
            }
        }

        /// <summary>
        /// Called when the route status has changed. This is only called
        /// from <see cref="ApplyRouteMethod"/>, current route status is different from
        /// <see cref="PreviousStatus"/>.
        /// </summary>
        protected virtual void NotifyRouteStatusChanged()
        {
        }

        /// <summary>
        /// Makes this object off-route. This means that it will get <see cref="RouteStatus.OffRoute"/>,
        /// and the previous status will be the current status.
        /// </summary>
        protected internal virtual void SetOffRoute()
        {
            _previousStatus = _routeStatus;
            _routeStatus = RouteStatus.OffRoute;
        }

        /// <summary>
        /// A lower enum value is a stronger status. The new value replaces the current one only
        /// when it is lower, so within one check the status only ever strengthens.
        /// </summary>
        internal static bool Prevails(RouteStatus current, RouteStatus newvalue)
        {
            return current > newvalue;
        }

        /// <summary>
        /// Despite its name this takes the larger enum value, which is the weaker status. A field
        /// inside a Show block can therefore never be Ask.
        /// </summary>
        internal static RouteStatus GetMinimum(RouteStatus first, RouteStatus second)
        {
            return (RouteStatus)Math.Max((int)first, (int)second);
        }

        /// <summary>
        /// The requested status is capped by the block's status and applied only if it is stronger
        /// than what is already set. Calling this repeatedly in one check keeps the strongest
        /// result.
        /// </summary>
        internal void ApplyRouteMethod(RouteMethod method, RouteStatus statusInBlock)
        {
            var requestedStatus = GetMinimum(ToRouteStatus(method), statusInBlock);
            if (Prevails(_routeStatus, requestedStatus))
            {
                _routeStatus = requestedStatus;
                UpdateRouteStatus();
            }
        }

        /// <summary>
        /// Called by a block if a pauseevent is indicated, so that in the
        /// new check, the statement checked will be executed again.
        /// </summary>
        protected internal virtual void ForgetCheckInformation()
        {
            // Resetting to Unspecified makes IsInitialized false, so the next check treats the
            // object as not yet visited.
            _routeStatus = RouteStatus.Unspecified;
        }

        /// <summary>
        /// Gets the previous route status without consulting the parent. 
        /// </summary>
        protected internal RouteStatus PreviousStatus
        {
            get { return _previousStatus; }
        }

        /// <summary>
        /// Gets the previous route status of this object without consulting the parent.
        /// </summary>
        public RouteStatus PreviousLocalRouteStatus
        {
            get { return this.PreviousStatus; }
        }

        /// <summary>
        /// Gets the number of levels that the parent containing this object is
        /// contained relative to the datamodel root block.
        /// </summary>
        protected internal int Level
        {
            get
            {
                // Only objects inside a static-scope block sit one level deeper than their owning
                // block field. Every other parent counts as the root, level 0.
                if (Parent.Definition.Kind == ObjectScopeKind.Block)
                {
                    var parentBlockField = (Parent.Owner as BlockField);
                    return 1 + parentBlockField.Level;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the number of levels this group is contained within the model root block.
        /// </summary>
        protected internal int GroupLevel
        {
            get
            {
                if (ParentGroup == null)
                {
                    return 0;
                }
                else
                {
                    return 1 + ParentGroup.GroupLevel;
                }
            }
        }

        /// <summary>
        /// Gives null when either object has no route path, meaning no order can be given.
        /// </summary>
        internal int? CompareLocal(NamedRouteObject other)
        {
            var pathThis = this.GetRoutePath(false);
            if (pathThis != null)
            {
                var pathOther = other.GetRoutePath(false);
                if (pathOther != null)
                {
                    return pathThis.CompareTo(pathOther);
                }
            } 

            return null;
        }

        /// <summary>
        /// A negative levelDifference means this object is less deeply nested than other. The
        /// deeper side climbs to its parent group until the depths match.
        /// </summary>
        internal int? CompareGroup(NamedRouteObject other, int levelDifference)
        {
            int? comparison;
            if (levelDifference == 0)
            {
                if (GroupLevel == 0)
                {
                    return this.CompareLocal(other);
                }

                comparison = this.ParentGroup.CompareTo(other.ParentGroup, levelDifference);
                if (comparison.HasValue && (comparison.Value == 0))
                {
                    return this.CompareLocal(other);
                }
            }
            else if (levelDifference < 0)
            {
                // If this object equals the other's ancestor group, the ancestor comes first in
                // traversal, so this object sorts before it (-1).
                comparison = this.CompareGroup(other.ParentGroup, levelDifference + 1);
                if (comparison == 0)
                {
                    return -1;
                }
            }
            else
            {
                // If the parent group of this object equals other, this object lies inside it and
                // sorts after it (+1).
                comparison = this.ParentGroup.CompareGroup(other, levelDifference - 1);
                if (comparison == 0)
                {
                    return 1;
                }
            }

            return comparison;
        }

        internal int? CompareGroup(NamedRouteObject other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (other == this)
            {
                return 0;
            }

            return CompareGroup(other, GroupLevel - other.GroupLevel);
        }

        /// <summary>
        /// Same scheme as CompareGroup, but it climbs through owning block fields across block
        /// levels. At equal depth, group order then settles the result.
        /// </summary>
        internal int? CompareTo(NamedRouteObject other, int levelDifference)
        {
            int? comparison;
            if (levelDifference == 0)
            {
                if (Level == 0)
                {
                    return this.CompareGroup(other);
                }

                var thisBlockField = this.Parent.Owner as BlockField;
                var otherBlockField = other.Parent.Owner as BlockField;
                comparison = thisBlockField.CompareTo(otherBlockField, levelDifference);
                if (comparison.HasValue && (comparison.Value == 0))
                {
                    return this.CompareGroup(other);
                }
            }
            else if (levelDifference < 0)
            {
                var otherBlockField = other.Parent.Owner as BlockField;
                comparison = this.CompareTo(otherBlockField, levelDifference + 1);
                if (comparison == 0)
                {
                    return -1;
                }
            }
            else
            {
                var thisBlockField = this.Parent.Owner as BlockField;
                comparison = thisBlockField.CompareTo(other, levelDifference - 1);
                if (comparison == 0)
                {
                    return 1;
                }
            }

            return comparison;
        }

        /// <summary>
        /// Compares this object with another to see which one appears first
        /// in the traversal.
        /// </summary>
        /// <param name="other">The object to compare the current object with.</param>
        /// <returns>
        /// Returns <c>null</c> when there is no comparison method (like one
        /// object is in another group of the same block, while the other isn't),
        /// <c>-1</c> if the current object is sorted before the other object,
        /// <c>+1</c> if the other object is sorted before this object,
        /// and <c>0</c> if both objects are the same object.
        /// </returns>
        public int? CompareTo(NamedRouteObject other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (other == this)
            {
                return 0;
            }

            // The level difference steers the climb; objects in unrelated structures can yield
            // null.
            return CompareTo(other, Level - other.Level);
        }

        /// <summary>
        /// Gets the local route status without consulting the parent.
        /// </summary>
        /// <param name="routeSource">Whether to return planned (synthetic) or actual questionnaire route.</param>
        /// <param name="ignoreActiveParallel">When <c>true</c> then ignore the state of any active parallel loop.</param>
        protected internal virtual RouteStatus GetLocalRouteStatus(RouteInformationSource routeSource, bool ignoreActiveParallel)
        {
            var result = _routeStatus;
            // A planned status comes from the route paths alone and ignores what the check set. No
            // path means Keep; otherwise Ask or Show depending on askability.
            if (routeSource == RouteInformationSource.DatamodelDefinition)
            {
                var routePath = this.RoutePath;
                if (routePath == null)
                {
                    result = RouteStatus.Keep;
                }
                else
                {
                    result = routePath.IsAskable ? RouteStatus.Ask : RouteStatus.Show;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether this object uses the status of its parent when computing its status.
        /// </summary>
        /// <param name="ignoreActiveParallel">When <c>true</c> then ignore the state of any active parallel loop.</param>
        protected internal virtual bool UseParentRouteStatus(bool ignoreActiveParallel)
        {
            // Only objects within a static-scope block inherit the limits of their parent field.
            // The root has no parent and never inherits.
            return (Parent != null) && (Parent.Definition.Kind == ObjectScopeKind.Block);
        }

        /// <summary>
        /// Gets the route status of this object.
        /// </summary>
        /// <param name="routeSource">Whether to return planned (synthetic) or actual questionnaire route.</param>
        /// <param name="ignoreActiveParallel">When <c>true</c> then ignore the state of any active parallel loop.</param>
        public RouteStatus GetRouteStatus(RouteInformationSource routeSource, bool ignoreActiveParallel)
        {
            var result = GetLocalRouteStatus(routeSource, ignoreActiveParallel);
            if (UseParentRouteStatus(ignoreActiveParallel))
            {
                // Recurses up the block fields, so an object is never stronger than any enclosing
                // field. For example, Ask inside a Keep block gives Keep.
                result = GetMinimum(result, this.ParentField.GetRouteStatus(routeSource, ignoreActiveParallel));
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether this object is askable.
        /// This property is <c>true</c> when the planned route status
        /// is <see cref="RouteStatus.Ask"/>.
        /// </summary>
        public bool IsAskable
        {
            get { return GetRouteStatus(RouteInformationSource.DatamodelDefinition, false) == RouteStatus.Ask; }
        }

        /// <summary>
        /// Gets the route status of this object.
        /// </summary>
        public RouteStatus RouteStatus
        {
            get { return GetRouteStatus(RouteInformationSource.RuntimeRouteStatus, false); }
        }

        /// <summary>
        /// Writes xml attributes for this object when the mode is record format.
        /// </summary>
        /// <param name="writer">The writer to be used.</param>
        /// <param name="mode">The mode for xml.</param>
        /// <param name="fieldKindFilter">The field kind to be used when generating xml data.</param>
        protected internal virtual void WriteXmlAttributes(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter)
        {
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                // The local field is written, not RouteStatus, so parent limits are not
                // serialized.
                writer.WriteAttributeString(xmlRouteStatus, Enum.GetName(typeof(RouteStatus), _routeStatus));
            }
        }

        /// <summary>
        /// Reads xml attributes for an object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="isValidated">whether the xml data has been validated.</param>
        protected internal virtual void ReadXmlAttributes(XmlReader reader, bool isValidated)
        {
            // After loading there is no previous status, so the first check after a read compares
            // against Unspecified.
            _previousStatus = RouteStatus.Unspecified;

            if (isValidated)
            {
                // Unvalidated input is not parsed; the object then counts as uninitialized. With
                // validated input, a missing attribute makes Enum.Parse throw.
                _routeStatus = (RouteStatus)Enum.Parse(typeof(RouteStatus), reader.GetAttribute(xmlRouteStatus));
            }
            else
            {
                _routeStatus = RouteStatus.Unspecified;
            }
        }
    }
}
