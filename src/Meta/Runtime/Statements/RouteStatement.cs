/*
 * Represents a route statement that holds a route method and the parameter values passed to a
 * block-typed main field. One Init maps an older route statement, translating its method by enum
 * name, and another builds the main field from a field definition, optionally indexed by a local
 * variable. Both end in InitBlockParameters, which matches old arguments to the block's declared
 * parameters, appends its generated parameters and subscribes to later additions and changes. Add
 * turns a generated parameter into an actual parameter and issues at most one self-reference
 * warning per statement. In XML the method is an attribute and the parameter values are child
 * elements.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{

	/// <summary>
	/// Represents the class of RouteStatement statements.
	/// </summary>
	internal class RouteStatement : BaseRouteStatement, IRouteStatement
	{
		#region Fields
		/// <summary>
		/// Defaults to Ask until an Init or the XML attribute sets it.
		/// </summary>
		private RouteMethod _method;
		private ExpressionCollection _parameterValues;
		private const string xmlMethod = "Method";
		private const string xmlParameterValues = "ParameterValues";
		/// <summary>
		/// Limits the statement to one self-reference warning, however many generated parameters
		/// are added.
		/// </summary>
		private bool _selfReferenceWarningIssued;
		#endregion

		#region Constructors
		/// <summary>
		/// <see cref="IStatement.StatementStructure"/>
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.Route; }
		}
		/// <summary>
		/// Initializes a new instance of the RouteStatement class.
		/// </summary>
		internal RouteStatement()
			: base()
		{
			this._method = RouteMethod.Ask;
			this._parameterValues = new ExpressionCollection();
			this._selfReferenceWarningIssued = false;
		}
		#endregion
		#region External Definition

		/// <summary>
		/// Initialize the MetaStructure of this routestatement.
		/// </summary>
		/// <param name="oldRouteStatement">The old routestatement.</param>
		internal void Init(Model.IRouteStatement oldRouteStatement, bool insidePipedCheck = false)
		{
			base.Init(oldRouteStatement.MainField);
		    // Inside a piped check, a main field with a system type name is routed with Keep,
		    // whatever the old method was.
		    if (insidePipedCheck && (MainField.TypeName.TypeNameStructure == TypeNameStructure.System))
            {
                SetMethod(RouteMethod.Keep);
            }
            else
            {
                // Maps by member name, so every old method name must exist in RouteMethod or
                // Enum.Parse throws; for example old Lookup becomes RouteMethod.Lookup.
                SetMethod(
                (RouteMethod)System.Enum.Parse(typeof(RouteMethod), 
                System.Enum.GetName(typeof(Model.RouteMethod), oldRouteStatement.Method)));
            }
		    // Runs after the main field is set, since the parameter handling depends on its
		    // structure and type name.
		    InitBlockParameters(oldRouteStatement.ParameterValues);
			
		}
		
		/// <summary>
		/// Initialize the MetaStructure of this routestatement for a field.
		/// </summary>
		/// <param name="fielddef">The field that is put on the route.</param>
		/// <param name="oldArguments">The old block arguments.</param>
		/// <param name="indexVariable">The index variable, or null.</param>
		internal void Init(FieldDefinition fielddef, Model.IExpressionCollection oldArguments, IAtomicNameExpression indexVariable)
		{
			AtomicNameExpression atomic = new AtomicNameExpression()
			{
				Name = fielddef.Name,
				MetaEntity = this.MetaEntity,
				ObjectScope = this.ObjectScope
			};
			atomic.SetObjectStructure(ObjectStructure.Field);
			// With an index variable the main field becomes an array member of the field, indexed
			// by a Local name that gets no MetaEntity or ObjectScope here.
			if (indexVariable != null)
			{
				ArrayMemberExpression arrayMember = new ArrayMemberExpression()
				{
					MetaEntity = this.MetaEntity,
					ObjectScope = this.ObjectScope,
					Array = atomic
				};
				AtomicNameExpression index = new AtomicNameExpression()
				{
					Name = indexVariable.Name
				};
				index.SetObjectStructure(ObjectStructure.Local);
				arrayMember.Index = index;
				this.MainField = arrayMember;
			}
			else
			{
				this.MainField = atomic;
			}
			InitBlockParameters(oldArguments);
		}
		
		private void InitBlockParameters(Model.IExpressionCollection oldArguments)
		{
			// Only a Local main field whose type is a block name gets parameters; for any other
			// field the parameter values stay as they are.
			if ((MainField.ObjectStructure == ObjectStructure.Local) && (MainField.TypeName.TypeStructure == Types.TypeStructure.BlockName))
			{
				IBlockType blockType = this.MetaEntity.GetType(MainField.TypeName) as IBlockType;
			    IdentifiableObjectCollection parameters = (blockType.Objects.GetCollection(ObjectStructure.Parameter) as IdentifiableObjectCollection);
                // Explicit arguments are added first, matched against the block's declared
                // parameters.
                _parameterValues.Add(oldArguments, parameters, true);
			    GeneratedParameterCollection gpc = (blockType.Objects as ObjectCollection).GeneratedParameters;
				// Generated parameters already on the block are then appended after the explicit
				// arguments.
				if (gpc.Count > 0)
				{
					foreach (GeneratedParameter generatedParameter in gpc)
					{
						this.Add(generatedParameter);
					}
				}
				// Later generated parameters on the block are appended through these handlers; the
				// subscriptions stay on the block's collection.
				gpc.ParameterAdded += new EventHandler<ParameterEventArgs>(this.blockGeneratedParameters_ParameterAdded);
				gpc.ParameterChanged += new EventHandler<ParameterEventArgs>(this.blockGeneratedParameters_ParameterChanged);
			}
		}
		
		private void blockGeneratedParameters_ParameterChanged(object sender, ParameterEventArgs e)
		{
			// A change is passed to this statement's own generated parameters only when the
			// parameter's expression has a root scope other than ParameterScope.
			if (e.Parameter != null && e.Parameter.Expression.AncestorRootScope != ParameterScope)
			{
				this.ObjectCollection.GeneratedParameters.ModifyParameterUsage(e.Parameter);
			}
		}

		private void blockGeneratedParameters_ParameterAdded(object sender, ParameterEventArgs e)
		{
			if (e.Parameter != null)
			{
				Add(e.Parameter);
			}
		}
        
		internal void Add(GeneratedParameter parameter)
		{
			// Taken before conversion; it decides which warning text is used below.
			IObjectScope parameterObjectScope = parameter.Expression.DefinedExpression.ObjectScope;
			Expression actualParameter = parameter.Expression.GetActualParameter(this.ObjectScope, this.MetaEntity);
			// Marks the value so it can be told apart from explicit arguments.
			actualParameter.IsGenerated = true;
			this._parameterValues.Add(actualParameter);
			IExpression instance;
			// A self reference means the actual parameter, or the expression it is built from, has
			// the same type name as the main field.
			if (!this._selfReferenceWarningIssued && IsSelfReference(actualParameter, out instance))
			{
				WarningEventArgs warning;
				ITypeName typename = (MainField.TypeName as ITypeName);
				string typeName = typename.Name;
				
				IObjectScope nonGroupParameter = ConvertedExpression.GetNonGroupScope(parameterObjectScope);
				IBlockType blockType = MetaEntity.GetType(typename) as IBlockType;
				string original = parameter.Expression.OriginalExpression;
				// When the parameter's non-group scope is the block type itself and the instance
				// is not an array member, the warning is raised on the block and suggests dropping
				// the prefix; otherwise it is raised on this statement.
				if ((nonGroupParameter == blockType) && !(instance is IArrayMemberExpression))
				{
					warning = new WarningEventArgs(blockType);
					// A check definition is replaced by its own scope, so a parameter defined in a
					// check reports the group or block that holds the check.
					if (parameterObjectScope is ICheckDefinition)
					{
						parameterObjectScope = (parameterObjectScope as ICheckDefinition).ObjectScope;
					}
					// A scope that still differs from the non-group scope is treated as a group,
					// and its name is put into the message.
					if (nonGroupParameter != parameterObjectScope)
					{
						string groupName = (parameterObjectScope as IGroupDefinition).Name;
						warning.Message = string.Format("Block {0} refers to an instance {1} of itself in '{2}' in group {3} (Consider removing the prefix {1}.)",
							typeName, instance, original, groupName);
						warning.TextKey = "msgGroupSelfReference";
						warning.Params = new object[] { typeName, instance, original, groupName };
					}
					else
					{
						warning.Message = string.Format("Block {0} refers to an instance {1} of itself in '{2}' (Consider removing the prefix {1}.)",
						typeName, instance, original);
						warning.TextKey = "msgDirectSelfReference";
						warning.Params = new object[] { typeName, instance, original };
					}
				}
				else
				{
					warning = new WarningEventArgs(this);
					warning.Message = string.Format("Self Reference: Field {0} of Block Type {1} is put on route with generated parameter '{2}' that contains an instance of the same type", 
						this.MainField, typeName, original);
						warning.TextKey = "msgSelfReference";
						warning.Params = new object[] { this.MainField, typeName, original };
				}
				(MetaEntity as BasePreparedDatamodel).IssueWarning(warning);
				// Set after the first warning so later self-referencing parameters stay silent.
				_selfReferenceWarningIssued = true;
			}
		}
		
		private bool IsSelfReference(IExpression x, out IExpression instance)
		{
			// Type names are compared with ==.
			if (x.TypeName == MainField.TypeName)
			{
				instance = x;
				return true;
			}
			else if (x.ExpressionStructure == ExpressionStructure.Name)
			{
				var n = (x as INameExpression);
				switch (n.NameStructure)
				{
					case NameStructure.BlockChild:
						// For a block child, the search continues with its parent expression.
						return IsSelfReference((n as BlockChildExpression).Parent, out instance);
					default:
						break;
				}
			}
			else if (x.ExpressionStructure == ExpressionStructure.AppliedFunction)
			{
				var a = (x as IAppliedFunctionExpression);
				if (a.HasSystemFunction)
				{
					switch (a.ID)
					{
							case FunctionIdentifier.SetElement:
							case FunctionIdentifier.ExtractBlockChild:
							case FunctionIdentifier.ExtractArrayMember:
							 // For these system functions only the first argument is followed,
							 // since it holds the source instance.
							 return IsSelfReference(a.Arguments[0], out instance);
					}
				}
			}
			// Any other expression is not a self reference and gives a null instance.
			instance = null;
			return false;
		}
		#endregion

		#region Implementation of IRouteStatement
		/// <summary>
		/// Implementation of IRouteStatement.Method
		/// </summary>
		public override RouteMethod Method
		{
			get { return _method; }
		}
		/// <summary>
		/// Method is read-only through the interface; code here changes it only through this call.
		/// </summary>
		internal void SetMethod(RouteMethod value)
		{
			_method = value;
		}
		/// <summary>
		/// Implementation of IRouteStatement.ParameterValues
		/// </summary>
		public IExpressionCollection ParameterValues
		{
			get { return this._parameterValues; }
		}
        /// <summary>
        /// Gets or sets the MetaEntity that this Route belongs to.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                base.MetaEntity = value;
                _parameterValues.MetaEntity = value;
            }
        }

        /// <summary>
        /// Gets or sets the ObjectScope of this statement.
        /// </summary>
        public override IObjectScope ObjectScope
        {
            get
            {
                return base.ObjectScope;
            }
            set
            {
                base.ObjectScope = value;
                _parameterValues.ObjectScope = value;
            }
        }
		#endregion
		#region Serializable implementation
		/// <summary>
		/// Write the XML attributes belonging to this statement.
		/// </summary>
		/// <param name="writer">The XmlWriter to write to.</param>
		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			// Stored by name; ReadXmlAttributes parses that name back, so renaming a RouteMethod
			// member breaks reading older XML.
			writer.WriteAttributeString(xmlMethod, System.Enum.GetName(typeof(RouteMethod), this.Method));
		}
		
		/// <summary>
		/// Read the XML attributes belonging to this statement.
		/// </summary>
		/// <param name="reader">The XmlReader to read from.</param>
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// A missing Method attribute yields null from GetAttribute, and Enum.Parse then
			// throws.
			SetMethod((RouteMethod)System.Enum.Parse(typeof(RouteMethod), 
				reader.GetAttribute(xmlMethod)));
		}
        /// <summary>
        /// Serialize this RouteStatement.
        /// </summary>
        /// <param name="writer">The XmlWriter to be serialized to.</param>
        protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			this._parameterValues.WriteXml(writer);
		}

		/// <summary>
		/// Deserialize the needed identifiers for this RouteStatement.
		/// </summary>
		/// <param name="reader">The XmlReader to be read from.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// Reads parameter values right after the base elements, matching the order in
			// WriteXmlElements.
			this._parameterValues.ReadXml(reader);
		}
		#endregion
		
	}
}
