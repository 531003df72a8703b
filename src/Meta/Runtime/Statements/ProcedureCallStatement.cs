using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Procedures;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
	/// <summary>
	/// A procedure call statement.
	/// </summary>
	public class ProcedureCallStatement : Statement, IProcedureCallStatement
    {
		#region Private fields
		private string _hierarchicalName;
		private ProcedureName _procedure;
		private ExpressionCollection _arguments;
		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ProcedureCallStatement class.
		/// </summary>
		internal ProcedureCallStatement()
			: base()
		{
			_arguments = new ExpressionCollection();
			// A system procedure call keeps an empty hierarchical name; only datamodel procedures
			// set it.
			_hierarchicalName = "";
		}
		#endregion

		#region IStatement implementation

		/// <summary>
		/// Gets info on the actual structure type <see cref="IStatement"/>
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.ProcedureCall; }
		}

		#endregion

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
                // The arguments follow the statement's scopes so that argument expressions resolve
                // where the call is made.
                _arguments.MetaEntity = value;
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
                _arguments.ObjectScope = ObjectScope;
            }
        }
        
        #region External Definition

        /// <summary>
		/// Get the name of the external definition, the call expression or the first argument
		/// </summary>
		/// <param name="oldProcedureStatement">The old procedure statement</param>
		/// <returns>The procedure name.</returns>
		internal static Model.IAtomicNameExpression GetProcedureName(Model.IProcedureCallStatement oldProcedureStatement)
		{
			Model.IExpressionCollection arguments = null;
			return GetProcedureName(oldProcedureStatement, out arguments);
		}

        /// <summary>
		/// Get the name of the external definition, the call expression or the first argument
		/// </summary>
		/// <param name="oldProcedureStatement">The old procedure statement</param>
		/// <param name="arguments">The arguments</param>
		/// <returns>The procedure name.</returns>
		internal static Model.IAtomicNameExpression GetProcedureName(Model.IProcedureCallStatement oldProcedureStatement,
		    out Model.IExpressionCollection arguments)
		{
			// Only a bare name or an applied function is accepted as a call; a bare name has no
			// arguments, so arguments becomes null.
			Model.IExpression expression = oldProcedureStatement.Expression;
			switch (expression.ExpressionStructure)
			{
				case Model.ExpressionStructure.Name:
					arguments = null;
					return expression as Model.IAtomicNameExpression;
				case Model.ExpressionStructure.AppliedFunction:
					Model.IAppliedFunctionExpression applied = expression as Model.IAppliedFunctionExpression;
					arguments = applied.Arguments;
				    return applied.FunctionName;
				default:
					throw new System.ArgumentException("Unexpected ExpressionStructure");
			}
		}
	
		/// <summary>
		/// Initialize the MetaStructure of this procedure call statement.
		/// </summary>
		/// <param name="oldProcedureStatement">The old statement.</param>
		public void Init(Model.IProcedureCallStatement oldProcedureStatement)
		{
			Model.IExpressionCollection procedureArgs;
			Model.IAtomicNameExpression m_procedureName = GetProcedureName(oldProcedureStatement, out procedureArgs);
			Model.IProcedureDefinition procDef = m_procedureName.Definition as Model.IProcedureDefinition;
			IdentifiableObjectCollection procObjectCollection = null;
			ObjectCollection procObjects = null;
			// Without a procedure definition the call is treated as a system procedure identified
			// by its name.
			if (procDef == null)
			{
                this._procedure = new SystemProcedureName();
                (_procedure as SystemProcedureName).Identifier = ProceduresContext.GetProcedureIdentifier(m_procedureName.Name);
			}
			else
			{
			    _procedure = new DatamodelProcedureName();
			    (_procedure as DatamodelProcedureName).Name = procDef.HierarchicalName;
				this._hierarchicalName = procDef.HierarchicalName;
				IHasProcedures hasProcedures = this.MetaEntity as IHasProcedures;
				if (hasProcedures != null)
				{
					// This assumes the datamodel's procedures contain the hierarchical name;
					// procObjects is used again below whenever it is set.
					procObjects = hasProcedures.Procedures[_hierarchicalName].Objects as ObjectCollection;
					procObjectCollection = procObjects.GetCollection(ObjectStructure.Parameter) as IdentifiableObjectCollection;
				}
			}
			// Arguments are matched to the procedure's parameter collection when one is known,
			// otherwise they are added without parameter information.
			if (procObjectCollection != null)
			{
				_arguments.Add(procedureArgs, procObjectCollection, true);	
			}
			else
			{
				_arguments.Add(procedureArgs, true);	
			}
			if (procObjects != null)
			{
				// Generated parameters that already exist are appended as extra arguments now, and
				// the subscriptions append any added later, so the argument list stays in step
				// with the procedure.
				GeneratedParameterCollection gpc = procObjects.GeneratedParameters;
				if (gpc.Count > 0)
				{
					foreach (GeneratedParameter generatedParameter in gpc)
					{
						this.Add(generatedParameter);
					}
				}
				gpc.ParameterAdded += new EventHandler<ParameterEventArgs>(this.procGeneratedParameters_ParameterAdded);
                gpc.ParameterChanged += new EventHandler<ParameterEventArgs>(this.procGeneratedParameters_ParameterChanged);
			}
			else if (procDef == null)
			{
				// A single untyped constant argument to SETLANGUAGE is given the TLanguage
				// enumeration type so that it resolves as a language value.
				if  ((Arguments.Count == 1) && System.String.Equals(m_procedureName.Name, "SETLANGUAGE", StringComparison.OrdinalIgnoreCase)
					    && (Arguments[0].TypeName == null) 
					    && (Arguments[0].ExpressionStructure == ExpressionStructure.ValueConstant))
				{
					ISetTypeName setTypeName = Arguments[0] as ISetTypeName;
					if (setTypeName != null)
					{
						setTypeName.SetTypeName(new DatamodelTypeName(TypeStructure.Enumeration)
						{
							Name = "TLanguage"
						});		
					}
				}
			}
		}
        
        private void procGeneratedParameters_ParameterAdded(object sender, ParameterEventArgs e)
        {
            if (e.Parameter != null)
            {
                Add(e.Parameter);
            }
        }

        private void procGeneratedParameters_ParameterChanged(object sender, ParameterEventArgs e)
        {
            // Only a parameter whose expression is rooted outside this statement's scope changes
            // this scope's parameter usage.
            if (e.Parameter != null && e.Parameter.Expression.AncestorRootScope != ObjectScope)
            {
                this.ObjectCollection.GeneratedParameters.ModifyParameterUsage(e.Parameter);
            }
        }
	    
		internal void Add(GeneratedParameter parameter)
		{
			// The generated parameter is turned into an actual argument in this call's scope.
			IExpression actualParameter = parameter.Expression.GetActualParameter(this.ObjectScope, this.MetaEntity);
			this._arguments.Add(actualParameter);
		}
		#endregion

		#region Implementation of IProcedurerCallStatement
		/// <summary>
		/// Implementation of IProcedurerCall.Procedure
		/// </summary>
		public IProcedureName Procedure
		{
			get
			{
			    return _procedure;
			}
			internal set
			{
			    _procedure = value as ProcedureName;
			}
		}
		/// <summary>
		/// Implementation of IProcedurerCall.Arguments
		/// </summary>
		public IExpressionCollection Arguments
		{
			get
			{
				return this._arguments;
			}
		}

		/// <summary>
		/// Implementation of IProcedurerCall.HierarchicalName
		/// </summary>
		public string HierarchicalName
		{
			get
			{
				return this._hierarchicalName;
			}
		}
		#endregion
		
		#region Serializable Member

		/// <summary>
		/// Serialize these properties of a ProcedureCallStatement.
		/// </summary>
		/// <param name="writer">The XmlWriter to be serialized to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			_procedure.WriteXml(writer);
			_arguments.WriteXml(writer);
		}

		/// <summary>
		/// Deserialize the needed identifiers for this ProcedureCallStatement.
		/// </summary>
		/// <param name="reader">The XmlReader to be read from.</param>
		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			// The concrete procedure name type is chosen by peeking at the next element, and it
			// must precede the arguments, as in WriteXmlElements.
			_procedure = ProcedureName.ProcedureNameAhead(reader);
			_procedure.ReadXml(reader);
			_arguments.ReadXml(reader);
			DatamodelProcedureName datamodelProcedureName = _procedure as DatamodelProcedureName;
			if (datamodelProcedureName != null)
			{
				_hierarchicalName = datamodelProcedureName.Name;
			}
		}
		#endregion
	}
}
