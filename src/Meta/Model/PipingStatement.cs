using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;


namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Defines PipingStatement.
	/// </summary>
	/// <objectmodel>Dependent</objectmodel>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
	                 Justification = "Partial classes")]
	internal class PipingStatement : Statement, IPipingStatement
	{
		/// <summary>
		/// Xmlname of the first atomic action.
		/// </summary>
		private const string XmlFirstActionName = "FirstAction";

		/// <summary>
		/// Xmlname of the second atomic action.
		/// </summary>
		private const string XmlSecondActionName = "SecondAction";

		#region private properties
		/// <summary>
		/// The first action lives in child slot 0; the getter yields null when slot 0 holds
		/// something that is not a RouteStatement.
		/// </summary>
		private RouteStatement firstAction
		{
			get { return _children.GetItem(0) as RouteStatement; }
			set { _children.SetItem(0, value); }
		}

		/// <summary>
		/// The second action lives in child slot 1 and may be any statement, or null when nothing
		/// follows the pipe.
		/// </summary>
		private Statement secondAction
		{
			get { return _children.GetItem(1) as Statement; }
			set { _children.SetItem(1, value); }
		}
		#endregion private properties

		#region internal methodsand constructor
		/// <summary>Initializes a new instance of the <see cref="PipingStatement" />
		/// class.</summary>
		internal PipingStatement()
		{
			// The first action is set here, so SetDefinitionsContext can call into it without a
			// null check.
			FirstAction = new RouteStatement();
		}
		#endregion internal methods and constructor

		#region Statement implementation

		/// <summary>
		/// Gets the StatementStructure enum value that matches the class.
		/// </summary>
		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.Piping; }
		}
		#endregion Statement implementation

		#region IPipingStatement implementation

		/// <summary>
		/// Gets or sets the firstrouteaction.
		/// </summary>
		public IRouteStatement FirstAction
		{
			get { return firstAction; }
			set
			{
				// A value that is not a RouteStatement, including null, is ignored and the current
				// first action stays in place.
				var assignmentStatement = value as RouteStatement;
				if (assignmentStatement != null)
				{
					firstAction = assignmentStatement;
					firstAction.SetDefinitionsContext(DefinitionsContext);
				}
			}
		}

		/// <summary>
		/// Gets the secondaction.
		/// </summary>
		public IStatement SecondAction
		{
			get { return secondAction; }
			set
			{
				secondAction = value as Statement;
				if (secondAction != null)
					secondAction.SetDefinitionsContext(DefinitionsContext);
			}
		}
		#endregion IPipingStatement implementation

		#region protected methods

		/// <summary>
		/// Sets the nameDefinitionsScope of the node and recursivly all children.
		/// </summary>
		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			// No null check here because the constructor and the FirstAction setter both keep a
			// route statement in slot 0.
			firstAction.SetDefinitionsContext(value);
			if (secondAction != null)
				secondAction.SetDefinitionsContext(value);
		}

		/// <summary>Writes the Statement's XML attributes to the writer.</summary>
		/// <param name="settings">Settings for the Xml document
		///   (containing e.g. Expression Style (Old or New)</param>
		/// <param name="writer">xml writer for writing this metaobject</param>
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);

			if (firstAction != null)
			{
				writer.WriteStartElement(XmlFirstActionName);
				firstAction.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
			if (secondAction != null)
			{
				writer.WriteStartElement(XmlSecondActionName);
				secondAction.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
		}

		/// <summary>Reads the Statement's XML attributes from the reader.</summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if something is read</returns>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = base.ReadXmlElements(reader);

			if (reader.IsStartElement(XmlFirstActionName))
			{
				result = true;
				reader.ReadStartElement();
				// The first action is always read as a route statement, while the second goes
				// through MetaFactory because it can be any statement kind.
				firstAction = new RouteStatement();
				firstAction.ReadXml(reader);
				reader.ReadEndElement();
			}
			if (reader.IsStartElement(XmlSecondActionName))
			{
				result = true;
				reader.ReadStartElement();
				secondAction = MetaFactory.ReadStatement(reader, false);
				reader.ReadEndElement();
			}
			return result;
		}
		#endregion protected methods
		#region public methods
		/// <summary>Validates the node.</summary>
		public override void Validate()
		{
			base.Validate();
			ValidateChild(firstAction, XmlFirstActionName, 0);
			ValidateChild(secondAction, XmlSecondActionName, 1);
			// The second-action checks run only when base and child validation left no errors, so
			// secondAction is non-null and valid when it is dereferenced below.
			bool isValid = ValidationErrors.Count == 0;
			if (isValid)
			{
				StatementStructure secondActionStructure = secondAction.StatementStructure;
				switch (secondActionStructure)
				{
					case StatementStructure.Route:
						var mainroute = secondAction as RouteStatement;
						//only allowed to interpret the form
						//route f | route r | lookup l(code) into field
						//there exists reverse route r(something) | lookup l(code)
						//route r | lookup l(code)
						//field | route
						if (mainroute.Method == RouteMethod.Lookup)
						{
							IValidationError message; //implicit conversion error
							if (!BlaiseType.IsConvertableTo(mainroute.ReturnField.BlaiseType, firstAction.MainField.BlaiseType, out message))
							{
								// The four values fill the message text: the property name, the
								// source type, the target type and the conversion error.
								object[] vals = { "ReturnField", mainroute.ReturnField.BlaiseType.ToString(), firstAction.MainField.BlaiseType.ToString(), message };
								var error = new ValidationError("Cannot (implicitly) convert types", "msgIncompatibleTypes",vals);
								ValidationErrors.Add(error);
							}
						}
						else
						{
							var error = new ValidationError("Statement not allowed after '|'.", "msgInvalidPipedStatement");
							AddErrorToSecondAction(error);
						}
						break;
					case StatementStructure.Check:
						//check only one check|edittype
						INameType trans = firstAction.MainField.BlaiseType as INameType;
						if (trans==null || !StringComparer.OrdinalIgnoreCase.Equals(trans.Name, "EditType"))
						{
							var error = new ValidationError("Field should have an EditType.", "msgOnlyEditType");
							AddErrorToFirstAction(error);
						}
						break;
					// Any other statement kind after the pipe is rejected on the second action.
					default:
						var error1 = new ValidationError("Statement not allowed after '|'.", "msgInvalidPipedStatement");
						AddErrorToSecondAction(error1);
						break;
				}
			}
		}
		#endregion public methods		
		/// <summary>
		/// The error is stored on the child itself and the parent records that child slot 0 is not
		/// valid, so both levels report it.
		/// </summary>
		private void AddErrorToFirstAction(IValidationError error)
		{
			firstAction.ValidationErrors.Add(error);
			AddChildNotValidError(0, XmlFirstActionName);
		}
		private void AddErrorToSecondAction(IValidationError error)
		{
			secondAction.ValidationErrors.Add(error);
			AddChildNotValidError(1, XmlSecondActionName);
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
			// A lookup after the pipe makes the first action add its fields as a reverse route,
			// and a check after the pipe marks it as a check.
			bool reverseRoute = false;
			bool isCheck = false;
			if (secondAction!=null)
			{
				switch (secondAction.StatementStructure)
				{
					case StatementStructure.Route:
						reverseRoute = (secondAction as IRouteStatement).Method == RouteMethod.Lookup;
						break;
					case StatementStructure.Check:
						isCheck = true;
						break;
				}
			}
			bool result = firstAction.AddToLocalRoutePath(localValues, graph, startNodes,
			                               procedureFieldNames,  reverseRoute, isCheck, pathMode);
			// Route building can add errors to the first action, so its validity is rechecked
			// afterwards.
			CheckChildIsValid(firstAction, XmlFirstActionName, 0);
			return result;
		}
	}
}
