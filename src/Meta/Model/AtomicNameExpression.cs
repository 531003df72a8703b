/*
 * Resolves a single identifier in an expression and records the result as a NameKind plus the
 * matching object: a definition, function information, category, classification level or item,
 * field property, or return type. FindDefinition runs the main lookup. It first treats "Result"
 * without a block context as a function result, then searches definitions, and if none is found
 * tries modes, system functions, statuses, special answers and "INCOMPLETE".
 * DetermineTypeFromContext and DetermineFieldProperty can later reclassify the name against an
 * expected type or a model's field properties. FoundType derives the type from whichever object
 * was resolved, and EndValidate reports names still left Unknown.
 */
using System;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;

#region NameSpace

namespace PritaNor.Blaise.Meta.Model
{
	#region AtomicNameExpression

	/// <summary>
	/// Represents an atomic name expression
	/// </summary>
	/// <!--
	/// ExpressionStructure={Name}
	/// TypeStructure={TYPE}
	/// 
	/// Subtypes:
	///  -+-AtomicNameExpression
	///   `-CollectionMember
	/// 
	/// Schema:
	/// <element name="AtomicName">
	///   <complexType>
	///     <!-- Inherits NameExpressionInfo, ExpressionInfo, ElementInfo, NodeInfo -->
	///     <attribute name="Name" type="string" use="required"/>
	///     <attribute name="Kind" type="AtomicKind" use="optional"/>
	///     <attribute name="IsGenerated" type="boolean" use="optional"/>
	///   </complexType>
	/// </element>
	/// -->
	internal class AtomicNameExpression : LocalNameExpression, IAtomicNameExpression
	{
		#region Fields and xml names

		//Schema information
		private const string XmlNameName = "Name";
		private const string XmlKindName = "Kind";
		private const string XmlIsGeneratedName = "IsGenerated";
		/// <summary>
		/// Written only for classification items, and only when derived info is requested.
		/// </summary>
		internal const string XmlCodeName = "Code"; // this is here as it is only written out to xml for one case.
		
		string _name;

		IMetaDefinition _definition;
		IFunctionInformation _functionInformation;
		IBaseCategory _category;
		IBaseClassificationLevel _level;
		IBaseClassificationItem _item;
		ClassificationType _classificationType;
		NameKind _kind;
		IDataModel _externalDataModel;
		IFieldPropertyDefinition _fieldProperty;
		IConstantDefinition _constDef;
		private bool _isGenerated;
		private bool _isProcedureField;
		/// <summary>
		/// Set only when the name resolves as NameKind.FunctionResult, and returned by FoundType in
		/// that case.
		/// </summary>
		private IBlaiseType _returnType;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new AtomicNameExpression
		/// </summary>
    public AtomicNameExpression()
		{
			_name = string.Empty;
			_kind = NameKind.Unknown;
			_isGenerated = false;
      _isProcedureField = false;
		}

    // Created procedure field expression to mimic a field
    internal AtomicNameExpression(string name, IProcedureDefinition procedure) 
    {
      // The kind and definition are fixed at construction. BeginValidate skips Init for such
      // fields and FindDefinition returns at once, so this resolution is never reset.
      _name = name;
      _kind = NameKind.Procedure;
      _definition = procedure;
      _isProcedureField = true;
      SetDefinitionsContext(procedure.DefinitionsContext);
      SetDataModelContext(procedure.MainContext);
    }

    internal bool IsProcedureField
    {
      get { return _isProcedureField; }
    }


		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the name
		/// </summary>
    public string Name
    {	
      get { return _name; }
      set
      { 
        // Null assignments are ignored, so Name is never null after construction.
        if (value != null)
        {
          _name = value;
        }
      }
    }

		/// <summary>
		/// Returns the ExpressionStructure of Statement.
		/// </summary>
		public override ExpressionStructure ExpressionStructure
		{
			get { return ExpressionStructure.Name; }
		}

		#endregion

		protected internal override void BeginValidate()
		{
		  base.BeginValidate();
      // Each validation pass clears the earlier resolution before lookup, except for procedure
      // fields.
      if (!_isProcedureField)
      {
        Init();
      }
		}

		internal override bool IsConstantName
		{
			// Always true for atomic names, whatever they resolve to.
			get { return true; }
		}

		/// <summary>
		/// Clears the resolution state. _fieldProperty, _constDef, _returnType and _isGenerated are
		/// left as they are.
		/// </summary>
		private void Init()
		{
			_definition = null;
			_functionInformation = null;
			_category = null;
			_externalDataModel = null;
			_item = null;
			_level = null;
			_classificationType = null;
			_kind = NameKind.Unknown;
		}

    internal override void FindDefinition(IDefinitionsContext blockContext)
    {
      this.FindDefinition(blockContext, false);
    }
		/// <summary>
		/// When skipDefinitions is true, the current _definition is kept instead of searched again;
		/// it is still filtered and mapped below.
		/// </summary>
		internal void FindDefinition(IDefinitionsContext blockContext, bool skipDefinitions)
		{
      // fields bought into existance on find
      if (IsProcedureField) return;

			BeginValidate();

			if (blockContext == null)
			{
				// "Result", in any case and with no block context, names the enclosing procedure's
				// return value. This applies only when the definitions context is a collection
				// owned by a typed procedure, and lookup stops there.
				if ("Result".Equals(this.Name, StringComparison.OrdinalIgnoreCase))
				{
					IMetaDefinitionCollection metaCollection = DefinitionsContext as IMetaDefinitionCollection;
					if (metaCollection != null)
					{
						IProcedureDefinition procDef = metaCollection.DefinitionsContext as IProcedureDefinition;
						if (procDef != null && procDef.BlaiseType != null)
						{
							this._returnType = procDef.BlaiseType;
							_kind = NameKind.FunctionResult;
							return;
						}
					}
				}
			}
			if (!skipDefinitions)
			{
				// The search is recursive only when no block context was given. With a block
				// context, only that context is searched.
				_definition = DefinitionInContext(GetContext(blockContext), blockContext == null);
			}
			// Inside a block context, check, local, parameter and procedure definitions are
			// dropped, so the name falls through to the non-definition lookups below.
			if (_definition != null && blockContext != null)
			{
				switch (_definition.DefinitionStructure)
				{
					case DefinitionStructure.Check:
						_definition = null;
						break;
					case DefinitionStructure.Local:
						_definition = null;
						break;
					case DefinitionStructure.Parameter:
						_definition = null;
						break;
					case DefinitionStructure.Procedure:
						_definition = null;
						break;
				}
			}
			if (_definition == null)
			{
				IDataModel model = MainContext as IDataModel;
				// A mode match sets the kind before the Unknown test below, so function and status
				// lookups are then skipped.
				if (model != null && model.Modes.IndexOf(Name) >= 0)
				{
					_kind = NameKind.Mode;
				}
				if (_kind == NameKind.Unknown)
				{
					_functionInformation = SystemContext.GetFunctionInformation(Name); // use old definition for function
					if (_functionInformation == null)
					{
						// Both system field statuses and the model's special answers resolve as
						// FieldStatus.
						if (SystemContext.IsFieldStatus(Name) || (model != null && model.SpecialAnswers.IsValidSpecialAnswer(Name)))
						{
							_kind = NameKind.FieldStatus;
						}
						else if (SystemContext.IsFormStatus(Name))
						{
							_kind = NameKind.FormStatus;
						}
            else if (string.Equals(Name, "INCOMPLETE", StringComparison.InvariantCultureIgnoreCase))
            {
              _kind = NameKind.ClassificationStatus;
            }
					}
					else
					{
						_kind = NameKind.Function;
					}
				}
			}
			else
			{
				// Example: a field definition gives NameKind.Field. A structure with no mapping
				// gives Unknown.
				_kind = ToNameKind(_definition.DefinitionStructure);
			}
		}
		/// <summary>
		/// Uses the given external model, or the main context's model if none is given. A match in
		/// its FieldProperties overrides the kind with FieldProperty, and no match leaves the kind
		/// unchanged.
		/// </summary>
		internal void DetermineFieldProperty(IDataModel externalModel)
		{
			// check if we are a fieldproperty
			IDataModel model = externalModel;
			if (model == null)
			{
				model = this.MainContext as IDataModel;
			}
			if (model != null)
			{
				int pos = model.FieldProperties.IndexOf(Name);
				if (pos >= 0)
				{
					_kind = NameKind.FieldProperty;
					_fieldProperty = model.FieldProperties[pos];
				}
			}
		}

		/// <summary>
		/// Maps each definition structure to the NameKind of the same name; any other structure
		/// gives Unknown.
		/// </summary>
		private static NameKind ToNameKind(DefinitionStructure value)
		{
			switch (value)
			{
				case DefinitionStructure.Check:
					return NameKind.Check;
				case DefinitionStructure.External:
					return NameKind.External;
				case DefinitionStructure.Field:
					return NameKind.Field;
				case DefinitionStructure.Local:
					return NameKind.Local;
				case DefinitionStructure.Parameter:
					return NameKind.Parameter;
				case DefinitionStructure.Procedure:
					return NameKind.Procedure;
				case DefinitionStructure.Group:
					return NameKind.Group;
				case DefinitionStructure.Constant:
					return NameKind.Constant;
				default:
					return NameKind.Unknown;
			}
		}

		/// <summary>
		/// Returns a human readable presentation of the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Name;
		}

		private bool IsGeneratedFunctionName()
		{
			// DELTADATE and DELTATIME, in any case, count as generated function names.
			return String.Compare(Name, "DELTADATE", true) == 0 || String.Compare(Name, "DELTATIME", true) == 0;
		}

		internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
		{
			AddFillSymbol(builder, format);
			// In both source-code formats a generated function name is omitted, so only the fill
			// symbol is written. Other formats always write Name.
			if ((format != ExpressionFormat.SourceCode && format != ExpressionFormat.SourceCodeParenthesized) || !IsGeneratedFunctionName())
				builder.Append(Name);
		}

    /// <summary>
    /// A classification level name takes precedence over an item name. Init runs only before a
    /// level or category is assigned. The item branch keeps earlier resolution fields, and no match
    /// leaves all state unchanged.
    /// </summary>
    internal override void DetermineTypeFromContext(ExpectedType expectedType)
    {
      if (expectedType != null)
      {
        switch (expectedType.Kind)
        {
          case ExpectedTypeKind.Classification:
            {
              ExpectedClassificationType expClassification = (expectedType as ExpectedClassificationType);
              ClassificationType classification = expClassification.BlaiseType;
              int pos = classification.Levels.IndexOf(Name);
              if (pos >= 0)
              {
                Init();
                _level = classification.Levels[pos];
                _classificationType = classification;
                _kind = NameKind.ClassificationLevel;
              }
              else
              {
                pos = expClassification.Items.IndexOf(Name);
                if (pos >= 0)
                {
                  _classificationType = classification;
                  _item = expClassification.Items[pos];
                  _kind = NameKind.ClassificationItem;
                }
              }
              break;
            }
          case ExpectedTypeKind.Enumeration:
            {
              EnumerationType enumeration = (expectedType as ExpectedEnumerationType).BlaiseType;
              int pos = enumeration.Categories.IndexOf(Name);
              if (pos >= 0)
              {
                Init();
                _category = enumeration.Categories[pos];
                _kind = NameKind.Category;
              }
              break;
            }
        }
      }
    }

		#region Member access

		///
    ///<inheritdoc/>
    ///
		internal override IBlaiseType FoundType
		{
			// Precedence runs in this order: a typed or IHasBlaiseType definition, then Group (no
			// type), Mode (Boolean), FunctionResult, category, field property, constant. The last
			// case is the classification type, which is null when none was set.
			get
			{
				if (_definition is ITypedMetaDefinition)
				{
				  return (_definition as ITypedMetaDefinition).BlaiseType;
				}
        if (_definition is IHasBlaiseType)
        {
          return (_definition as IHasBlaiseType).BlaiseType;
        }
        if (Kind == NameKind.Group)
        {
          return null;
        }
        if (Kind == NameKind.Mode)
        {
          return MetaFactory.CreateBlaiseType(TypeStructure.Boolean);
        }
        if (Kind == NameKind.FunctionResult)
        {
          return _returnType;
        }

        if (_category != null && _category.Owner != null)
				{
				  // For a category, the category owner's owner is returned as the name's type.
				  return _category.Owner.Owner as IBlaiseType;
				}
        if (_fieldProperty != null)
        {
          return _fieldProperty.BlaiseType;
        }
        if (_constDef != null)
        {
          return _constDef.Expression.BlaiseType;
        }
				return _classificationType;				
			}
		}

		internal IFunctionInformation FoundFunctionInformation
		{
			get { return _functionInformation; }
		}

		internal bool IsFieldStatus
		{
			get { return Kind == NameKind.FieldStatus; }
		}
		public override NameKind Kind
		{
			get	{return _kind; }
		}

		// only valid if Kind == NameKind.ClassificationItem;
		internal IBaseClassificationItem Item
		{
			get	{return _item; }
		}

		// only valid if Kind == NameKind.ClassificationLevel;
		internal IBaseClassificationLevel Level
		{
			get	{return _level; }
		}

		// used for lookup of own (non local) defintions that do not descent from functions!
		internal IMetaDefinition DefinitionInContext(IDefinitionsContext context, bool searchRecursively)
		{
			// A null context gives null. Any error message from the lookup is discarded.
			if (context != null)
			{
				string error;
				return context.GetDefinition(Name, DefinitionKind.Object, searchRecursively, out error);
			}
			return null;
		}

		internal IDefinitionsContext GetContext(IDefinitionsContext blockContext)
		{
			// A given block context takes precedence over the node's own definitions context.
			return (blockContext == null) ? DefinitionsContext : blockContext;
		}

		/// <summary>
		/// The defintion of the atomic which could be foun in <see cref="INamedList{IMetaDefinition}"/> <see cref="Collection"/>
		/// </summary>
		public IMetaDefinition Definition
		{
			get { return _definition; }
		}

		public override IBaseFieldInformation FieldInformation
		{
			get {return _definition as FieldDefinition;}
		}
		public override ICheckInformation CheckInformation
		{
			get { return _definition as CheckDefinition;}
		}

		internal override IDataModel ExternalDataModel
		{
			get 
			{
				// The lookup uses the external definition's data model name among the main model's
				// used data models. Only a successful result is cached; a miss is retried on the
				// next access.
				if (_externalDataModel == null)
				{
					ExternalDefinition exDef = _definition as ExternalDefinition;
					IDataModel model = MainContext as IDataModel;
					if (exDef != null && model != null)
					{
						int pos = model.UsedDataModels.IndexOf(exDef.DataModelName);
						if (pos >= 0)
						{
							_externalDataModel = model.UsedDataModels[pos].Entity as IDataModel;
						}
					}
					
				}
				return _externalDataModel;
			}
		}

		#endregion

		protected internal override bool EndValidate()
		{
			// An Unknown kind produces exactly one error, checked in this order: no definitions
			// context, then no data model context, and otherwise an unknown name.
			if (Kind == NameKind.Unknown)
			{
        if (DefinitionsContext == null)
        {
          ValidationError error = new ValidationError("No definitions context.", "msgNoDefinitionsContext");
          ValidationErrors.Add(error);
        }
        else if (MainContext == null)
				{
          ValidationError error = new ValidationError("No data model context.", "msgNoDatamodelContext");
          ValidationErrors.Add(error);
        }
        else
        { 
          ValidationError error = new ValidationError("Unknown name.", "msgUnknownName", Name);
          ValidationErrors.Add(error);
        }
				
			}
			return base.EndValidate();
		}

		internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
		{
			// This looks the name up afresh rather than using _definition. Locals and parameters
			// yield a type only without a block context, which matches how FindDefinition drops
			// them inside blocks.
			IMetaDefinition def = DefinitionInContext(GetContext(blockContext), blockContext == null);
			if (def != null)
			{
				switch (def.DefinitionStructure)
				{
					case DefinitionStructure.Field:
						return (def as FieldDefinition).BlaiseType;
					case DefinitionStructure.Check:
						return (def as CheckDefinition).BlaiseType;
					case DefinitionStructure.Local:
						return (blockContext == null) ? (def as LocalDefinition).BlaiseType : null;
					case DefinitionStructure.Parameter:
						return (blockContext == null) ? (def as ParameterDefinition).BlaiseType : null;
					default: 
						return null;
				}
			}
			return null;
		}

		internal override bool IsElement(bool directMembersOnly, bool mustBeAssignable, out DefinitionStructure definitionStructure)
		{
      // Example: an Import parameter with mustBeAssignable set returns false. Externals and groups
      // count only when assignment is not required. When directMembersOnly is set, definitions
      // from another context are rejected.
      if (_definition != null)
      {
        definitionStructure = _definition.DefinitionStructure;
        if (directMembersOnly && _definition.DefinitionsContext != DefinitionsContext)
        {
          return false;
        }
        switch (definitionStructure)
        {
          case DefinitionStructure.Field:
          case DefinitionStructure.Check:
          case DefinitionStructure.Local:
            return true;
          case DefinitionStructure.Parameter:
            return (!mustBeAssignable) || ((_definition as ParameterDefinition).Usage != ParameterUsage.Import);
          case DefinitionStructure.External:
          case DefinitionStructure.Group:
            return !mustBeAssignable;
          default:
            return false;
        }
      }
      return base.IsElement(directMembersOnly, mustBeAssignable, out definitionStructure);
		}

		internal override bool HasExternalRoot
		{
			get { return _definition != null && _definition.DefinitionStructure == DefinitionStructure.External; }
		}

	  ///<inheritdoc/>
	  protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
	  {
	    base.WriteXmlAttributes(writer, settings);
	    // Writes the resolved definition's or category's own name in place of Name, when one
	    // exists.
	    string nm = Name;
	    if (_definition != null)
	    {
	      nm = _definition.Name;
	    }
			else if (_category != null)
			{
				nm = _category.Name;
			}
	    writer.WriteAttributeString(XmlNameName, nm);

			if (IsGenerated)
			{
				writer.WriteAttributeString(XmlIsGeneratedName, System.Xml.XmlConvert.ToString(IsGenerated));
			}
			// Kind and item code are derived info, written only when settings request it and the
			// kind is resolved. ReadXmlAttributes restores neither, so the kind is Unknown until
			// resolved again.
			if (settings != null && settings.IncludeDerivedInfo && Kind != NameKind.Unknown)
			{
				writer.WriteAttributeString(XmlKindName, Enum.GetName(typeof(NameKind), Kind));
				if (Kind == NameKind.ClassificationItem && _item != null)
				{
				  writer.WriteAttributeString(XmlCodeName, XmlConvert.ToString(_item.Code));
				}
			}
		}

	  ///<inheritdoc/>
	  protected internal override void ReadXmlAttributes(XmlReader reader)
	  {
	    base.ReadXmlAttributes(reader);
	    Name = XmlMetaConvert.GetAttribute(reader, XmlNameName);
			string i = reader.GetAttribute(XmlIsGeneratedName);
			if (i != null)
			{
				// IsGenerated is written only when true, so a missing attribute leaves the default
				// false.
				IsGenerated = XmlConvert.ToBoolean(i);
			}
	  }

		public bool IsGenerated
		{
			get { return _isGenerated; }
			set { _isGenerated = value; }
		}
	}

	#endregion

}
#endregion
