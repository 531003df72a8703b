using System;
using System.Xml;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Name scope base class
	/// </summary>
	abstract class NameScopeDefinition : MetaDefinition, IBaseNameScope, IHasGetModeLocalRoutePaths
	{
		#region Fields

		AtomicRoutePathCollection _localRoutePath;
		RoutePathCollection _routePath;
		FieldsToKeepManager _fieldsToKeepManager;

		/// <summary>
		/// The routepath per RoutePathMode ()
		/// </summary>
		ModeAtomicRoutePathsCollection _modeLocalRoutePaths;
		#endregion

		/// <summary>
		/// The three child collections occupy slots StartChildIndex, +1 and +2 of _children in this
		/// order: special answer settings, definitions, statements.
		/// </summary>
		protected abstract int StartChildIndex { get; }

		#region Constructor

		/// <summary>
		/// Constructor, create new children.
		/// </summary>
		protected NameScopeDefinition()
		{
			// Special answer settings are created first because the definitions take them as their
			// settings context.
			specialAnswerSettings = new SpecialAnswerSettingCollection();
			specialAnswerSettings.SetDefinitionsContext(this);

			definitions = new MetaDefinitionCollection();
			definitions.SetSettingsContext(specialAnswerSettings);
			definitions.SetDefinitionsContext(this);
		}

		#endregion

		protected int DefinitionsIndex { get { return StartChildIndex + 1; } }
		protected int StatementsIndex { get { return StartChildIndex + 2; } }
		protected int SpecialAnswerSettingsIndex { get { return StartChildIndex; } }

		#region Children

		protected internal MetaDefinitionCollection definitions
		{
			get { return _children.GetItem(DefinitionsIndex) as MetaDefinitionCollection; }
			set { _children.SetItem(DefinitionsIndex, value); }
		}

		protected internal StatementCollection statements
		{
			get { return _children.GetItem(StartChildIndex + 2) as StatementCollection; }
			set { _children.SetItem(StartChildIndex + 2, value); }
		}

		protected internal SpecialAnswerSettingCollection specialAnswerSettings
		{
			get { return _children.GetItem(StartChildIndex) as SpecialAnswerSettingCollection; }
			set { _children.SetItem(StartChildIndex, value); }
		}
	

		/// <summary>
		/// Returns the definitioncollection.
		/// </summary>
		public IMetaDefinitionCollection Definitions
		{
			get { return definitions; }
		}


		/// <summary>
		/// Get statements, create if not exists and desired.
		/// </summary>
		public IStatementCollection GetStatements(bool allowCreate)
		{
			// A non-short-circuit & is used, so allowCreate is evaluated either way; the result is
			// the same as with &&.
			if (statements == null & allowCreate)
			{
				statements = new StatementCollection();
				// Statements resolve names through definitions, so this context must be set before
				// any lookup.
				statements.SetDefinitionsContext(definitions);
			}
			return statements;
		}

		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get{ return specialAnswerSettings; }
		}

		#endregion Children

		protected virtual void ValidateStartChildren()
		{

		}

		/// <summary>
		/// Specification, definitions and statements
		/// </summary>
		protected virtual void ValidateDefinitions()
		{
			ValidateChild(Definitions,"Definitions",DefinitionsIndex);
		}

		public override void Validate()
		{
			base.Validate();
			ValidateStartChildren();
			// SPECIALANSWER SETTINGS
			ValidateChild(SpecialAnswerSettings,"SpecialAnswerSettings",SpecialAnswerSettingsIndex);
			ValidateDefinitions();
			if (statements != null)
			{
				ValidateChild(statements, "Statements", StatementsIndex);
				// Route paths are built only from valid statements. Mode-specific paths need a
				// data model with at least one mode.
				if (ValidationErrors.Count == 0)
				{
					//Generate routepath for each mode
					bool isModeSpecific;
					IDataModel dataModel = MainContext as IDataModel;
					this.GetLocalRoutePath(dataModel != null && dataModel.Modes.Count > 0 ? RoutePathMode.SearchMode : RoutePathMode.Default, out isModeSpecific);
					if (isModeSpecific)
						_modeLocalRoutePaths = statements.GetModeLocalRoutePaths(this.HierarchicalName, dataModel.Modes);
					CheckChildIsValid(statements, "Statements", StatementsIndex);
				}
			}
			if (ValidationErrors.Count == 0)
			{
				// Fields to keep are generated only when everything above is valid; an
				// ArgumentException from generation becomes a validation error instead of
				// propagating.
				try
				{
					GenerateFieldsToKeep();
					CheckChildIsValid(Definitions,"Definitions",DefinitionsIndex);
				}
				catch (ArgumentException e)
				{
					AddValidationError("Error generating fields to keep: " + e.Message);
				}
			}
		}

		internal IList<MetaDefinition> Parameters
		{
			get
			{
				List<MetaDefinition> parameters = new List<MetaDefinition>();
				for (int i = 0; i < definitions.Count; i++)
					if (definitions[i].DefinitionStructure == DefinitionStructure.Parameter)
						parameters.Add(definitions.GetItem(i));
				return parameters;
			}
		}

		/// <summary>
		/// Generates the needed fields to keep.
		/// </summary>
		private void GenerateFieldsToKeep()
		{
			_fieldsToKeepManager = new FieldsToKeepManager(definitions, statements);
			_fieldsToKeepManager.SetDataModelContext(MainContext, false);
			_fieldsToKeepManager.SetDefinitionsContext(Definitions);
			_fieldsToKeepManager.Generate();
		}

		protected internal override void BeginValidate()
		{
			// Clears the cached routes, including _modeLocalRoutePaths, and the fields to keep, so
			// they are rebuilt after a change.
			base.BeginValidate ();
			_localRoutePath = null;
			_routePath = null;
			_modeLocalRoutePaths = null;
			_fieldsToKeepManager = null;
		}

		/// <summary>
		/// Write this MetaDefinition and its subobjects to an Xml document.
		/// Overrides the method of MetaDefinition.
		/// </summary>
		/// <param name="writer">The Xml documentwriter to generate the Xml to.</param>
		/// <param name="settings">The document settings.</param>
		protected internal virtual void WriteStartChildren(XmlWriter writer, IDocumentSettings settings)
		{

		}		
				
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements (writer, settings);
			WriteStartChildren(writer, settings);
			specialAnswerSettings.WriteXml(writer, settings, true);
			definitions.WriteXml(writer, settings, true);
			if (statements != null)
				statements.WriteXml(writer, settings);
		}

		/// <summary>
		/// Reads the children specific for the nameScopes with MetaData deFinitions and MetaDefintions in its child nodes
		/// </summary>
		/// <param name="reader"></param>
		/// <returns> true if succeeded </returns>
		protected internal virtual bool ReadStartChildren(XmlReader reader)
		{
			return false;
		}

		/// <summary>
		/// Specific reading for statements and definitions.
		/// </summary>
		/// <param name="reader">The Xmlreader to read from.</param>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = base.ReadXmlElements (reader);
			// Children are read in the same order WriteXmlElements writes them; changing either
			// order breaks round trips.
			result |= ReadStartChildren(reader);
			result |= specialAnswerSettings.ReadXml(reader, true);
			result |= definitions.ReadXml(reader, true);

			statements = MetaFactory.ReadStatements(reader);
			if (statements != null)
			{
				// A statements element is optional; when it is absent, statements stays null.
				statements.SetDefinitionsContext(definitions);
				result = true;
			}
			return result;
		}

		internal override void SetSettingsContext(ISettingsContext value)
		{
			base.SetSettingsContext (value);
			specialAnswerSettings.SetSettingsContext(value);
		}

		#region Routepath

		internal AtomicRoutePathCollection GetLocalRoutePath()
		{
			bool dummy;
			return this.GetLocalRoutePath(RoutePathMode.Default, out dummy);
		}

		/// <summary>
		/// Returns the local routepath (not recursive).
		/// </summary>
		/// <param name="pathMode">Specifies the which routepath is desired.</param>
		/// <param name="isModeSpecific">Is the routpath mode specific.</param>
		/// <returns>The routepath.</returns>
		internal AtomicRoutePathCollection GetLocalRoutePath(RoutePathMode pathMode, out bool isModeSpecific)
		{
			isModeSpecific = false;
			// The first call fixes the cached path, so a later call with another pathMode returns
			// the path built for the first mode, and isModeSpecific is then false.
			if(_localRoutePath == null)
			{
				if (statements != null)
					_localRoutePath = statements.GetLocalRoutePath(HierarchicalName, pathMode, out isModeSpecific, "");
				else if (DefinesRoute)
					_localRoutePath = definitions.GetLocalRoutePath(HierarchicalName);
			}
			return _localRoutePath;
		}

		private void GuaranteeValidation()
		{
			// Inside an entity, validation runs only once, for the whole entity; otherwise this
			// definition validates itself on every call.
			if (this.MainContext is MetaEntity)
			{
				MetaEntity entity = this.MainContext as MetaEntity;
				if (!entity.IsValidated)
					entity.Validate();
			}
			else
				Validate();
		}

		internal ChildRoutePathEnumerator GetRoutePathEnumerator(string parentName, bool isAskable)
		{
			return new ChildRoutePathEnumerator(
				this.GetLocalRoutePath().GetEnumerator(), parentName, isAskable, RouteTypeName);
		}

		/// <summary>
		/// Returns if this definition defines a datasource.
		/// Overridden in BlockDefinition.
		/// </summary>
		internal virtual bool GetDefinesRoute(List<IProcedureDefinition> procedures)
		{
			return true;
		}

		/// <summary>
		/// Returns if this definition defines a datasource.
		/// </summary>
		/// <returns>True if this definition defines a datasource, False otherwise</returns>
		public bool DefinesRoute
		{
			get
			{
				return this.GetDefinesRoute(new List<IProcedureDefinition>());
			}
		}
		
		/// <summary>
		/// Returns the whole RoutePathCollection for this NameScopeDefinition,
		/// including the RoutePath of its childs.
		/// </summary>
		/// <returns>
		/// The RoutePathCollection is created and cached when this method is first called.
		/// All subsequent calls will return the cached version.
		/// </returns>
		public IAtomicRoutePathCollection GetRoutePath()
		{
			return GetRoutePath(true);
		}

		/// <summary>
		/// Returns RoutePathCollection for this NameScopeDefinition,
		/// which may or may not include the RoutePath of 
		/// its childs. The routepath is dependant of the mode when available.
		/// </summary>
		/// <param name="recursively">Only local fields (recursively=False) or whole RoutePath (recursively=True)</param>
		/// <returns>
		/// The RoutePathCollection is created and cached when this method is first called with recursively=True.
		/// All subsequent calls will return the cached version. 
		/// If this method is first called with recursively=False, 
		/// on all subsequent calls with recursively=True the local fields are returned. 
		/// Checks if definition with name exists.
		/// </returns>
		public IAtomicRoutePathCollection GetRoutePath(bool recursively)
		{
			return GetRoutePath(recursively, true);
		}

		/// <summary>
		/// Returns the modedependant routepath.
		/// </summary>
		public IModeAtomicRoutePathsCollection GetModeLocalRoutePaths()
		{
			GetRoutePath(false); //Make sure _modeLocalRoutePaths is filled is filled
			return _modeLocalRoutePaths;
		}

		/// <summary>
		/// Returns RoutePathCollection for this NameScopeDefinition,
		/// which may or may not include the RoutePath of its childs.
		/// </summary>
		/// <param name="recursively">Only local fields (recursively=False) or whole RoutePath (recursively=True)</param>
		/// <param name="demandValidation">Wether validation should be demanded, this can be false but it also can lead to invalid results</param>
		/// <returns>
		/// The RoutePathCollection is created and cached when this method is first called with recursively=True.
		/// All subsequent calls will return the cached version. 
		/// If this method is first called with recursively=False, 
		/// on all subsequent calls with recursively=True the local fields are returned. 
		/// Checks if definition with name exists.
		/// </returns>
		internal IAtomicRoutePathCollection GetRoutePath(bool recursively, bool demandValidation)
		{
			if (demandValidation) GuaranteeValidation();
			if (recursively && DefinesRoute)
			{
				if(_routePath == null)
					_routePath = new RoutePathCollection(this.GetLocalRoutePath());
				return _routePath;
			}
			else
				return GetLocalRoutePath();
		}

		public virtual IEnumerable<IStatement> GetGeneratedStatements()
		{
			// Null unless the last validation has reached GenerateFieldsToKeep.
			if (_fieldsToKeepManager != null)
				return _fieldsToKeepManager.GeneratedStatements;

			return null;
		}
		
		#endregion
	}
}
