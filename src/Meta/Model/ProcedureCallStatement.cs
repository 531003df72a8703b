using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Definesprocedurecallstatement.
	/// </summary>
	/// <objectmodel>Dependent</objectmodel>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
	                 Justification = "Partial classes")]
	internal class ProcedureCallStatement : Statement, IProcedureCallStatement
	{
		/// <summary>
		/// Reference to the called procedure.
		/// </summary>
		private IProcedureDefinition _calledProcedure;

		/// <summary>
		/// Name of the procedurefield in the actual procedure.
		/// </summary>
		private string _procedureFieldName;

		/// <summary>
		/// Gets or sets the expression.
		/// </summary>
		private Expression expression
		{
			get { return _children.GetItem(0) as Expression; }
			set { _children.SetItem(0, value); }
		}

		#region Public methods

		/// <summary>
		/// Writes the Statement's XML attributes to the writer.
		/// </summary>
		/// <param name="settings">List of XMl settings.</param>
		/// <param name="writer">XML Writer.</param>
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);

			if (expression != null)
			{
				expression.WriteXml(writer, settings);
			}
		}

		/// <summary>
		/// Reads the Statement's XML attributes from the reader.
		/// </summary>
		/// <param name="reader">XML Reader.</param>
		/// <returns>Returns true if something was read.</returns>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = base.ReadXmlElements(reader);
			expression = ExpressionUtil.ReadExpression(reader, true);
			return result || (expression != null);
		}
		#endregion public methods
		#region Statement implementation

		/// <summary>
		/// Returns type of the structure.
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.ProcedureCall; }
		}
		#endregion Statement implementation

		#region public methods
		/// <summary>
		/// Validates the node.
		/// </summary>
		public override void Validate()
		{
			// The cached procedure and field name are cleared first, so a changed expression is
			// resolved again and a new field name is chosen.
			_procedureFieldName = null;
			_calledProcedure = null;
			base.Validate();
			// The type test runs only when the expression child is valid, since its BlaiseType is
			// only dependable then.
			if (ValidateChild(Expression, "Expression", 0))
			{
				// A missing type or any non-void type is rejected, so a function call whose value
				// would be thrown away is reported.
				if (expression.BlaiseType == null || expression.BlaiseType.TypeStructure != TypeStructure.Void)
				{
					// non-void type indicates not a procedure call but a function call (which is not allowed)
					var error = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType",
					                                new object[] {"Expression"});
					ValidationErrors.Add(error);
				}
			}
		}

		/// <summary>
		/// Gets the procedure called by this statement.
		/// </summary>
		public IProcedureDefinition CalledProcedure
		{
			get
			{
				//thread unsafe
				if (_calledProcedure == null)
				{
					//fields with the same name as instruments for backwards compatibility can lead to unexpected results
					AtomicNameExpression expr = null;
					switch (expression.ExpressionStructure)
					{
						case ExpressionStructure.Name:
							expr = expression as AtomicNameExpression;
							break;
						// For an applied function the called name is the function name, for
						// example P1 in P1(P2(1)).
						case ExpressionStructure.AppliedFunction: //could be nested procedure call P1(P2(1));
							expr =
								(expression as IAppliedFunctionExpression).FunctionName as AtomicNameExpression;
							break;
					}
					// Only a name of procedure kind counts; anything else leaves the result null
					// and it is resolved again on the next call.
					if (expr != null && expr.Kind == NameKind.Procedure)
						_calledProcedure = expr.Definition as IProcedureDefinition;
				}
				return _calledProcedure;
			}
		}

		/// <summary>Gets whether this procedure call statement, or possibly any of its children, defines route
		/// That is, whether this procedure call has a display command</summary>
		/// <returns>true if there is a route definition present</returns>
		internal override bool GetDefinesRoute(List<IProcedureDefinition> procedures)
		{
			return CalledProcedure != null &&
			       (CalledProcedure as ProcedureDefinition).GetDefinesRoute(procedures);
		}

		internal override bool GetDefinesChecks(List<IProcedureDefinition> procedures)
		{
			return CalledProcedure != null &&
				       (CalledProcedure as ProcedureDefinition).GetDefinesChecks(procedures);
		}

		/// <summary>
		/// Adds all local field to the local path.
		/// </summary>
		/// <param name="localValues">local path.</param>
		/// <param name="graph">General routepath.</param>
		/// <param name="startNodes">Route path of the previous node.</param>
		/// <param name="procedureFieldNames">List of procedure field names on this path.</param>
		/// <param name="pathMode">Mode the path is in.</param>
		/// <param name="activeMode">Active mode by the populateroutepath in AtomicRoutepahCollection. (Currently not used.)</param>
		/// <returns>If the path is completed.</returns>
		internal override bool AddToLocalRoutePath(IDictionary<string, int> localValues, RouteGraph graph,
		                                           RouteNodeCollection startNodes, ProcedureFieldNameCollection procedureFieldNames,
		                                           RoutePathMode pathMode, string activeMode)
		{
			// A new list is passed on each call, so the ProcedureDefinition methods start with
			// nothing recorded.
			bool defines_route = GetDefinesRoute(new List<IProcedureDefinition>());

			// A count above zero in localValues means the call sits inside a loop, where a
			// procedure with display instructions is an error.
			if (defines_route && localValues.Count > 0)
			{
				var error = new ValidationError("A procedure with display instructions cannot be used in a loop.","msgRouteProcedureInLoop");
				ValidationErrors.Add(error);
			}
			bool defines_checks = GetDefinesChecks(new List<IProcedureDefinition>());
			// Checks are allowed in one loop level but not in nested loops, so the limit here is
			// more than one entry.
			if (defines_checks && localValues.Count > 1)
			{
				var error = new ValidationError("A procedure with checks cannot be used in a nested loop.", "msgCheckProcedureInNestedLoop");
				ValidationErrors.Add(error);
			}

			if (defines_route || defines_checks)
			{
				// The field name is made only once per validation, so walking the route again
				// reuses it instead of taking a new suffix.
				if (string.IsNullOrWhiteSpace(_procedureFieldName))
				{
					_procedureFieldName = procedureFieldNames.GetProcedureFieldName(CalledProcedure.Name);
				}
				if (defines_route)
				{
					INameExpression procName = new AtomicNameExpression(ProcedureFieldName, CalledProcedure);
					try
					{
						// The procedure field becomes the single start node for the next
						// statement, so later arcs hang off this call.
						RouteNode newNode = graph.AddArc(startNodes, procName, true);
						startNodes.Clear();
						startNodes.Add(newNode);
						if (pathMode == RoutePathMode.CountNodes)
						{
							// In CountNodes mode the path counts as complete once this one node is
							// added.
							return true;
						}
					}
					catch (ArgumentException ex)
					{
						// Errors from adding the arc are stored as validation errors instead of
						// being thrown on.
						_validationErrors.Add(ex.Message);
					}
					catch (PritaNor.Blaise.Runtime.BlaiseTranslatableException btex)
					{
						var error = new ValidationError(btex.Message, btex.TextKey, btex.Params);
						ValidationErrors.Add(error);
					}
				}
			}
			return false;
		}
		#endregion public methods

		#region IProcedureCallStatement implementation

		/// <summary>
		/// Gets or sets the expression.
		/// </summary>
		public IExpression Expression
		{
			get { return expression; }
			set
			{
				expression = value as Expression;
				if (value != null)
				{
					expression.SetDefinitionsContext(DefinitionsContext);
				}
			}
		}
		#endregion IProcedureCallStatement implementation

		/// <summary>
		/// Name of the procedurefield in the actual procedure.
		/// </summary>
		public string ProcedureFieldName
		{
			get { return _procedureFieldName; }
		}

		/// <summary>
		/// Sets the nameDefinitionsScope of the node and recursivly all children
		/// </summary>
		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			if (expression != null)
			{
				expression.SetDefinitionsContext(value);
			}
		}
	}
}
