using System;
using System.Text;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Procedures;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;
using IClassificationType = PritaNor.Blaise.Meta.Runtime.Types.IClassificationType;
using ISetType = PritaNor.Blaise.Meta.Runtime.Types.ISetType;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Represents an applied function expression. Definition of callable functions are: 
	/// FunctionName from Meta Language manual.
	/// </summary>
	public class AppliedFunctionExpression : Expression, IAppliedFunctionExpression, ISetTypeName
	{
		/// <summary>
		/// Either a SystemFunctionName or a DatamodelFunctionName; HasSystemFunction and ID switch
		/// on which one it is.
		/// </summary>
		private FunctionName _functionName;
		private ExpressionCollection _arguments;

		//Cached variables
		private BaseFunctionInformation _functionInfo;
		private PritaNor.Blaise.Meta.Runtime.Procedures.IProcedureDefinition _procedureDefinition;

		/// <summary>
		/// Creates an instance of the AppliedFunctionExpression class.
		/// </summary>
		public AppliedFunctionExpression()
		{
			_arguments = new ExpressionCollection();
		}

		/// <summary>
		/// Initializes an instance of the AppliedFunctionExpression class.
		/// </summary>
		public AppliedFunctionExpression(FunctionIdentifier id)
			: this()
		{
			_functionName = new SystemFunctionName(id);
		}

		/// <summary>
		/// Creates an instance of the AppliedFunctionExpression class.
		/// </summary>
		public AppliedFunctionExpression(string name)
			: this()
		{
			_functionName = new DatamodelFunctionName(name);
		}

		/// <summary>
		/// Creates an instance of the AppliedFunctionExpression class.
		/// </summary>
		internal AppliedFunctionExpression(IFunctionName functionName)
			: this()
		{
			// A name that is not a FunctionName leaves the field null, so HasSystemFunction is
			// false and ID throws.
			_functionName = functionName as FunctionName;
		}
		/// <summary>
		/// IFunctionName
		/// </summary>
		public IFunctionName FunctionName
		{
			get { return _functionName; }
			internal set
			{
				if (value != null)
				{
					// Stores a clone, so later changes to the caller's name object do not reach
					// this expression.
					_functionName = (value as FunctionName).Clone();
				}
				else
				{
					throw new System.ArgumentNullException("FunctionName");
				}
			}
		}

		/// <summary>
		/// FunctionID of system function
		/// </summary>
		public FunctionIdentifier ID
		{
			get
			{
				switch (_functionName.FunctionNameStructure)
				{
					case FunctionNameStructure.System:
						SystemFunctionName systemFunctionName = _functionName as SystemFunctionName;
						if (systemFunctionName != null)
						{
							return systemFunctionName.Identifier;
						}
						break;
					case FunctionNameStructure.Datamodel:
						return FunctionIdentifier.UserDefined;
				}
				// Reached for a System-structured name that is not a SystemFunctionName, or for
				// any other structure.
				throw new System.ArgumentException("Function is neither a system or a datamodel function");
			}
			internal set
			{
				_functionName = new SystemFunctionName(value);
			}
		}
		/// <summary>
		/// IBasePreparedMetaEntityCore
		/// </summary>
		/// <remarks>
		/// Override property requires the override modifier.
		/// </remarks>
		public override BasePreparedMetaEntity MetaEntity
		{
			set
			{
				base.MetaEntity = value;
				// The argument collection gets the same entity, so nested arguments resolve types
				// against the same datamodel.
				_arguments.MetaEntity = value;
			}
			get { return base.MetaEntity; }
		}
		/// <summary>
		/// IObjectScope
		/// </summary>
		/// <remarks>
		/// Override property requires the override modifier.
		/// </remarks>
		public override IObjectScope ObjectScope
		{
			get { return base.ObjectScope; }
			set
			{
				base.ObjectScope = value;
				// The argument collection gets the same scope, so nested arguments resolve names
				// in the scope of this call.
				_arguments.ObjectScope = value;
			}
		}
		/// <summary>
		/// ExpressionStructure
		/// </summary>
		/// <remarks>
		/// Override property requires the override modifier.
		/// </remarks>
		public override ExpressionStructure ExpressionStructure
		{
			get { return ExpressionStructure.AppliedFunction; }
		}

		internal BaseFunctionInformation FunctionInfo
		{
			get
			{
				// Looked up once and cached; stays null for datamodel functions, so callers must
				// check HasSystemFunction or null.
				if (_functionInfo == null && HasSystemFunction)
				{
					_functionInfo = FunctionsContext.GetFunctionInfo(ID) as BaseFunctionInformation;
				}

				return _functionInfo;
			}
		}

		/// <summary>
		/// Constructs a string representation of this expression.
		/// </summary>
		/// <param name="builder">The string buffer to which the string will be added.</param>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override public void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			// <function-name> 
			//   [ '[ '<argument>  { ', '<argument> } ' ] ' ]
			string name = HasSystemFunction ? (FunctionInfo != null ? FunctionInfo.FunctionName : null) : (_functionName as DatamodelFunctionName).Name;
			IFunctionInformation operatorInfo = null;
			if (!string.IsNullOrEmpty(name) && FunctionInfo != null)
			{
				// Only operator information from the system context decides infix printing below;
				// without it the prefix form is used.
				operatorInfo = SystemContext.GetFunctionInformation(FunctionInfo.FunctionName);
			}
			else if (HasSystemFunction)
			{
				name = Enum.GetName(typeof (FunctionIdentifier), ID);
			}

			// Infix form applies only to binary operators; with any other argument count the call
			// prints as name(args).
			if (operatorInfo != null && operatorInfo.Kind.HasFlag(FunctionKind.Operator) && Arguments.Count == 2)
			{
				// Special case for infix notation operators.
				bool needBrackets = position != ExpressionPosition.Unspecified;
				switch (position)
				{
					case ExpressionPosition.Left:
						// Left side = associative: only brackets require, if ancestor has higher precedence than me.
						needBrackets = operatorPrecedence < operatorInfo.Precedence;
						break;
					case ExpressionPosition.Right:
						// Right side = non-associative: brackets required, but also if ancestor has equal precedence because of left->right calculations.
						needBrackets = operatorPrecedence <= operatorInfo.Precedence;
						break;
				}

				if (needBrackets)
			    {
					// If ancestor has same precedence as me, brackets are required. We have to add them explicitly, because they are not part of the expression model.
					builder.Append('(');
				}

				(_arguments[0] as Expression).AddString(builder, ExpressionPosition.Left, operatorInfo.Precedence);
				builder.Append(' ');
				builder.Append(name);
				builder.Append(' '); 
				(_arguments[1] as Expression).AddString(builder, ExpressionPosition.Right, operatorInfo.Precedence);

				if (needBrackets)
				{
					builder.Append(')');
				}
				return;
			}

			builder.Append(name);
			// A call without arguments prints as the bare name, with no empty brackets.
			if (Arguments.Count > 0)
			{
				builder.Append('(');
				_arguments.AddString(builder);
				builder.Append(')');
			}
		}

		/// <summary>
		/// IExpression
		/// </summary>
		/// <remarks>
		/// Override property requires the override modifier.
		/// </remarks>
		public override IBaseTypeName TypeName
		{
			get
			{
				if (HasSystemFunction)
				{
					return FunctionInfo.GetReturnType(Arguments);
				}
				else //not HasSystemFunction => datamodel function or procedure
				{
					// lazy initialization of needed procedure
					if (_procedureDefinition == null && _functionName != null)
					{
						// Resolved lazily by name and cached; assumes MetaEntity implements
						// IHasProcedures, otherwise this throws.
						_procedureDefinition = (MetaEntity as IHasProcedures).Procedures[(_functionName as DatamodelFunctionName).Name];
					}
					if (_procedureDefinition != null)
					{
						return _procedureDefinition.TypeName;
					}
				}
				// Null when the procedure cannot be found, or for a system function whose return
				// type is unknown.
				return null;
			}
		}

		private static string GetFunctionName(FunctionIdentifier identifier)
		{
			return Enum.GetName(typeof(FunctionIdentifier), identifier);
		}

		internal void Init(PritaNor.Blaise.Meta.Model.IAppliedFunctionExpression oldAppliedFunction)
		{
			Init(oldAppliedFunction, true);
		}

		/// <summary>
		/// Converts an older model expression into this runtime form. Returns false when arguments
		/// cannot be converted, or when generated parameters are needed but not allowed.
		/// </summary>
		internal bool Init(PritaNor.Blaise.Meta.Model.IAppliedFunctionExpression oldAppliedFunction, bool allowGeneratedParameters)
		{
			//FunctionName
			if (oldAppliedFunction.IsUserDefined)
			{
				PritaNor.Blaise.Meta.Model.IProcedureDefinition oldDefinition = oldAppliedFunction.FunctionName.Definition as PritaNor.Blaise.Meta.Model.IProcedureDefinition;
				_functionName = new DatamodelFunctionName(oldDefinition.HierarchicalName);

			}
			else
			{
				_functionName = new SystemFunctionName(FunctionsContext.GetFunctionIdentifier(oldAppliedFunction));
			}

			//For people still using in and not in and compare operators with classificationstatus
			//Prior to Blaise 4.7.1.0 oldAppliedFunction.Definition == null and TypeName==ClassificationStatus.TypeStructure and kind of oldAppliedFunction.Definition==ClassificationStatus.
			if (IsIncompleteFunction(oldAppliedFunction))
			{
				// Old Equal/NotEqual against a classification status becomes IsIncomplete, with
				// NotEqual wrapped in Not.
				return InitIsIncompleteFunction(oldAppliedFunction.Arguments[0], ID == FunctionIdentifier.NotEqual,
					allowGeneratedParameters);
			}

			//Look up parameters definitions of user defined function
			IdentifiableObjectCollection parameterDefinitions = null;
			ObjectCollection procedureObjectCollection = null;
			if (oldAppliedFunction.IsUserDefined)
			{
				IHasProcedures hasProcedures = this.MetaEntity as IHasProcedures;
				if (hasProcedures != null)
				{
					// Assumes the procedure exists under this name; a missing one throws here
					// instead of returning false.
					procedureObjectCollection = hasProcedures.Procedures[(_functionName as DatamodelFunctionName).Name].Objects as ObjectCollection;
					parameterDefinitions = procedureObjectCollection.GetCollection(ObjectStructure.Parameter) as IdentifiableObjectCollection;
				}
			}

			bool success = true;
			if (parameterDefinitions != null)
			{
				success = _arguments.Add(oldAppliedFunction.Arguments, parameterDefinitions, allowGeneratedParameters);
			}
			else
			{
				success = _arguments.Add(oldAppliedFunction.Arguments, allowGeneratedParameters);
			}

			// Convert external field names to actual expressions
			if (procedureObjectCollection != null)
			{
				GeneratedParameterCollection generatedParameters = procedureObjectCollection.GeneratedParameters;
				if (generatedParameters.Count > 0)
				{
					// Pick up external fields from procedure
					if (allowGeneratedParameters)
                    {
                        // External fields used by the procedure are added as extra trailing
                        // arguments, after the explicit ones.
                        foreach (GeneratedParameter parameter in generatedParameters)
                        {
                            Add(parameter);
                        }
                    }
                    else
                    {
                        // The procedure needs generated parameters but they are not allowed, so
                        // the conversion fails.
                        success = false;
                    }
				}
                if (allowGeneratedParameters && success)
                {
                    // OK next and subsequently added parameters.
                    generatedParameters.ParameterAdded += new System.EventHandler<ParameterEventArgs>(procGeneratedParameters_ParameterAdded);
                    generatedParameters.ParameterChanged += new System.EventHandler<ParameterEventArgs>(procGeneratedParameters_ParameterChanged);
                }
			}
			if (success)
			{
				// Types are inferred only after every argument, including generated ones, is
				// present.
				DetermineMissingTypes();
			}
            return success;
		}

		internal void Add(GeneratedParameter parameter)
		{
			_arguments.Add(parameter.Expression.GetActualParameter(ObjectScope, MetaEntity));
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
			// Only parameters whose root scope differs from this expression's scope are registered
			// as used in the argument scope.
			if (e.Parameter != null && e.Parameter.Expression.AncestorRootScope != ObjectScope)
			{
				(_arguments.ObjectScope as ObjectCollection).GeneratedParameters.ModifyParameterUsage(e.Parameter);
			}
		}

		public bool HasSystemFunction 
		{ 
			get { return _functionName != null && _functionName.FunctionNameStructure == FunctionNameStructure.System; }
		}

		private bool IsIncompleteFunction(PritaNor.Blaise.Meta.Model.IAppliedFunctionExpression oldAppliedFunctionExpression)
		{
			if (HasSystemFunction)
			{
				FunctionIdentifier functionIdentifier = ID;
				if (functionIdentifier == FunctionIdentifier.Equal || functionIdentifier == FunctionIdentifier.NotEqual)
				{
					// Assumes the old expression has at least two arguments.
					return IsClassificationStatus(oldAppliedFunctionExpression.Arguments[1]);
				}
			}
			return false;
		}

		private static bool IsClassificationStatus(PritaNor.Blaise.Meta.Model.IExpression argument)
		{
			return argument.ExpressionStructure == PritaNor.Blaise.Meta.Model.ExpressionStructure.Name &&
				(argument as PritaNor.Blaise.Meta.Model.IAtomicNameExpression).Kind == 
					PritaNor.Blaise.Meta.Model.NameKind.ClassificationStatus;
		}

		/// <summary>
		/// Fills in types for untyped constant arguments, such as enum literals and ranges, from
		/// the other operands.
		/// </summary>
		private void DetermineMissingTypes()
		{
			if (HasSystemFunction)
			{
				switch (ID)
				{
					case FunctionIdentifier.InEnumRange:
						(Arguments[1] as ISetTypeName).SetTypeName(MetaEntity.GetTypes().AddSetType(Arguments[0].TypeName));
						return;
					case FunctionIdentifier.Search:
						bool undefinedArgs = false;
						for (int i = 1; i < Arguments.Count; i++)
						{
							undefinedArgs = undefinedArgs || (Arguments[i].TypeName == null);
						}
						if (undefinedArgs)
						{
							// Search: untyped key values take their types from the PRIMARY key
							// fields of the external datamodel named by argument 0.
							string datamodelName = ExternalFieldExpression.GetDataModelName(Arguments[0] as INameExpression);
							BasePreparedDatamodel externalDatamodel = ExternalFieldExpression.GetUsedModel(
								datamodelName, MetaEntity as IHasUsedDatamodels);
							if (externalDatamodel != null)
							{
								int primaryIndex = externalDatamodel.Keys.IndexOf("PRIMARY");
								if (primaryIndex >= 0)
								{
									INameExpressionCollection searchFields = externalDatamodel.Keys[primaryIndex].Fields;
									// Key field i pairs with argument i + 1; extra key fields or
									// extra arguments are skipped.
									for (int i = 0; i < searchFields.Count && i + 1 < Arguments.Count; i++)
									{
										//No information about type of first argument => no tomfoolery with enums or set ranges
										if (Arguments[i + 1].TypeName == null && Arguments[i + 1] is ISetTypeName)
										{
											switch (searchFields[i].TypeName.TypeStructure)
											{
												case TypeStructure.Enumeration:
												case TypeStructure.Classification:
												case TypeStructure.Set:
													(Arguments[i + 1] as ISetTypeName).SetTypeName(new PritaNor.Blaise.Meta.Runtime.Types.ExternalTypeName
													                                               	{
													                                               		DatamodelName = datamodelName,
													                                               		TypeName = searchFields[i].TypeName as IUserTypeName
													                                               	});
													break;
											}
										}
									}
								}
							}
						}
						return;
				}

				// Detect enumeration range and sets by checking if a collection and a simple expression or enum expression are to compared.
				if (Arguments.Count == 2)
				{
					ConstantExpression simple = null;
					RangeCollectionExpression collection = null;
					IBaseTypeName typeName = null;
					for (int i = 0; i < Arguments.Count; i++)
					{
						if (Arguments[i].TypeName == null)
						{
							if (Arguments[i] is ISetTypeName)
							{
								switch(Arguments[i].ExpressionStructure)
								{
									case ExpressionStructure.RangeCollection:
										collection = Arguments[i] as RangeCollectionExpression;
										break;
									case ExpressionStructure.ValueConstant:
										simple = Arguments[i] as ConstantExpression;
										break;
								}
							}
						}
						else
						{
							switch(Arguments[i].TypeName.TypeStructure)
							{
								case TypeStructure.Classification:
								case TypeStructure.Enumeration:
								case TypeStructure.Set:
									typeName = Arguments[i].TypeName;
									break;
							}
						}
					}
					if (typeName != null)
					{
						if (simple != null)
						{
							if (typeName.TypeStructure == TypeStructure.Set)
							{
								// A single value compared with a set takes the set's member type,
								// not the set type.
								typeName = (MetaEntity.GetType(typeName) as ISetType).MemberType;
							}
							(simple as ISetTypeName).SetTypeName(typeName);
						}
						else if (collection != null)
						{
							if (typeName.TypeStructure == TypeStructure.Enumeration)
							{
								(collection as ISetTypeName).SetTypeName(MetaEntity.GetTypes().AddSetType(typeName));
							}
							else if (typeName.TypeStructure == TypeStructure.Set)
							{
								(collection as ISetTypeName).SetTypeName(typeName);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override protected void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// The name is read as an attribute; arguments follow as elements in ReadXmlElements.
			_functionName = StandardFunctions.FunctionName.ReadXml(reader);
		}
		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override protected void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			base.WriteXmlAttributes (writer);
			//Backward compatible: always write function identifier
			if (_functionName != null)
			{
				// Nothing is written when the name is null, so reading back gives whatever
				// FunctionName.ReadXml returns with no attribute.
				_functionName.WriteXml(writer);
			}
		}
		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override protected void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements (writer);
			_arguments.WriteXml(writer);
		}
		/// <summary>
		/// Bts2Serializable interface
		/// </summary>
		/// <remarks>
		/// Override method requires the override modifier.
		/// </remarks>
		override protected void ReadXmlElements(System.Xml.XmlReader reader)
		{
			base.ReadXmlElements (reader);
			_arguments.ReadXml (reader);
		}

		/// <summary>
		/// XML attribute name
		/// </summary>
		internal const string xmlID = "ID";

		/// <summary>
		/// XML attribute name
		/// </summary>
		internal const string xmlUserDefinedFunctionName = "UserDefinedFunctionName";

		internal void InitClassificationSubLevel(INameExpression parent, PritaNor.Blaise.Meta.Model.IAtomicNameExpression levelName)
		{
			ID = FunctionIdentifier.ClassSubLevel;
			// IndexOf returns -1 when the level name is not found; that value is stored unchecked
			// as the level argument.
			int index = (MetaEntity.GetType(parent.TypeName) as IClassificationType).Levels.IndexOf(levelName.Name);
			_arguments.Add(parent);
			_arguments.Add(new IntegerConstantExpression(index){MetaEntity = MetaEntity});
		}

		internal void InitSetElementFunction(INameExpression setField, IExpression index)
		{
			ID = FunctionIdentifier.SetElement;
			_arguments.Add(setField);
			_arguments.Add(index);
		}

		internal void InitExtractBlockChildFunction(IExpression array, string blockChildName)
		{
			ID = FunctionIdentifier.ExtractBlockChild;
			_arguments.Add(array);
			_arguments.Add(new StringConstantExpression(blockChildName){MetaEntity = MetaEntity});
		}

		internal void InitExtractArrayMemberFunction(IExpression array, int depth, IExpression index)
		{
			ID = FunctionIdentifier.ExtractArrayMember;
			_arguments.Add(array);
			// Arguments are array, depth, index, in that order.
			_arguments.Add(new IntegerConstantExpression(depth){MetaEntity = MetaEntity});
			_arguments.Add(index);
		}

		internal bool InitIsIncompleteFunction(PritaNor.Blaise.Meta.Model.IExpression classificationField, bool applyNot, bool allowGeneratedParameters)
		{
			if (applyNot)
			{
				ID = FunctionIdentifier.Not;
				// The inner IsIncomplete call shares this entity and scope, so its argument
				// resolves in the same context.
				AppliedFunctionExpression functionExpression = new AppliedFunctionExpression{MetaEntity = MetaEntity, ObjectScope = ObjectScope};
				bool success = functionExpression.InitIsIncompleteFunction(classificationField, false, allowGeneratedParameters);
				if (success)
				{
					_arguments.Add(functionExpression);
				}
				return success;
			}
			ID = FunctionIdentifier.IsIncomplete;
			return _arguments.Add(classificationField, allowGeneratedParameters);
		}

		internal void InitIsActiveMode(string modeName)
		{
			ID = FunctionIdentifier.Equal;
			_arguments.Add(new AppliedFunctionExpression(FunctionIdentifier.ActiveMode));
			MultiModePreparedDatamodel multiModeMetaEntity = MetaEntity as MultiModePreparedDatamodel;
			string resolvedModeName = modeName;
			if (multiModeMetaEntity != null)
			{
				// Swaps in the mode's declared name when one is found; otherwise modeName is used
				// as given.
				int modeIndex = multiModeMetaEntity.Modes.IndexOf(modeName);
				if (modeIndex >= 0)
				{
					resolvedModeName = multiModeMetaEntity.Modes[modeIndex].Name;
				}
			}
			_arguments.Add(new StringConstantExpression(resolvedModeName));

		}

		/// <summary>
		/// IAppliedFunctionExpression interface
		/// </summary>
		public IExpressionCollection Arguments { get { return _arguments; } }

		#region ISetTypeName Members

		void ISetTypeName.SetTypeName(IBaseTypeName value)
		{
			// Only a one-argument ToExpression passes the type down to its argument; every other
			// call ignores it.
			if (HasSystemFunction && ID == FunctionIdentifier.ToExpression && Arguments.Count == 1)
			{
				ISetTypeName argument = Arguments[0] as ISetTypeName;
				if (argument != null)
				{
					argument.SetTypeName(value);
				}
			}
		}
		#endregion

		/// <summary>
		/// Method requires the override modifier.
		/// </summary>
		protected override Expression Create()
		{
			return new AppliedFunctionExpression();
		}
		/// <summary>
		/// Method requires the override modifier.
		/// </summary>
		internal override void CopyTo(Expression target)
		{
			AppliedFunctionExpression expression = target as AppliedFunctionExpression;
			if (expression != null)
			{
				expression.FunctionName = FunctionName;
				// The name is cloned through the setter; arguments are added to the target's
				// existing collection.
				_arguments.CopyTo(expression.Arguments as ExpressionCollection);
			}
		}
	}
}
