#region using directives

using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using System.Xml.Schema;

#endregion

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// Minimal typed route group
    /// </summary>
    public class RouteGroup : Group, IRouteGroup
    {
        /// <summary>
        /// Stays null until the fills are first needed; WriteXmlElements tests it so that a group
        /// that never had fills writes nothing.
        /// </summary>
        private GroupFillCollection _computedFills = null;

        #region <xs:complexType name="RouteGroup">
        //<xs:complexType name="RouteGroup">
        //  <xs:complexContent>
        //    <xs:extension base="Group">
        //      <xs:sequence>
        //        <xs:element ref="ComputedFillCollection" />
        //      </xs:sequence>
        //      <xs:attribute name="Status" type="RouteStatus" />
        //    </xs:extension>
        //  </xs:complexContent>
        //</xs:complexType>
        #endregion

        #region constructors

		/// <summary>
		/// The parent block
		/// </summary>
		internal RouteDataBlock ParentBlock
		{
			// Is null when the parent is not a RouteDataBlock; the navigation methods below then
			// throw NullReferenceException.
			get { return Parent as RouteDataBlock; }
		}

        /// <summary>
        /// Creates a group based on <see cref="IGroupDefinition"/>
        /// </summary>
        /// <param name="definition">The definition</param>
        public RouteGroup(IGroupDefinition definition)
            : base(definition)
        {
        }

        #endregion
        
        #region routing members

        #region accessing fields in the other data structures

        /// <summary>
        /// Returns the first reachable descendant from this group
        /// </summary>
        /// <param name="routeSettings">the route settings</param>
        /// <returns>the first reachable field or null if none exists</returns>
        public IRouteDataField GetFirstChildField(IRouteSettings routeSettings)
        {
            // Searches the parent block, limited to this group's RoutePaths, so only fields inside
            // the group can be returned.
            return ParentBlock.GetFirstField(routeSettings, RoutePaths);
        }

        /// <summary>
        /// Returns the last reachable descendant from this group
        /// </summary>
        /// <param name="routeSettings">the route settings</param>
        /// <returns>the last reachable field or null if none exists</returns>
        public IRouteDataField GetLastChildField(IRouteSettings routeSettings)
        {
            return ParentBlock.GetLastField(routeSettings, RoutePaths);
        }
        
		/// <summary>
		/// Returns the first reachable descendant from this group
		/// </summary>
		/// <param name="routeSettings">The route settings</param>
        /// <param name="requiredParallelName">see <see cref="RouteDataBlock.GetNextField"/></param>
		/// <returns>The first reachable descendant or nul if none exists</returns>
        internal IRouteDataField GetNext(IRouteSettings routeSettings, string requiredParallelName)
        {
            // The search is done in the parent block, starting after this group's route path.
            return ParentBlock.GetNextField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

		/// <summary>
		/// Returns the previous reachable field related to this one
		/// </summary>
        /// <param name="routeSettings">The route settings</param>
        /// <param name="requiredParallelName">see <see cref="CheckDataBlock.GetPreviousField"/></param>
		/// <returns>The previous field related to this one or null if none exists</returns>
        internal IRouteDataField GetPrevious(IRouteSettings routeSettings, string requiredParallelName)
        {
            return ParentBlock.GetPreviousField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

        /// <summary>
        /// Leaving the group is allowed when the deepest field of the group on the route is no keep field.
        /// </summary>
        public bool IsLeaveAllowed(IRouteSettings settings)
        {
            IRouteDataField last = GetLastChildField(settings);
            return last != null && last.RouteStatus != PritaNor.Blaise.Data.DataStructure.RouteStatus.Keep;
        }

        /// <summary>
        /// Leaving the group is forbidden when it is not allowed.
        /// </summary>
        public bool IsLeaveForbidden(IRouteSettings settings)
        {
            return !IsLeaveAllowed(settings);
        }

        #endregion

        #endregion

        #region rules

        /// <summary>
        /// Indicates whether the fills of this group are determined at the moment
        /// </summary>
        private bool AreFillsDetermined
        {
            get
            {
                // fills are set whenever the containing block is reachable, at which moment the DataEntryStatus should be computed wiyth ignoreError == true
                RouteStatus routeStatus = GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true);
                if (routeStatus == RouteStatus.Ask || routeStatus == RouteStatus.Show)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region full fields

        private GroupFillCollection ComputedFills
        {
            get
            {
                if (_computedFills == null)
                {
                    _computedFills = new GroupFillCollection(Definition);
                }
                return _computedFills;
            }
        }

        /// <summary>
        /// a collection of <see cref="IComputedFillCollection"/> over the names of the variables defined in the question wording
        /// </summary>
        public IComputedFillCollectionDictionary FillsDictionary
        {
            get { return ComputedFills.FillsDictionary; }
        }

        /// <summary>
        /// Provides access of all computed fills for the session xml file (but not for the standard data base stream)
        /// </summary>
        internal IEnumerable<ComputedFill> AllFills
        {
            get { return ComputedFills.AllFills; }
        }

        /// <summary>
        /// Refreshes <see cref="Definition"/> in case of update actions on the data model definition.
        /// </summary>
        /// <param name="definition">The definition of the specified name</param>
        protected internal override void UpdateDefinition(IGroupDefinition definition)
        {
            base.UpdateDefinition(definition);
            // Stale fills built from the old definition are dropped; the next access rebuilds them
            // from the new one.
            _computedFills = null;
        }

        #endregion

        #region Xml reader & writer

        // see Group 
		//<xs:complexType name="RouteGroup">
		//  <xs:complexContent>
		//    <xs:extension base="Group">
		//      <xs:sequence>
		//        <xs:element ref="ComputedFillCollection" />
		//      </xs:sequence>
		//      <xs:attribute name="Status" type="RouteStatus" />
		//    </xs:extension>
		//  </xs:complexContent>
		//</xs:complexType>

        /// <summary>
        /// Reads elements
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Reading depends on the status when the group is read, and writing on the status when
            // it was written. If the two differ, the reader expects a fill element that is not in
            // the stream, or leaves one unread.
            if (AreFillsDetermined)
            {
                ComputedFills.ReadXml(reader);
            }
        }

        /// <summary>
        /// Stores elements
        /// </summary>
        /// <param name="writer">The XmlWriter</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // The null test keeps the lazy getter from creating an empty collection just to write
            // it.
            if (_computedFills != null && AreFillsDetermined)
            {
                ComputedFills.WriteXml(writer);
            }
        }

        #endregion

        #region IDataEntryRouteItem extension

        internal IRouteSettings RouteSettings
        {
            get { return ((IRouteDataRecord)MainDataOwner).RouteSettings; }
        }

        /// <summary>
        /// Whether the field should be off, on (readonly) or on (editable)
        /// </summary>
        public DataEntryStatus DataEntryStatus
        {
            get
            {
                // only reachable or not is allowed to determine at data entry level; reachable behind a modified value route or by setting a flag on a reachable field is not allowed;
                // modified values routes or flags on a reachable fields may be reported as a remark to motivate the reachable = not visible decision
                switch (GetRouteStatus(RouteSettings.ReachabilityRouteInformationSource, false))
                {
                    case RouteStatus.Ask:
                        return DataEntryStatus.Editable;
                    case RouteStatus.Show:
                        return DataEntryStatus.Readonly;
                    default:
                        return DataEntryStatus.Hidden;
                }
            }
        }


        /// <summary>
        /// The route status of this item
        /// </summary>
        public PritaNor.Blaise.Data.DataValues.RouteStatus DataEntryRouteStatus
        {
            get
            {
                // Uses the same enum mapping as the fields, so groups and fields report status the
                // same way.
                return RouteDataField.ToDataValuesRouteStatus(GetRouteStatus(RouteSettings.ReachabilityRouteInformationSource, false));
            }
        }
        #endregion
    }
}
