/*
 * Models a data record whose fields, checks and groups are all served by one DataBlock, while
 * check settings choose which parallel is active. The constructor builds the check settings, then
 * the data block, then the main, primary-key and block parallels, in that order. ExecuteRules runs
 * on the main parallel: it clears external data and may open a trace. Afterwards FinalizeCheck
 * re-arms ForgetCheckInformation, which drops cached check results once after a settings change, a
 * mode switch or an unvalidated read. In hierarchical mode, XML reading and writing handle the
 * check settings and the data block in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime.Data.IServiceContract;


namespace PritaNor.Blaise.Data.DataStructure
{
	using Meta = PritaNor.Blaise.Meta.Runtime;
	using Data = PritaNor.Blaise.Data.Shared;
	using Expr = PritaNor.Blaise.Meta.Runtime.Expressions;
	using Instr = PritaNor.Blaise.Instrument.Settings;

	// =========================================================================

	/// <summary> Class representing a Blaise hierarchical record. </summary>
	public class HierarchicalDataRecord : DataRecord, IHierarchicalRecord, IDataBlockOwner
	{
		private DataBlock            _datablock;
		private CheckSettings        _checkSettings;
		private PrimaryKeyParallel _primaryKeyParallel;
		private MainParallel             _mainParallel;
		private ParallelCollection          _parallels;

		/// <summary>
		/// Created lazily by the ExternalDataCollection property and null until first used, which
		/// is why InitCheck tests it.
		/// </summary>
		private PritaNor.Blaise.Data.DataStructure.DataRecordItems.ExternalDataCollection _externalDataCollection;
		/// <summary>
		/// True once cached check results have been dropped. It keeps ForgetCheckInformation from
		/// repeating that work until a rules run or an XML read sets it back to false.
		/// </summary>
		private bool _checkInfoIsForgotten;
		private PritaNor.Blaise.Runtime.Data.IServiceContract.IDataServiceProvider _dataServiceProvider;
  

		protected internal HierarchicalDataRecord( Meta.IPreparedDatamodel datamodel, Instr.DataEntryBehaviour deb = Instr.DataEntryBehaviour.Cawi)
			: base( datamodel )
		{
			// By the time this throws, the base constructor has already run with the null
			// datamodel.
			if ( datamodel == null )  throw new ArgumentNullException( "datamodel" );

			// Check settings are created first because GetActiveParallel at the end of the
			// constructor reads their active parallel kind. The Changed subscription makes any
			// later settings change drop cached check results.
			_checkSettings = CreateCheckSettings( deb );
			_checkSettings.Changed += _checkSettings_Changed;
			_checkInfoIsForgotten = false;
    


			// The data block must exist before the parallels and before any access to Fields,
			// Checks or Groups, since all of them read it.
			_datablock = CreateDataBlock();
			InitDataBlock( _datablock );

			_mainParallel = CreateMainParallel();
			// Going through the property creates the primary key parallel only when
			// HasPrimaryKeyParallel reports one; otherwise the field stays null.
			_primaryKeyParallel = PrimaryKeyParallel;
			_parallels = CreateParallels();

			// This runs last because it can return the primary key, block or main parallel, so all
			// of them must already be built.
			GetActiveParallel().IsActive = true;
		}

		public IDataServiceProvider DataServiceprovider
		{
			get { return _dataServiceProvider; }
			set { _dataServiceProvider = value; }
		}


		private void _checkSettings_Changed(object sender, PropertyChangedEventArgs e)
		{
			ForgetCheckInformation();
		}


		public IProcedure GetUserDefinedProcedure( Meta.Procedures.IProcedureDefinition definition )
		{
			return new UserDefinedProcedure( definition, this );
		}


		public IUserDefinedFunction GetUserDefinedFunction( Meta.Procedures.IProcedureDefinition definition )
		{
			return new UserDefinedFunction( definition, this );
		}


		protected internal IRoutePath GetRoutePath( IDataField field )
		{
			return null;
		}


		// -- DataBlock and deriving properties ---------------------------------
		// ----------------------------------------------------------------------

		protected internal DataBlock DataBlock
		{
			get { return _datablock; }
		}


		protected virtual DataBlock CreateDataBlock()
		{
			return new DataBlock( this );
		}

		protected virtual ParallelCollection CreateParallels()
		{
			return new ParallelCollection( this );
		}

		protected internal virtual PrimaryKeyParallel CreatePrimaryKeyParallel()
		{
			return new PrimaryKeyParallel( this );
		}

		protected internal virtual CheckSettings CreateCheckSettings(Instr.DataEntryBehaviour deb = Instr.DataEntryBehaviour.Cawi)
		{
			return new CheckSettings( this );
		}


		public PrimaryKeyParallel PrimaryKeyParallel
		{
			get {
                // Created on first read, and only for datamodels that have a primary key parallel;
                // later reads return the same instance.
                if ((_primaryKeyParallel == null) && PritaNor.Blaise.Data.DataStructure.PrimaryKeyParallel.HasPrimaryKeyParallel( this ))  _primaryKeyParallel = CreatePrimaryKeyParallel();
				return _primaryKeyParallel;
			}
		}


		protected internal virtual MainParallel CreateMainParallel()
		{
			return new MainParallel( this );
		}

		public MainParallel MainParallel
		{
			get { return _mainParallel; }
		}

		public IDefinedParallelCollection Parallels
		{
			get { return _parallels; }
		}
		// ----------------------------------------------------------------------

		protected internal void ForgetCheckInformation()
		{
			// Only the first call after a rules run or an XML read reaches the data block;
			// repeated calls return at once.
			if ( _checkInfoIsForgotten ) return;
			
			_datablock.ForgetCheckInformation();

			_checkInfoIsForgotten = true;
		}
		// ----------------------------------------------------------------------

		protected virtual void InitDataBlock( DataBlock dataBlock )
		{
			dataBlock.MainDataOwner = this;
			// Every field change reported by the block reaches _datablock_Changed.
			dataBlock.Changed += _datablock_Changed;
		}


		private void _datablock_Changed( object sender, FieldChangedEventArgs e )
		{
			// Only the New status moves to Changed; a record in any other status keeps it.
			if ( this.FormStatus == Data.FormStatus.New )
			{
				this.FormStatus = Data.FormStatus.Changed;
			}
		}


		// -- Hierarchical record interface -------------------------------------
		// ----------------------------------------------------------------------

		public bool HasChildren
		{
			get { return _datablock.HasChildren; }
		}

		public override IFieldCollection Fields
		{
			get { return _datablock.Fields; }
		}
		public override ICheckCollection Checks
		{
			get { return _datablock.Checks; }
		}
		public IGroupCollection Groups
		{
			get { return _datablock.Groups; }
		}

		public IGroup GetGroup( string name )
		{
			// An empty name also throws ArgumentNullException, not only null.
			if ( string.IsNullOrEmpty( name ) ) throw new ArgumentNullException( "name" );

			return _datablock.GetObject( Meta.ObjectStructure.Group, name ) as IGroup;
		}


		public override void ClearData()
		{
			_datablock.ClearData();
		}
		// ----------------------------------------------------------------------

		public ICheckSettings CheckSettings
		{
			get { return _checkSettings; }
		}


		public IField GetField( Expr.INameExpression name )
		{
			return _datablock.GetObject( name, this.CheckSettings ) as IField;
		}


		protected internal override IField GetField( string name, bool createwithoutmeta, bool mustExist)
		{
			return _datablock.GetObject( Meta.ObjectStructure.Field, name, mustExist ) as IField;
		}

		/// <remarks>
		///	Datarecords doen niet aan directe toegang via het field- en checks-object
		/// </remarks>
		protected override NamedFieldCollection CreateFields()
		{
			// Fields and Checks above are served by the data block, so no named collection is
			// built here.
			return null;
		}

		/// <remarks>
		///	idem zie methode hierboven
		/// </remarks>
		protected override NamedCheckCollection CreateChecks()
		{
			return null;
		}
		// ---------------------------------------------------------------------------

		private void InitCheck()
		{
			// Drops external data looked up during an earlier run, so this run reads it afresh.
			if ( _externalDataCollection != null ) _externalDataCollection.Clear();
		}

		internal PritaNor.Blaise.Data.DataStructure.DataRecordItems.ExternalDataCollection ExternalDataCollection
		{
			get
			{
				if ( _externalDataCollection == null ) _externalDataCollection = new PritaNor.Blaise.Data.DataStructure.DataRecordItems.ExternalDataCollection();
				return _externalDataCollection;
			}
		}


		private void FinalizeCheck()
		{
			// Resetting the flag lets the next settings change or mode switch drop check results
			// again.
			_datablock.FinalizeCheck();
			_checkInfoIsForgotten = false;
		}
		// -- Helper Methods ----------------------------------------------------
		// ----------------------------------------------------------------------
		private Field GetField( Expr.ILocalNameExpression name )
		{
			// An atomic name is looked up directly. An array member resolves only with a constant
			// index: A[3] finds array field A and returns its element at index 3. A computed
			// index, or an array part that is not an ArrayField, gives null.
			switch ( name.NameStructure )
			{
			case Expr.NameStructure.Atomic :
				Expr.IAtomicNameExpression atomicName = name as Expr.IAtomicNameExpression;
				
				return GetField( atomicName.Name ) as Field;

			case Expr.NameStructure.ArrayMember :
				Expr.IArrayMemberExpression arrayMember = name as Expr.IArrayMemberExpression;
				
				if ( arrayMember.Index.ExpressionStructure == Expr.ExpressionStructure.ValueConstant )
				{
					Expr.IIntegerConstantExpression indexConstant = arrayMember.Index as Expr.IIntegerConstantExpression;
					ArrayField arrayField = GetField( arrayMember.Array ) as ArrayField;

					if ( arrayField != null )
						return arrayField[(int)indexConstant.Value] as Field;
				}
				break;
			}

			return null;
		}

		// ----------------------------------------------------------------------

		
		protected internal bool IsPrimaryKeyParallelActive
		{
			// This test uses the active parallel kind, while IsMainParallelActive tests only
			// whether the active parallel name is empty.
			get { return _checkSettings.ActiveParallelKind == ParallelKind.PrimaryKey; }
		}

		protected internal bool IsMainParallelActive
		{
			get { return string.IsNullOrEmpty(CheckSettings.ActiveParallelName); }
		}

		protected internal BlockParallel ActiveBlockParallel
		{
			// The as-cast yields null when the active name does not give a BlockParallel.
			get { return _parallels.GetBlockParallel( _checkSettings.ActiveParallelName ) as BlockParallel; }
		}


		protected internal CheckParallel GetActiveParallel()
		{
			// Any kind other than PrimaryKey or Block falls back to the main parallel.
			switch ( _checkSettings.ActiveParallelKind )
			{
				case ParallelKind.PrimaryKey : return this.PrimaryKeyParallel;
				case ParallelKind.Block      : return ActiveBlockParallel;
				default                      : return this.MainParallel;
			}
		}

		protected internal CheckParallel GetCheckParallel()
		{
			// ExecuteRules() and IsExecuteRulesNeeded both use this, so they work on the main
			// parallel whichever parallel is active.
			return this.MainParallel;
		}


		public void ExecuteRules()
		{
			ExecuteRules( GetCheckParallel() );
		}

		public bool IsExecuteRulesNeeded
		{
			get { return GetCheckParallel().IsExecuteRulesNeeded( CheckSettings ); }
		}


		protected virtual void ExecuteParallelRules(CheckParallel parallel)
		{
			parallel.ExecuteRules(this.CheckSettings);
		}


		internal TraceRules GetTraceRules()
		{
			return _checkSettings.TraceRules;
		}


		protected internal void ExecuteRules( CheckParallel parallel )
		{
			// The finally block runs FinalizeCheck and closes the trace even when rule execution
			// throws.
			try
			{
				// Tracing happens only with a non-empty trace path. Open starts a new, uniquely
				// named file for each run, holding one RECORD section.
				if ( !string.IsNullOrEmpty( this.CheckSettings.TracePath ) )
				{
					GetTraceRules().Open();
					GetTraceRules().BeginSection( "RECORD" );
				}

				// Clearing external data before the parallel runs keeps results from an earlier
				// run out of this one.
				InitCheck();

				ExecuteParallelRules( parallel );
			}
			finally
			{
				// FinalizeCheck runs before EndSection, and the same TracePath test as above
				// decides whether the trace is closed.
				FinalizeCheck();

				if ( !string.IsNullOrEmpty( this.CheckSettings.TracePath ) )
				{
					GetTraceRules().EndSection();
					GetTraceRules().Close();
				}
			}
		}



		public override ICheck GetCheck( string name )
		{
			return _datablock.GetObject( Meta.ObjectStructure.Check, name ) as ICheck;
		}
		// ---------------------------------------------------------------------------

		string IDataBlockOwner.Name
		{
			// As data block owner, the record reports an empty name and gives the datamodel
			// instance as its definition.
			get { return string.Empty; }
		}

		Meta.IObjectScope IDataBlockOwner.Definition
		{
			get { return this.DatamodelInstance; }
		}
		// ---------------------------------------------------------------------------

		internal void SwitchMode()
		{
			// Cached check results are dropped before the block switches mode.
			this.ForgetCheckInformation();
			_datablock.SwitchMode();
		}
		// ----------------------------------------------------------------------

		public override Data.ValidationStatus ValidationStatus
		{
			get
			{
				// A change that has not been checked yet reports NotChecked until rules run again;
				// otherwise the data block's own status is returned.
				if ( _datablock.IsJustChanged )
				{
					return Data.ValidationStatus.NotChecked;
				}
				
				return _datablock.BlockStatus;
			}
		}
		// -- Stream handling ---------------------------------------------------

		private const string xmlElementName = "HierarchicalRecord";

		protected override string ElementName( XmlRecordWriteMode mode )
		{
			// Only hierarchical mode uses this record's own element name; every other mode uses
			// the base name.
			if ( mode == XmlRecordWriteMode.HierarchicalRecord ) return xmlElementName;
			return base.ElementName ( mode );
		}
 
		// ----------------------------------------------------------------------

		protected internal override bool IsStartElement( XmlReader reader, out bool isHierarchicalRecord )
		{
			// Sets the out flag to true when this record's own element is found; the base decides
			// for any other element.
			if ( reader.IsStartElement( xmlElementName ) )
			{
				isHierarchicalRecord = true; return true;
			}
			else
				return base.IsStartElement( reader, out isHierarchicalRecord );
		}

		// ----------------------------------------------------------------------

		protected internal override void ReadXmlElements( XmlReader reader, bool isValidatedRecord, bool rulesChecksumChanged )
		{
			// Validated records read the check settings and then the data block, the same order in
			// which WriteXmlElements writes them, so the two methods must change together.
			if ( isValidatedRecord )
			{
				_checkSettings.ReadXml( reader, true );
				_datablock.ReadXml( reader, rulesChecksumChanged );
			}
			else
				base.ReadXmlElements( reader, isValidatedRecord, rulesChecksumChanged );
		}


		private const string xmlDataEntrySettingsName = "DataEntrySettingsName";

		protected internal override void ReadXmlAttributes( XmlReader reader, bool isValidatedRecord, out bool rulesChecksumChanged )
		{
			base.ReadXmlAttributes( reader, isValidatedRecord, out rulesChecksumChanged );
			// Unvalidated records take the data entry settings name from the attribute that
			// WriteXmlAttributes writes outside hierarchical mode.
			if ( ! isValidatedRecord )
			{
				_checkSettings.SetDataEntrySettingsName( reader.GetAttribute( xmlDataEntrySettingsName ), true );
			}
		}


		protected internal override void WriteXmlElements( XmlWriter writer, XmlRecordWriteMode mode, Meta.FieldKind fieldKindFilter )
		{
			if ( mode == XmlRecordWriteMode.HierarchicalRecord )
			{
				_checkSettings.WriteXml( writer );
				_datablock.WriteXml( writer );
			}
			else
				base.WriteXmlElements( writer, mode, fieldKindFilter );
		}

		protected internal override void WriteXmlAttributes( XmlWriter writer, XmlRecordWriteMode mode, Meta.FieldKind fieldKindFilter )
		{
			base.WriteXmlAttributes( writer, mode, fieldKindFilter );

			// The attribute is written only outside hierarchical mode, and only for records whose
			// status is not NotChecked.
			if ( ( mode != XmlRecordWriteMode.HierarchicalRecord ) && ( ValidationStatus != Data.ValidationStatus.NotChecked ) )
			{
				writer.WriteAttributeString( xmlDataEntrySettingsName, this.CheckSettings.DataEntrySettingsName );
			}
		}


		protected internal override void InitializeReadXml( bool isValidatedRecord, bool rulesChecksumChanged )
		{
			base.InitializeReadXml( isValidatedRecord, rulesChecksumChanged );

			// When the record is unvalidated or the rules checksum changed, stored check results
			// are dropped rather than reused.
			if ( ( ! isValidatedRecord ) || rulesChecksumChanged )
			{
				this.ForgetCheckInformation();
			}
		}

		protected internal override void FinalizeReadXml( bool isValidatedRecord )
		{
			// Clearing the flag re-arms ForgetCheckInformation for the next change after loading.
			_checkInfoIsForgotten = false;

			if ( isValidatedRecord )
			{
				_datablock.FinalizeReadXml();
				_checkSettings.FinalizeReadXml();
			}
		}


		protected override XmlRecordWriteMode StreamMode
		{
			get
			{
				// When route information comes from the runtime route status, only on-route data
				// is streamed.
				if ( this.CheckSettings.ReachabilityRouteInformationSource == Instr.RouteInformationSource.RuntimeRouteStatus )
				{
					return XmlRecordWriteMode.OnRouteData;
				}
				
				return base.StreamMode;
			}
		}
		// ----------------------------------------------------------------------

		public override string ActiveMode
		{
			get
			{
				return base.ActiveMode;
			}

			set
			{
				// Null, empty, or a case-insensitive match of the current mode is ignored; for
				// example, going from "Edit" to "edit" causes no switch.
				if ( !string.IsNullOrEmpty( value ) && !string.Equals( this.ActiveMode, value, StringComparison.OrdinalIgnoreCase ) )
				{
					base.ActiveMode = value;

					// The mode is switched only when the base setter left a non-null mode.
					if ( this.ActiveMode != null ) this.SwitchMode();
				}
			}
		}

		public string ID
		{
			get { return string.Empty; }
		}

		public Meta.IMainDataOwnerDefinition Definition
		{
			get { return DatamodelInstance; }
		}

		public IField GetFieldByID( string id )
		{
			return _datablock.GetObjectByID( Meta.ObjectStructure.Field, id ) as IField;
		}

		public ICheck GetCheckByID( string id )
		{
			return _datablock.GetObjectByID( Meta.ObjectStructure.Check, id ) as ICheck;
		}

		public bool? EvalBoolExpression( Expr.IExpression expression )
		{
			return _datablock.EvalBoolExpression( expression, this.CheckSettings, null );
		}

		public IEnumerable<IField> GetDirectFields()
		{
			// Direct fields are those with no parent group.
			return new PredicateEnumerable<IField>( f => ( f as Field ).ParentGroup == null, Fields );
		}

		public IEnumerable<IGroup> GetDirectGroups()
		{
			// Returns null when there are no groups; otherwise keeps only the groups that have no
			// parent group.
			return Groups == null ? null : new PredicateEnumerable<IGroup>( g => ( g as Group ).ParentGroup == null, Groups );
		}
	}
}
