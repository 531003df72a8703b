using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Data.DataValues;
using RouteStatus = PritaNor.Blaise.Data.DataStructure.RouteStatus;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// BlockField class which implements an block backed field allocation and also implements all IRoutableField interface methods
    /// </summary>
    public class RouteBlockField : BlockField, IRouteBlockField
    {
        private FieldFillCollection _computedFills;

        protected internal RouteBlockField(string parentName, IFieldInformation definition, IBlockType blockdef, string atomicName)
            : base(parentName, definition, blockdef, atomicName)
        { 
        }

        protected internal RouteBlockField(string parentName, IFieldDefinition definition, IBlockType blockdef): base(parentName, definition, blockdef)
        { 
        }

        protected override DataBlock CreateDataBlock()
        {
            return new RouteDataBlock(this);
        }

        #region IDataFieldDesignInformation Members

        /// <summary>
        /// A block counts as parallel only when a related parallel is set.
        /// </summary>
        public bool IsParallel
        {
            get { return this.RelatedParallel != null; }
        }

        #endregion

        #region IDataValueFill Members

        private FieldFillCollection ComputedFills
        {
            get
            {
                // Lazily built from the current Definition; UpdateDefinition resets it so it is
                // rebuilt for the new definition.
                if (_computedFills == null)
                    _computedFills = new FieldFillCollection(this.Definition);

                return _computedFills;
            }
        }

        public IComputedFillCollectionDictionary FillsDictionary
        {
            get { return this.ComputedFills.FillsDictionary; }
        }

        internal IEnumerable<ComputedFill> AllFills
        {
            get { return this.ComputedFills.AllFills; }
        }

        #endregion

        protected internal override void UpdateDefinition(IFieldInformation definition, IBaseType baseType)
        {
            base.UpdateDefinition(definition, baseType);
            _computedFills = null;
        }

        #region IRouteableDataField members

        internal RouteDataBlock ParentBlock { get { return this.Parent as RouteDataBlock; } }

        /// <summary>
        /// Gets the first field in this blockfield (taking the routesettings of the hosting datarecord into account) and sets the block as visited
        /// </summary>
        /// <param name="routeSettings">RouteSettings indicating which reachability info source to use</param>
        /// <returns>The first field of all reachable fieldsin the block</returns>
        public IRouteDataField GetFirstChildField(IRouteSettings routeSettings)
        {
            // The cast assumes the data block was created by CreateDataBlock as a RouteDataBlock;
            // otherwise this throws a NullReferenceException.
            return (this.DataBlock as RouteDataBlock).GetFirstField(routeSettings);
        }

        /// <summary>
        /// Gets the first next field (taking the routesettings of the hosting datarecord into account) (relative to this field) 
        /// </summary>
        /// <param name="routeSettings">RouteSettings indicating which reachability info source to use</param>
        /// <param name="requiredParallelName">Parallelname of parent blockfield of fields that are to be considered for next field determination. It is null if fields without parallels are to be considered</param>
        /// <returns>The fist next IRouteDataField (might be a ancestor next field)</returns>
        internal IRouteDataField GetNext(IRouteSettings routeSettings, string requiredParallelName)
        {
            // Navigation starts from this field's route path within the parent block, so the
            // result can be a field after this block in an ancestor.
            return this.ParentBlock.GetNextField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

        /// <summary>
        /// Gets the last field in this blockfield (taking the routesettings of the hosting datarecord into account) and sets the block as visited
        /// </summary>
        /// <param name="routeSettings">RouteSettings indicating which reachability info source to use</param>
        /// <returns>The last field of all reachable fieldsin the block</returns>
        public IRouteDataField GetLastChildField(IRouteSettings routeSettings)
        {
            return (this.DataBlock as RouteDataBlock).GetLastField(routeSettings);
        }

        /// <summary>
        /// Gets the first previous field (taking the routesettings of the hosting datarecord into account) (relative to this field)
        /// </summary>
        /// <param name="routeSettings">RouteSettings indicating which reachability info source to use</param>
        /// <param name="requiredParallelName">Parallelname of parent blockfield of fields that are to be considered for previous field determination. It is null if fields without parallels are to be considered</param>
        /// <returns>The fist previous IRouteDataField (might be a ancestor previous field)</returns>
        internal IRouteDataField GetPrevious(IRouteSettings routeSettings, string requiredParallelName)
        {
            return this.ParentBlock.GetPreviousField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

        internal IRouteSettings RouteSettings
        {
            get
            {
                // Requires the main data owner to be an IRouteDataRecord; otherwise the cast
                // yields null and this throws.
                return (this.MainDataOwner as IRouteDataRecord).RouteSettings;
            }
        }

        public DataEntryStatus DataEntryStatus
        {
            get 
            {
                // Relevant maps to Editable, NotRelevant to Readonly, and every other status,
                // including Mandatory, to Hidden.
                switch (this.GetRouteStatus(this.RouteSettings.ReachabilityRouteInformationSource, false))
                {
                    case PritaNor.Blaise.Data.DataStructure.RouteStatus.Ask:
                        return DataEntryStatus.Editable;
                    case PritaNor.Blaise.Data.DataStructure.RouteStatus.Show:
                        return DataEntryStatus.Readonly;
                }

                return DataEntryStatus.Hidden;
            }
        }

        public PritaNor.Blaise.Data.DataValues.RouteStatus DataEntryRouteStatus
        {
            get
            { 
                return RouteDataField.ToDataValuesRouteStatus(this.GetRouteStatus(this.RouteSettings.ReachabilityRouteInformationSource, false)); 
            }
        }

        #endregion

 
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);

            // Unlike checks, blocks test the reader for a fill collection ahead, because whether
            // one was written depends on status at write time.
            if (isValidated && ComputedFillCollection.IsComputedFillCollectionAhead(reader))
            {
                if (rulesChecksumChanged) //Do not read it, as the rules have been modified
                {
                    // Cached fills are dropped along with the skipped data so stale values from
                    // the old rules are not written back.
                    _computedFills = null;
                    ComputedFillCollection.Skip(reader);
                }
                else
                    this.ComputedFills.ReadXml(reader);
            }
        }

        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
        {
            base.WriteXmlElements(writer, mode, kind, fieldKindFilter);

            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                // Checking _computedFills first avoids creating an empty collection just to write
                // it when no fills were ever computed or read.
                if (_computedFills != null && this.AreFillsDetermined)
                    this.ComputedFills.WriteXml(writer);
            }
        }

        private bool AreFillsDetermined
        {
            get
            {
                switch (this.GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true))
                {
                    case RouteStatus.Ask:
                    case RouteStatus.Show:
                        return true;
                    // A Mandatory block keeps its fills only when it is parallel; a non-parallel
                    // Mandatory block writes none.
                    case RouteStatus.Keep:
                        return this.IsParallel;
                }

                return false;
            }
        }

        internal RouteStatus LocalRouteStatus
        {
            get
            {
                return this.GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true);
            }
        }
    }
}
