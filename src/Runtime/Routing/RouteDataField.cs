using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Runtime.Routing
{
	/// <summary>
	/// The context of <see cref="IRouteDataField"/> in a data record (derived from <see cref="IRouteItem"/>)
	/// </summary>
	public class RouteDataField : DataField, IRouteDataField
	{
		/// <summary>
		/// Stays null until the fills are first needed, so a field that never had fills writes no
		/// fill element and can still be skipped when writing.
		/// </summary>
		private FieldFillCollection _computedFills = null;

		#region XSD	
		//<xs:complexType name="RouteDataField">
		//  <xs:complexContent>
		//    <xs:extension base="DataField">
		//      <xs:attribute name="Status" type="RouteStatus" />
		//      <xs:sequence minOccurs="0">
		//        <xs:element ref="ComputedFillCollection" />
		//      </xs:sequence>
		//    </xs:extension>
		//  </xs:complexContent>
		//</xs:complexType>
		#endregion

		#region constructors

        /// <summary>
        /// Creates a route data field.
        /// </summary>
        /// <param name="parentName">The name of the parent</param>
        /// <param name="definition">The definition</param>
        /// <param name="unfoldedType">The unfolded type</param>
        /// <param name="atomicName">The atomic name</param>
		protected internal RouteDataField(string parentName, IFieldInformation definition, IValueType unfoldedType, string atomicName)
			: base(parentName, definition, unfoldedType, atomicName)
		{
        }

        /// <summary>
        /// Creates a route data field.
        /// </summary>
        /// <param name="parentName">The name of the parent</param>
        /// <param name="definition">The definition</param>
        /// <param name="unfoldedType">The unfolded type</param>
        protected internal RouteDataField(string parentName, IFieldDefinition definition, IValueType unfoldedType)
			: base(parentName, definition, unfoldedType)
		{ }
		#endregion

		#region IRouteDataField members
		/// <summary>
		/// The field's errors (derived from <see cref="IRouteDataField"/>)
		/// </summary>
		public IFieldErrorCollection Errors
		{
		  get 
		  {
            // A new collection is built on every get, so callers get a snapshot that later rule
            // runs do not change.
            FieldErrorCollection errors = new FieldErrorCollection();
            // only one route error is supported for one field, range error takes precedence over route error
            RouteErrorCause errorCause = default(RouteErrorCause);
            // At most one of the out-of-range or route errors is added, and the range error wins,
            // so a field with both reports only the out-of-range value.
            if (HasRangeError)
			{
                errors.Add(new OutOfRangeError(OutOfRangeValue));
			}
            else if (HasRouteError(out errorCause))
            {
                // errorCause is filled in by HasRouteError through the ref argument; its default
                // value is only a placeholder until then.
                errors.Add(new RouteError(errorCause));
            }
            // any error left is a check error
            errors.Add(FailedChecks, RouteSettings);
            return errors; 
		  }
		}
		#endregion

        /// <summary>
        /// The number of errors of this field
        /// </summary>
        public int ErrorCount
        {
            get
            {
                // Uses the same filter as Errors (FieldErrorCollection.IsError) so the count
                // agrees with Errors.Count without building the collection.
                int errorCount = FieldErrorCollection.GetErrorCount(FailedChecks, RouteSettings);
                // The range and route errors together add at most one, as in Errors: two passing
                // checks plus a range error and a route error gives 3, not 4.
                if (HasRangeError || HasRouteError())
                {
                    errorCount++;
                }
                return errorCount;
            }
        }

        #region Xml reader & writer

        // see DataField
		//<xs:complexType name="RouteDataField">
		//  <xs:complexContent>
		//    <xs:extension base="DataField">
		//      <xs:sequence minOccurs="0">
		//        <xs:element ref="ComputedFillCollection" />
		//      </xs:sequence>
		//      <xs:attribute name="Status" type="RouteStatus" />
		//    </xs:extension>
		//  </xs:complexContent>
		//</xs:complexType>

        /// <summary>
        /// Reads the XML elements
        /// </summary>
        /// <param name="reader">The reader</param>
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidated, bool rulesChecksumChanged)
        {
            // The base elements must be read first; the computed fills element follows them in the
            // stream.
            base.ReadXmlElements(reader, isValidated, rulesChecksumChanged);     
            // the role determinted fills, see DataRecord
            if (isValidated && AreFillsDetermined)
            {
                // The rules have changed since the fills were stored, so the stored fills are
                // stale. They are dropped and their element is skipped, which leaves the reader
                // positioned after it.
                if (rulesChecksumChanged)
                {
                    _computedFills = null;
                    ComputedFillCollection.Skip(reader);
                    return;
                }
                // Fills are only read when they would also have been written, which is when the
                // field is reachable. Otherwise the stream holds no fill element to read.
                ComputedFills.ReadXml(reader);
            }
        }

		/// <summary>
		/// Derived from <see cref="RouteItem"/>
		/// </summary>
		/// <param name="writer">The XML writer</param>
		protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, DataObjectKind kind, FieldKind fieldKindFilter)
		{
			base.WriteXmlElements(writer, mode, kind, fieldKindFilter);
			// Only the UserTabSheet mode carries computed fills. The null test keeps the lazy
			// ComputedFills getter from creating an empty collection just to write it.
			if (mode == XmlRecordWriteMode.HierarchicalRecord && _computedFills != null && AreFillsDetermined)
			{
                ComputedFills.WriteXml(writer);
			}
		}

        /// <summary>
        /// Determines if it is possible to skip this field when writing (see <see cref="XmlDataObject.CanBeSkipped"/>
        /// </summary>
        protected override bool CanBeSkipped
        {
            // A field can only be skipped if it also has no fills to write: none were created,
            // they are not determined, or the dictionary is empty.
            get { return base.CanBeSkipped && (_computedFills == null || !AreFillsDetermined || _computedFills.FillsDictionary.Count == 0); }
        }

        /// <summary>
        /// Indicates whether the fills of this field are determined at the moment
        /// </summary>
        private bool AreFillsDetermined
        {
            get
            {
                // fills are set whenever the field is reachable, at which moment the DataEntryStatus should be computed wiyth ignoreError == true
                RouteStatus routeStatus = GetLocalRouteStatus(RouteInformationSource.RuntimeRouteStatus, true);
                // Only Editable and Readonly count as reachable; every other status means no fills
                // exist for the field.
                if (routeStatus == RouteStatus.Ask || routeStatus == RouteStatus.Show)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region full fields

        private FieldFillCollection ComputedFills
        {
            get
            {
                if (_computedFills == null)
                {
                    // Created lazily from the current Definition; UpdateDefinition resets the
                    // field to null so the collection is rebuilt for a new definition.
                    _computedFills = new FieldFillCollection(Definition);
                }
                return _computedFills;
            }
        }

        /// <summary>
        /// a Dictionary of <see cref="IComputedFillCollection"/> over the names of the variables defined in the question wording
        /// </summary>
        public IComputedFillCollectionDictionary FillsDictionary
		{
		  get { return ComputedFills.FillsDictionary; }
		}

        /// <summary>
        /// Access to all fills
        /// </summary>
        internal IEnumerable<ComputedFill> AllFills
        {
            get { return ComputedFills.AllFills; }
        }

        /// <summary>
        /// Updates this data field to the state as defined by the type if that state is allowed to change
        /// (usually because a data record has been updated after normalization)
        /// </summary>
        /// <param name="definition">The type to take over to this data field</param>
        /// <param name="baseType">The base type of this data field (usually the type this data field had before the update)</param>
        protected internal override void UpdateDefinition(IFieldInformation definition, IBaseType baseType)
        {
            base.UpdateDefinition(definition, baseType);
            // The stored fills were built from the old definition; clearing them makes the next
            // access rebuild them from the new one.
            _computedFills = null; // not needed after normalization
        }

        /// <summary>
        /// Initialize all necessary status information that is required to execute assignment and check rules
        /// </summary>
        protected internal override void InitExecuteRules()
        {
            base.InitExecuteRules();
        }

		#endregion

		#region internal members
        /// <summary>
        /// Indicates whether the value of this field is out of range
        /// </summary>
        internal bool HasRangeError
		{
			get { return OutOfRangeValue != null; }
        }

        /// <summary>
        /// Indicates an error in this field
        /// </summary>
        /// <returns></returns>
        internal bool HasDirectError()
        {
            return HasDirectError(false);
        }


        /// <summary>
        /// Indicates an error in this field
        /// </summary>
        /// <param name="ignoreActiveParallel">True if it doesn't matter the field is part of an active parallel</param>
        /// <returns></returns>
        internal bool HasDirectError(bool ignoreActiveParallel)
        {
            // The route error is tested before the range error; the result is the same either way
            // because || only short-circuits.
            return HasRouteError(ignoreActiveParallel) || HasRangeError;
        }
        
        /// <summary>
		/// The parent block
		/// </summary>
        internal RouteDataBlock ParentBlock
		{
            get { return Parent as RouteDataBlock; }
		}

		/// <summary>
		/// Returns the first reachable descendant from this field
		/// </summary>
		/// <param name="routeSettings">The route settings</param>
        /// <param name="requiredParallelName"><see cref="RouteDataBlock.GetNextField"/></param>
		/// <returns>The first reachable descendant or nul if none exists</returns>
        internal IRouteDataField GetNext(IRouteSettings routeSettings, string requiredParallelName)
        {
            // ParentBlock is Parent cast with as, so a field whose parent is not a RouteDataBlock
            // gets a NullReferenceException here.
            return ParentBlock.GetNextField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

		/// <summary>
		/// Returns the previous reachable field related to this one
		/// </summary>
		/// <param name="routeSettings">The route settings</param>
		/// <param name="requiredParallelName"><see cref="CheckDataBlock.GetPreviousField"/></param>
		/// <returns>The previous field related to this one or null if none exists</returns>
        internal IRouteDataField GetPrevious(IRouteSettings routeSettings, string requiredParallelName)
        {
            return ParentBlock.GetPreviousField(this.GetRoutePath(true), routeSettings, true, requiredParallelName);
        }

        /// <summary>
        /// the parent record's route settings (if ordered after all RoutePaths have been filled))
        /// </summary>
        internal IRouteSettings RouteSettings
        {
            // MainDataOwner is cast directly, so it must implement IRouteDataRecord or this throws
            // InvalidCastException.
            get { return ((IRouteDataRecord)MainDataOwner).RouteSettings; }
        }

        /// <summary>
        /// Converts from <see cref="RouteStatus"/> to <see cref="PritaNor.Blaise.Data.DataValues.RouteStatus"/>
        /// </summary>
        /// <param name="routeStatus">The enum value to convert</param>
        /// <returns>The converted enum value</returns>
        internal static PritaNor.Blaise.Data.DataValues.RouteStatus ToDataValuesRouteStatus(RouteStatus routeStatus)
        {
            // Unspecified has no member of the same name in the data values enum, so it is
            // mapped to OffRoute by hand.
            if(routeStatus == RouteStatus.Unspecified)
            {
                return PritaNor.Blaise.Data.DataValues.RouteStatus.OffRoute;
            }
            // Every other member is mapped by name. A RouteStatus member with no same-named member
            // in the target enum makes Enum.Parse throw ArgumentException.
            return (PritaNor.Blaise.Data.DataValues.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), Enum.GetName(typeof(RouteStatus), routeStatus));
        }

        /// <summary>
        /// Whether the field should be off, on (readonly) or on (editable)
        /// </summary>
        public DataEntryStatus DataEntryStatus
        {
            get
            {
                // false means errors count here, unlike in AreFillsDetermined, so a field that is
                // reachable but has errors can get a different status.
                switch (GetRouteStatus(RouteSettings.ReachabilityRouteInformationSource, false))
                {
                    case RouteStatus.Ask:
                        return DataEntryStatus.Editable;
                    case RouteStatus.Show:
                        return DataEntryStatus.Readonly;
                    // Every status other than Editable or Readonly, including error statuses,
                    // makes the field Hidden.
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
                return ToDataValuesRouteStatus(GetRouteStatus(RouteSettings.ReachabilityRouteInformationSource, false));
            }
        }
		#endregion
	}
}
