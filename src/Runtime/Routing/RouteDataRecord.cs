using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Runtime.Routing.Parallels;

namespace PritaNor.Blaise.Runtime.Routing
{
	/// <summary>
	/// Context of an IRouteHierarchicalRecord in a data block or data object collection(derived ifrom <see cref="IRouteDataRecord"/>)
	/// </summary>
	public class RouteDataRecord : HierarchicalDataRecord, IRouteDataRecord, PritaNor.Blaise.Runtime.Data.IServiceContract.IHasDataServiceProvider
	{
        /// <summary>
        /// Stays null until needed. WriteXmlElements writes the role fills only when this is
        /// non-null, and ReadXmlElements sets it back to null when the stream has no fill element.
        /// </summary>
        private DataRecordFillCollection _computedRoleFills;
		/// <summary>
		/// Xml element name
		/// </summary>
        private const string xmlElementName = "RouteDataRecord";

		#region <xs:complexType name="RouteDataRecord">
		//  <xs:complexContent>
		//    <xs:extension base="PreparedHierarchicalDataRecord">
		//      <xs:sequence>
		//        <xs:element name="RouteSettings" type="RouteSettings" minOccurs="0" />
		//        <xs:element name="RouteLog" type="RouteLog" minOccurs="0" />
		//		<xs:element name="TaskInfo" type="RouteTaskInfo" minOccurs="0" />
		//        <xs:element name="ComputedFillCollection" minOccurs="0" />
		//      </xs:sequence>
		//    </xs:extension>
		//  </xs:complexContent>
		//</xs:complexType>
		#endregion

		#region datarecord
		//<xs:complexType name="RouteDataRecord">
		//    <xs:complexContent>
		//      <xs:extension base="HierarchicalDataRecord">
		//        <xs:sequence>
		//          <xs:element name="RouteSettings" type="RouteSettings" minOccurs="0" />
		//          <xs:element name="RouteLog" type="RouteLog" minOccurs="0" />
        //          <xs:element name="TaskInfo" type="RouteTaskInfo" minOccurs="0" />
        //          <xs:element name="ComputedFillCollection" minOccurs="0" />
        //          <xs:element name="ActiveMode" type="Routing.ModeType" minOccurs="0" />
        //          <xs:element name="ModeHistory" type="Routing.ModeHistory" minOccurs="0" />
        //          <xs:element name="ModeStatus" type="ModeStatus" minOccurs="0" />
        //        </xs:sequence>
		//      </xs:extension>
		//    </xs:complexContent>
		//</xs:complexType>

        /// <summary>
        /// Creates a configured route data record
        /// </summary>
        /// <param name="datamodel">The datamodel to create a data record for</param>
        /// <param name="deb">Serialization related</param>
        protected internal RouteDataRecord(IPreparedDatamodel datamodel, DataEntryBehaviour deb = DataEntryBehaviour.CheckedEditing)
            : base(datamodel, deb)
        {
        }

        #region abstract members

        /// <summary>
        /// create the check settings object
        /// </summary>
        /// <returns>Specific check settings</returns>
        protected internal override CheckSettings CreateCheckSettings(DataEntryBehaviour deb = DataEntryBehaviour.CheckedEditing)
        {
            return new RouteSettings(this, deb);
        }

        /// <summary>
        /// create route datablock
        /// </summary>
        /// <returns>a new datablock</returns>
        protected override DataBlock CreateDataBlock()
        {
            return new RouteDataBlock(this);
        }


        /// <summary>
        /// create route primary key parallel
        /// </summary>
        /// <returns>a new parallel</returns>
        protected internal override PrimaryKeyParallel CreatePrimaryKeyParallel()
        {
            return new RoutePrimaryKeyParallel(this);
        }
        
        /// <summary>
        /// create route main parallel
        /// </summary>
        /// <returns>a new parallel</returns>
        protected internal override MainParallel CreateMainParallel()
        {
            return new RouteMainParallel(this);
        }
 


        #endregion

        #region writing helpers

        /// <summary>
        /// Indicates whether the next element is a start element
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        /// <param name="isHierarchicalRecord">True if this is a hierarchical record</param>
        /// <returns>Whether the next element is a start element</returns>
        protected internal override bool IsStartElement(XmlReader reader, out bool isHierarchicalRecord)
        {
            // The UserTabSheet element name is recognised here so that records written in that
            // mode (see ElementName) can be read back as hierarchical records.
            if (reader.IsStartElement(xmlElementName))
            {
                isHierarchicalRecord = true;
                return true;
            }
            return base.IsStartElement(reader, out isHierarchicalRecord);
        }

        /// <summary>
        /// Xml element name
        /// </summary>
        /// <param name="mode">the xml output mode</param>
        /// <returns>The name of the xml element</returns>
        protected override string ElementName(XmlRecordWriteMode mode)
        {
            // Must match the name tested in IsStartElement; otherwise records written in this mode
            // cannot be read back.
            if (mode == XmlRecordWriteMode.HierarchicalRecord)
            {
                return xmlElementName;
            }
            return base.ElementName(mode);
        }

        #endregion

        #endregion

        #region IRouteData members
		/// <summary>
		/// A route field
		/// </summary>
		/// <param name="name">The field name</param>
		/// <returns>The field inside the data record or null</returns>
        public IRouteField GetRouteField(INameExpression name)
		{
            return GetField(name) as IRouteField;
		}

        /// <summary>
        /// A route field
        /// </summary>
        /// <param name="name">The field name</param>
        /// <returns>The field inside the data record or null</returns>
        public IRouteField GetRouteField(string name)
        {
            return GetField(name) as IRouteField;
        }

        /// <summary>
        /// Derived from <see cref="IRouteData"/>
        /// </summary>
        public IRouteSettings RouteSettings
        {
            get
            {
                // Is null when CheckSettings is not an IRouteSettings. CreateCheckSettings always
                // creates a RouteSettings, so that only happens if it is overridden.
                return CheckSettings as IRouteSettings;
            }
        }

		/// <summary>
		/// Derived from <see cref="IRouteData"/>
		/// </summary>
		/// <returns>Returns null in case the route settings are not initialized or
		/// are not of the RouteSettings type of this namespace</returns>
        internal RouteSettings GetRouteSettings()
        {
            return RouteSettings as RouteSettings;
        }
        #endregion

        #region RouteData Extensions

        #region Parallel Members

        /// <summary>
        /// create route specific parallel collection
        /// </summary>
        /// <returns>the new collection</returns>
        protected override ParallelCollection CreateParallels()
        {
            return new RouteParallelCollection(this);
        }

        /// <summary>
        /// RoutePrimaryKeyParallel
        /// </summary>
        internal RoutePrimaryKeyParallel RoutePrimaryKeyParallel
        {
            get { return PrimaryKeyParallel as RoutePrimaryKeyParallel; }
        }

        /// <summary>
        /// ActiveRouteParallel
        /// </summary>
        internal IRouteParallel ActiveRouteParallel
        {
            get { return GetActiveParallel() as IRouteParallel; }
        }

        #endregion

        #region fills

        /// <summary>
        /// Collection of defined fill variables that where detected whene expanding the DataRecord texts.
        /// </summary>
        public IComputedFillCollection ComputedFills
        {
            get
            {
                // The record's own fills are kept under the key "Title". If that entry is missing,
                // a new empty collection is returned and it is not stored.
                int index = FillsDictionary.IndexOf("Title");
                if (index >= 0)
                {
                    return FillsDictionary[index];
                }
                return new ComputedFillCollection();
            }
        }

        /// <summary>
        /// Collects the names of defined variables from question wording texts only; fills.SetItem
        /// is called once for each occurrence of a name.
        /// </summary>
        private static ComputedFillCollection GetFillCollection(ITextCollection texts, DataBlock dataBlock)
		{
			ComputedFillCollection fills = new ComputedFillCollection();
			foreach (IText text in texts)
			{
				if (text.TextType == TextType.Composed)
				{
					// The cast assumes every QuestionWording text is an IComposedText; any other
					// type throws InvalidCastException.
					foreach (ITextElement textElement in ((IComposedText)text).TextElements)
					{
						if (textElement.Structure == TextElementStructure.Variable)
						{
							IVariableTextElement variableElement = (IVariableTextElement)textElement;
							fills.SetItem(variableElement.Name);
						}
					}
				}
			}
			return fills; 
		}
        #endregion

        #endregion

        #region method overrides
        #region IHierarchicalRecord Navigation
        /// <summary>
        /// Returns the first field that may be filled with a value by the user. This is the first
        /// unprotected field.
        /// </summary>
        /// <returns>The requested field</returns>
        public IRouteDataField FirstField()
        {
            // The rules must have run before navigation, because reachability and route statuses
            // come from the last rule execution.
            ValidateRecordIfNeeded();
            return ActiveRouteParallel.FirstField(RouteSettings);
        }

        /// <summary>
        /// Returns the last field that may be filled with value by the user. This may be the
        /// last field in the data record or the one but last field if that field's
        /// value depends on the last field.
        /// </summary>
        /// <returns>The requested field</returns>
        public IRouteDataField LastField()
        {
            // The flag tells the parallel whether the rules have just run, so it can take into
            // account route state that was rebuilt in this call.
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.LastField(RouteSettings, recordExecutedAndValidated);
        }

        /// <summary>
        /// Returns the next reachable field in traversal order. (note: this is to order 
        /// all record blocks, not only the active blocks etc.
        /// </summary>
        /// <param name="current">The starting field</param>
        /// <returns>The next field</returns>
        public IRouteDataField NextField(IRouteDataField current)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.NextField(RouteSettings, current, recordExecutedAndValidated);
        }

        /// <summary>
        /// Returns the previous <b>reachable</b> field in traversal order.
        /// </summary>
        /// <param name="current">The starting field</param>
        /// <returns>The previous field</returns>
        public IRouteDataField PreviousField(IRouteDataField current)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.PreviousField(RouteSettings, current, recordExecutedAndValidated);
        }

        /// <summary>
        /// Returns whether the data capture process may request to start data entry at the specified field by reaching the field or
        /// by continuing to data entry when user interface is first initialized to this datarecord. It only checks
        /// if the route instrument allow access to the field, not if a route to the field exists.
        /// This is: If it is not the active parallel, it is true when
        ///  1) The DataBlockMustVisible setting allows the field's ancestor blocks to become visible
        ///  2) The DataEntryBehaviour allows this action
        ///  3) The FieldMustBeDone route instrument settings allows that the field has no answer (when starting from the bottom)
        /// </summary>
        /// <returns>True if the data capture process may have read access to the specified field</returns>
        public bool IsAllowed(IRouteDataField field)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.IsAllowed(RouteSettings, field, recordExecutedAndValidated);
        }
        #endregion

        /// <summary>
        /// Checks whether the record needs to be validated if so validates it
        /// </summary>
        /// <returns>True if the record needed to be validated</returns>
        internal bool ValidateRecordIfNeeded()
        {
            // Read before ExecuteRules so the return value reports whether this call did the
            // validation.
            bool needsValidation = IsExecuteRulesNeeded;
            if (needsValidation)
            {
                ExecuteRules();
            }
            return needsValidation;
       }

        /// <summary>
        /// <see cref="RecordUnit.ExecuteParallelRules"/>
        /// </summary>
        /// <param name="parallel">the parallel to execute</param>
        protected override void ExecuteParallelRules(CheckParallel parallel)
        {
            // The base rules must run first, because the fills use values those rules assign.
            base.ExecuteParallelRules(parallel);
            // Fills are computed only for the active parallel. Running other parallels leaves them
            // unchanged.
            if (parallel.Kind == ParallelKind.Main)
            {
                ((RouteDataBlock)DataBlock).ComputeFills(CheckSettings, ComputedRoleFills.AllFills);
            }           
        }

        /// <summary>
        /// <see cref="XmlDataObject.GetVersion"/>
        /// </summary>
        /// <param name="mode"><see cref="XmlDataObject.GetVersion"/></param>
        /// <returns><see cref="XmlDataObject.GetVersion"/></returns>
        protected override int GetVersion(XmlRecordWriteMode mode)
        {
            // The && chain checks Parallels.Count before the cast, so an empty collection skips
            // the cast.
            if (mode == XmlRecordWriteMode.HierarchicalRecord &&
                    Parallels.Count > 0 && ((RouteParallelCollection)Parallels).HasKeepBlockParallel)
            {
                // Only UserTabSheet output with a keep-block parallel uses these versions: 4 when
                // an active mode is set, 3 otherwise. A reader must recognise both.
                return ActiveMode != null ? 4 : 3; // the only version that has ignores keep blocks and the comouted role fills dictionary
            }
            return base.GetVersion(mode);
        }

        #region Xml reader & writer

        // see RecordUnit
		//<xs:complexType name="RouteDataRecord">
		//  <xs:complexContent>
		//    <xs:extension base="PreparedHierarchicalDataRecord">
		//      <xs:sequence>
		//        <xs:element name="RouteSettings" type="RouteSettings" minOccurs="0" />
		//        <xs:element name="RouteLog" type="RouteLog" minOccurs="0" />
        //        <xs:element name="TaskInfo" type="RouteTaskInfo" minOccurs="0" />
        //        <xs:element ref="ComputedFillCollection" minOccurs="0" />
		//      </xs:sequence>
		//    </xs:extension>
		//  </xs:complexContent>
		//</xs:complexType>
        
        /// <summary>
        /// Writes the xml elements
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void WriteXmlElements(XmlWriter writer, XmlRecordWriteMode mode, FieldKind fieldKindFilter)
        {
            base.WriteXmlElements(writer, mode, fieldKindFilter);
            // The role fills are written only when they were created, so a record that has no role
            // fills writes no element for them.
            if (mode == XmlRecordWriteMode.HierarchicalRecord && _computedRoleFills != null)
            {
                _computedRoleFills.WriteXml(writer);
            }
        }

        /// <summary>
        /// Reads the Xml elements
        /// </summary>
        /// <param name="reader">The reader</param>
        protected internal override void ReadXmlElements(XmlReader reader, bool isValidatedRecord, bool rulesChecksumChanged)
        {
            base.ReadXmlElements(reader, isValidatedRecord, rulesChecksumChanged);
            // Fills are stored only for validated records, so the reader looks for them only then.
            if (isValidatedRecord)
            {
                // The fill element is optional, so the reader checks for it before reading.
                if (ComputedFillCollection.IsComputedFillCollectionAhead(reader))
                {
                    if (rulesChecksumChanged)
                    {
                        // The rules have changed, so the stored fills would be stale; skipping
                        // them keeps the reader in step with the stream. The existing
                        // _computedRoleFills are not changed here.
                        ComputedFillCollection.Skip(reader);
                    }
                    else
                    {
                        ComputedRoleFills.ReadXml(reader);
                    }
                }
                else
                {
                    // No fill element means the record has no stored role fills, so any fills held
                    // from before are dropped.
                    _computedRoleFills = null;
                }
            }
        }
        #endregion

        private DataRecordFillCollection ComputedRoleFills
        {
            get
            {
                if (_computedRoleFills == null)
                {
                    // Built from the current DataModel at first use.
                    _computedRoleFills = new DataRecordFillCollection(DataModel);
                }
                return _computedRoleFills;
            }
        }


        /// <summary>
        /// Computed fill dictionary
        /// </summary>
        public IComputedFillCollectionDictionary FillsDictionary
        {
            get { return ComputedRoleFills.FillsDictionary; }
        }

        #endregion
        #region IRouteData Members

        /// <summary>
        /// derived from IRouteData
        /// </summary>
        /// <param name="name">The group name</param>
        /// <returns>The group or null if a group with the specified name doesn't exist</returns>
        public IRouteGroup GetRouteGroup(string name)
        {
            return GetGroup(name) as IRouteGroup;
        }

        /// <summary>
        /// Derived from <see cref="IRouteData"/>
        /// </summary>
        /// <param name="field"><see cref="IRouteData"/></param>
        /// <returns><see cref="IRouteData"/></returns>
        public bool IsAllowed(IRouteBlockField field)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.IsAllowed(RouteSettings, field, recordExecutedAndValidated);
        }

        /// <summary>
        /// Derived from <see cref="IRouteData"/>
        /// </summary>
        /// <param name="group"><see cref="IRouteData"/></param>
        /// <returns><see cref="IRouteData"/></returns>
        public bool IsAllowed(IRouteGroup group)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.IsAllowed(RouteSettings, group, recordExecutedAndValidated);
        }

        /// <summary>
        /// Derived from <see cref="IRouteData"/>
        /// </summary>
        /// <param name="allowLeaveParallel"><see cref="IRouteData.LastField"/></param>
        /// <returns><see cref="IRouteData.LastField"/></returns>
        public IRouteDataField LastField(bool allowLeaveParallel)
        {
            bool recordExecutedAndValidated = ValidateRecordIfNeeded();
            return ActiveRouteParallel.LastField(RouteSettings, recordExecutedAndValidated, allowLeaveParallel);
        }

        #endregion

        #region Data service provider

        /// <summary>
        /// The explicit interface implementations forward both the IRouteDataRecord and the
        /// IHasDataServiceProvider members to the one base property, so the two always return and
        /// set the same provider.
        /// </summary>
        PritaNor.Blaise.Runtime.Data.IServiceContract.IDataServiceProvider IRouteDataRecord.DataServiceprovider
        {
            get { return base.DataServiceprovider; }
            set { base.DataServiceprovider = value; }
        }

        PritaNor.Blaise.Runtime.Data.IServiceContract.IDataServiceProvider PritaNor.Blaise.Runtime.Data.IServiceContract.IHasDataServiceProvider.DataServiceprovider
        {
            get { return base.DataServiceprovider; }
            set { base.DataServiceprovider = value; }
        }

        #endregion
    }
}
