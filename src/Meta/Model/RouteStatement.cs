/*
 * Models a route statement (Ask, Show, Keep or Lookup) whose main field, parameter values, lookup
 * key assignments and return field sit in fixed child slots 0 to 3. Validate first checks that the
 * main field can stand on the route. It then checks parameters against a block's declared
 * parameters, whether the method fits the kind of definition, and any array index against the
 * enclosing for loop. For externals it validates the key assignments and the return field against
 * the external data model. XML output keeps the method as an attribute and writes the lookup
 * children only for Lookup. AddToLocalRoutePath turns each non-Keep statement into an arc of a
 * route graph.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Shared.Collections.Generic;
using XmlConvert = System.Xml.XmlConvert;

namespace PritaNor.Blaise.Meta.Model
{
	///
	/// A route statement Ask, Show or Keep data statement.
	///
	/// Children:
	///
	///		(0) MainField :              Expression    (can be null)
	///		(1) ParameterValues:         ExpressionCollection      (can be null)
	///		(2) LookupKeyAssignments:    KeyAssignmentCollection   (can be null)
	///		(3) ReturnField :            Expression    (can be null)
	/// 
	internal class RouteStatement : Statement, IRouteStatement
	{

		/// <summary>
		/// Set to Ask by the constructor; ReadXmlAttributes overwrites it from the RouteMethod
		/// attribute.
		/// </summary>
		private RouteMethod _method;
		// used in RouteMethod.Ask
		private bool _isExplicitAsk;

		// xml element and attribute names
		private const string XmlMethodName = "RouteMethod";
		private const string XmlMainFieldName = "MainField";
		private const string XmlReturnFieldName = "ReturnField";
		private const string XmlIsExplicitAskName = "IsExplicitAsk";

		/// <summary>
		/// Typed view over child slot 0; the `as` cast means a slot holding any other expression
		/// type reads as null.
		/// </summary>
		private LocalNameExpression mainField
		{
			get { return _children.GetItem(0) as LocalNameExpression; }
			set { _children.SetItem(0, value); }
		}
		/// <summary>
		/// Typed view over child slot 3, used only by Lookup statements.
		/// </summary>
		private AtomicNameExpression returnField
		{
			get { return _children.GetItem(3) as AtomicNameExpression; }
			set { _children.SetItem(3, value); }
		}
		/// <summary>
		/// Typed view over child slot 1; the constructor always fills it, so callers never see null
		/// here.
		/// </summary>
		private ExpressionCollection parameterValues
		{
			get { return _children.GetItem(1) as ExpressionCollection; }
			set { _children.SetItem(1, value); }
		}
		/// <summary>
		/// Typed view over child slot 2; filled by the constructor and cleared on read for
		/// non-Lookup statements.
		/// </summary>
		private KeyAssignmentCollection lookupKeyAssignments
		{
			get { return _children.GetItem(2) as KeyAssignmentCollection; }
			set { _children.SetItem(2, value); }
		}


		/// <summary>
		/// Both collections are created up front and owned by this statement, so the public
		/// ParameterValues and LookupKeyAssignments are never null; the main and return fields stay
		/// unset.
		/// </summary>
		public RouteStatement()
		{
			_method = RouteMethod.Ask;
			this.parameterValues = new ExpressionCollection();
			parameterValues.SetOwner (this);
			this.lookupKeyAssignments = new KeyAssignmentCollection();
			lookupKeyAssignments.SetOwner (this);
		}

		public override StatementStructure StatementStructure
		{
			get { return StatementStructure.Route;}
		}

		public ILocalNameExpression MainField
		{
			get { return this.mainField; }
			set { 
				// A value that is not a LocalNameExpression is stored as null rather than
				// rejected.
				this.mainField = value as LocalNameExpression; 
				if (mainField != null) {
					// Gives the new expression the statement's current name scope so it resolves
					// names like the statement's other children.
					mainField.SetDefinitionsContext(this.DefinitionsContext);
				}
			}
		}

		public IAtomicNameExpression ReturnField
		{
			get { return this.returnField; }
			set
			{ 
				// As with MainField, a value of another expression type is stored as null.
				this.returnField = value as AtomicNameExpression; 
				if (returnField != null) {
					returnField.SetDefinitionsContext(this.DefinitionsContext);
				}
			}
		}
		public IExpressionCollection ParameterValues
		{
			get { return parameterValues; }
		}

		public IKeyAssignmentCollection LookupKeyAssignments
		{
			get { return lookupKeyAssignments; }
		}

		/// <summary>
		/// Checks one actual parameter against its formal definition. A null actual gives
		/// msgNullParameter carrying the index. Otherwise the formal type, when it is an
		/// enumeration, set or classification, is passed to the actual as its expected type before
		/// EndValidate. A successful EndValidate hands the check to the definition. A failure marks
		/// slot parameterIndex of the collection as not valid.
		/// </summary>
		private void ValidateInstance(ParameterDefinition definition, Expression actualValue, int parameterIndex)
		{
			if (actualValue == null)
			{
				ValidationError error = new ValidationError(
                        "Parameter null.",
                        "msgNullParameter",
                        parameterIndex.ToString());
				ValidationErrors.Add(error);
			}
			else
			{
				// Determine the type (later on also check of this parameter is a constant)
				actualValue.FindDefinition(null /*lookupContext*/);
				if (definition.BlaiseType != null)
				{
					// Unfold resolves the declared type so the TypeStructure test sees the
					// underlying structure.
					IBlaiseType unfoldedBlaiseType = TypeUtils.Unfold(definition.BlaiseType);
					if (unfoldedBlaiseType != null)
					{
						if (unfoldedBlaiseType.TypeStructure == TypeStructure.Enumeration)
						{
							 actualValue.DetermineTypeFromContext(new ExpectedEnumerationType(unfoldedBlaiseType as EnumerationType));
						}
						else if (unfoldedBlaiseType.TypeStructure == TypeStructure.Set)
						{
							actualValue.DetermineTypeFromContext(new ExpectedSetType(unfoldedBlaiseType as SetType));
						}
                        else if (unfoldedBlaiseType.TypeStructure == TypeStructure.Classification)
                        {
                            actualValue.DetermineTypeFromContext(new ExpectedClassificationType(unfoldedBlaiseType as ClassificationType));
                        }
					}
				}

				// Only an actual that validated on its own is checked by the formal definition;
				// otherwise the collection records the child error.
				if (actualValue.EndValidate())
				{
					definition.ValidateActualParameter(parameterValues, parameterIndex);
				}
				else
				{
					parameterValues.AddChildNotValidError(parameterIndex);
				}
			}
		}
		
		/// <summary>
		/// Maps 1, 2 and 3 to words and any other number to digits plus "th", e.g. 4 gives "4th"
		/// and 0 gives "0th".
		/// </summary>
		private static string GetIndexText(int index) {
			switch (index) {
			case 1:
				return "First";
			case 2:
				return "Second";
			case 3:
				return "Third";
			default:
				return index.ToString() + "th";
			}
		}

		/// <summary>
		/// A count mismatch gives one msgArgumentsCountMismatch and returns before any
		/// per-parameter check, e.g. a block with 2 parameters called with 3 values. Matching
		/// counts pair parameters[i] with ParameterValues[i] using the 0-based index i.
		/// </summary>
		private void ValidateParameters(IList<MetaDefinition> parameters)
		{
			if (parameters.Count != ParameterValues.Count)
			{
				ValidationError error = new ValidationError(
								"Incorrect number of arguments.",
								"msgArgumentsCountMismatch");
				ValidationErrors.Add(error);
				return;
			}
			else
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					ValidateInstance(parameters[i] as ParameterDefinition,
									 ParameterValues[i] as Expression,
									 i);
				}
			}
			
			// Reflects errors gathered on the parameter collection onto this statement as child
			// slot 1.
			this.CheckChildIsValid(parameterValues, "ParameterValues", 1);
		}
		

		/// <summary>
		/// Lookup fits only an External definition, and every other method fits only a Field. A
		/// main field with DefinitionStructure.Check therefore always gets
		/// msgRouteMethodNotApplicable when Validate reaches this check.
		/// </summary>
		private bool ValidateRouteMethod(DefinitionStructure definitionStructure)
		{
		
			bool isApplicable = false;
			
			RouteMethod method = this.Method;
			if(method == RouteMethod.Lookup)
				isApplicable = definitionStructure == DefinitionStructure.External;
			else
				isApplicable = definitionStructure == DefinitionStructure.Field;

			if(!isApplicable)
			{
				ValidationError error = new ValidationError(
					"Route method is not applicable.", 
					"msgRouteMethodNotApplicable");
				ValidationErrors.Add(error);
			}

			return isApplicable;
		}


		public override void Validate()
		{
			
			base.Validate();

			// The rest runs only when child slot 0 passes ValidateChild; IsElement supplies the
			// definition structure that picks the case.
			if ( ValidateChild(MainField, "Expression", 0) ) {
			
				DefinitionStructure definitionStructure;
				if (mainField.IsElement(true, false, out definitionStructure)) {
					
					switch (definitionStructure) {
					
						// Groups get no type, parameter, method or index checks.
						case DefinitionStructure.Group:
							// Allow groups to be on the route.
							break;
						
						case DefinitionStructure.Field:
						case DefinitionStructure.Check:
					

							// A missing type adds an error but does not stop the method and index
							// checks below.
							if (MainField.BlaiseType == null)	{
								// If the type of the mainfield could not be determined, add an error.
								ValidationError error;
								error = new ValidationError("Expression does not have a valid type.",
									"msgExpressionInvalidType",
									XmlMainFieldName);
								this.ValidationErrors.Add(error);
							}
							else	{
								
								BlaiseType mainFieldType = MainField.BlaiseType as BlaiseType;
								IBlockDefinition mainFieldsBlockType = null;
            
								if (mainFieldType != null) {
									mainFieldsBlockType = mainFieldType.BlockType;
								}
								
								// A main field typed as a block takes parameters, so they are
								// checked against that block's definition; an unindexed array or a
								// plain field or check given any argument is rejected instead.
								if (mainFieldsBlockType != null) {
									// Block.
									ValidateParameters((mainFieldsBlockType as BlockDefinition).Parameters);
								}
								else if (mainFieldType.GetComposedType() is ArrayType) {
									// It is an array.
									ValidationError error = new ValidationError(
										"Index required for displaying an array.",
										"msgArrayNotOnRoute",
										XmlMainFieldName);
									this.ValidationErrors.Add(error);
								}
								else if (ParameterValues.Count > 0) {
									// Field, check not allowed
									ValidationError error = new ValidationError(
										"Incorrect number of arguments.", 
										"msgArgumentsCountMismatch");
									this.ValidationErrors.Add(error);
								}
							}
							
							this.ValidateRouteMethod(definitionStructure);
							// Index checks run only when no error has been recorded so far,
							// including those from base.Validate. The main field must also be an
							// indexed collection member and the method must not be Keep.
							if (_validationErrors.Count == 0 &&
							     MainField.ExpressionStructure == ExpressionStructure.CollectionMember &&
							     (Method != RouteMethod.Keep)) {
								
								ValidateArrayMember(MainField as CollectionMember);
							}
							
							break;
						
						case DefinitionStructure.External:
							
							// The applicability error for a non-Lookup method is recorded, but the
							// external checks still run.
							this.ValidateRouteMethod(definitionStructure);
							
							AtomicNameExpression expressionClone = mainField as AtomicNameExpression;
							// Without an atomic main field tied to an external data model, the key
							// and return field checks cannot run, so the case ends here.
							if (expressionClone == null || expressionClone.ExternalDataModel == null) {
								ValidationError error = new ValidationError(
									"MainField not well defined.",
									0,
									"msgChildNotWellDefined",
									XmlMainFieldName);
								this.ValidationErrors.Add(error);
								break;
							}
							
							if (this.ReturnField == null) {
								ValidationError error = new ValidationError(
									"Child is null.",
									3,
									"msgNullChild",
									XmlReturnFieldName);
								this.ValidationErrors.Add(error);
							}
							else {
								// check the main field and the return field
								this.lookupKeyAssignments.Validate(expressionClone.ExternalDataModel);
								if (lookupKeyAssignments.ValidationErrors.Count > 0) {
									ValidationError error = new ValidationError(
										"LookupKeyAssignments not well defined.",
										2,
										"msgChildNotWellDefined",
										"LookupKeyAssignments");
									this.ValidationErrors.Add(error);
								}
							
								// The return field names something inside the external model, so
								// it is resolved in that model's definitions rather than in this
								// statement's context.
								this.returnField.Validate((IDefinitionsContext)((IBaseNameScope)expressionClone.ExternalDataModel).Definitions);
								if (returnField.ValidationErrors.Count > 0) {
									ValidationError error = new ValidationError(
										"ReturnField not well defined.",
										3,
										"msgChildNotWellDefined",
										XmlReturnFieldName);
									this.ValidationErrors.Add(error);
								}
							}
							
							break;
							
						// Any other definition structure is refused, quoting the main field's
						// text.
						default:
						{
							// Error
							ValidationError error = new ValidationError(
								"Expression cannot be put on route.",
								"msgInvalidRouteExpression",
								mainField.ToString());
							this.ValidationErrors.Add(error);
							break;
						}
					}
				}
				else {
					// Reached when IsElement reports the main field is not an element at all.
					ValidationError error = new ValidationError(
						"Expression cannot be put on route.",
						"msgInvalidRouteExpression",
						mainField.ToString());
					this.ValidationErrors.Add(error);
				}
			}
		}

		/// <summary>
		/// Walks up the Owner chain past else branches, statement collections and non-loop
		/// statements, and returns the first for loop. Any other kind of owner, or the top of the
		/// chain, gives null. For an Ask inside an IF inside a FOR, the walk skips the collections
		/// and the IF and stops at the FOR.
		/// </summary>
		internal static IForLoopStatement FindForLoopAncestor(IStatement statement) {
			
			IMetaObject ancestor = statement.Owner;
			// skip ElseBranchs and StatementCollection
			while ( ancestor != null &&
					(ancestor is IElseBranch ||
				     (ancestor is IStatement && !(ancestor is IForLoopStatement)) ||
				      ancestor is IStatementCollection) ) {
				ancestor = ancestor.Owner;
			}
			
			return ancestor as IForLoopStatement;
		}
		private IForLoopStatement FindForLoopAncestor() {
			return FindForLoopAncestor(this);
		}

		/// <summary>
		/// Records the error on the index expression, then re-checks the index as the member's slot
		/// 1 and the main field as this statement's slot 0, so all three levels report it.
		/// </summary>
		private void AddIndexError(CollectionMember arrayMember, IValidationError error) {
			(arrayMember.Index as Expression).ValidationErrors.Add(error);
			arrayMember.CheckChildIsValid(arrayMember.Index, "Index", 1);
			CheckChildIsValid(MainField, XmlMainFieldName, 0);
		}

		/// <summary>
		/// Checks the index of an arrayed main field against its enclosing for loop, if any.
		/// </summary>
		private void ValidateArrayMember(CollectionMember arrayMember) {
		
			switch (arrayMember.Index.ExpressionStructure) {
			
				case ExpressionStructure.Constant:
					// Inside a loop a constant index would place the same element on the route
					// again on each pass, so it is refused; outside a loop it is accepted.
					if (FindForLoopAncestor() != null) {
						// forbid constant
						ValidationError error = new ValidationError(
							"Cannot put the same expression twice on route.",
							"msgTwiceOnRoute");
						this.ValidationErrors.Add(error);
					}
					break;
				case ExpressionStructure.Name:
					// A named index needs a loop, and its name must match the loop's index
					// variable.
					IForLoopStatement forLoopAncestor = FindForLoopAncestor();
					if (forLoopAncestor == null)
					{
						ValidationError error = new ValidationError(
							"Number expected.",
							"msgNumberExpected");
						AddIndexError(arrayMember, error);
					}
					else
					{
						// Names are compared case-insensitively, e.g. index "I" matches loop
						// variable "i".
						if (!StringComparer.InvariantCultureIgnoreCase.Equals(forLoopAncestor.IndexVariable.Name, (arrayMember.Index as IAtomicNameExpression).Name))
						{
							ValidationError error = new ValidationError(
							"Loop variable expected.",
							"msgLoopVariableExpected",
							forLoopAncestor.IndexVariable.Name);
							AddIndexError(arrayMember, error);
						}
						else if (forLoopAncestor.IndexMaximum != null && forLoopAncestor.IndexMinimum != null  && forLoopAncestor.IndexMinimum > forLoopAncestor.IndexMaximum)
						{
							//Lets just assume everything is fine
						}
						else
						{
							// So it is the same variable. Now check bounds.
							if (!arrayMember.IsValidIndexBound(forLoopAncestor.IndexMinimum, false))
							{
								ValidationError error = new ValidationError(
									"Index out of range.",
									"msgIndexOutOfRange");
								ValidationErrors.Add(error);
							}
							else if (!arrayMember.IsValidIndexBound(forLoopAncestor.IndexMaximum, true)){
								ValidationError error = new ValidationError(
									"Index out of range.",
									"msgIndexOutOfRange");
								ValidationErrors.Add(error);
							}
						}
					}
					break;
				// Any other index, such as a computed expression, is refused with a message chosen
				// by whether a loop encloses the statement.
				default:
					forLoopAncestor = FindForLoopAncestor();
					if (forLoopAncestor == null)
					{
						ValidationError error = new ValidationError(
							"Number expected.",
							"msgNumberExpected");
						AddIndexError(arrayMember, error);
					}
					else
					{
						ValidationError error = new ValidationError(
							"Loop variable expected.",
							"msgLoopVariableExpected",
							forLoopAncestor.IndexVariable.Name);
						AddIndexError(arrayMember, error);
					}
					break;
			}
		}
		///<summary>
		///The method to use with this statement.
		///</summary>
		public RouteMethod Method
		{
			get {return _method;}
			set {_method = value;}
		}

		public bool IsExplicitAsk
		{
			get { return _isExplicitAsk; }
			set {_isExplicitAsk = value;}
		}
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			// The method is always written; ReadXmlElements depends on it to know whether lookup
			// elements follow.
			writer.WriteAttributeString(XmlMethodName, XmlMetaConvert.ToString(Method));
			if (this.Method == RouteMethod.Ask && this.IsExplicitAsk) {
				writer.WriteAttributeString(XmlIsExplicitAskName, XmlConvert.ToString(this.IsExplicitAsk));
			}
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// Read first, because ReadXmlElements uses the method to decide which child elements
			// to expect.
			_method = XmlMetaConvert.ToRouteMethod(XmlMetaConvert.GetAttribute(reader, XmlMethodName));
			string value;
			// When the attribute is absent, IsExplicitAsk keeps its current value.
			if (XmlMetaConvert.GetAttributeEx(reader, XmlIsExplicitAskName, out value)) {
				IsExplicitAsk = XmlConvert.ToBoolean(value);
			}
		}
		
		/// <summary>
		/// Writes MainField if present, then the parameter values. For Lookup only, it then writes
		/// the key assignments and the ReturnField if present. ReadXmlElements reads in exactly
		/// this order.
		/// </summary>
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			
			// mainField, parameterValues and lookupKeyAssignments are optional
			if (mainField != null) {
				writer.WriteStartElement(XmlMainFieldName);
				mainField.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
			
			parameterValues.WriteXml(writer, settings, true);
			
			// For other methods, lookup children are not written even if they are set.
			if (this.Method == RouteMethod.Lookup) {
				lookupKeyAssignments.WriteXml(writer, settings, true);
				if (returnField != null) {
					writer.WriteStartElement(XmlReturnFieldName);
					returnField.WriteXml(writer, settings);
					writer.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Mirrors WriteXmlElements and relies on Method having been read from the attributes
		/// already.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{

			base.ReadXmlElements(reader);
			
			// mainField, parameterValues and lookupKeyAssignments are optional. ParameterValues and lookupKeyAssignments always exist.
			if (reader.IsStartElement(XmlMainFieldName)) {
				reader.ReadStartElement();
				mainField = ExpressionUtil.ReadExpression(reader, false) as LocalNameExpression;
				reader.ReadEndElement();
			} else {
				mainField = null;
			}
			
			parameterValues.ReadXml(reader, true);
			
			if (Method == RouteMethod.Lookup) {
				lookupKeyAssignments.ReadXml (reader, true);
				if (reader.IsStartElement(XmlReturnFieldName)) {
					reader.ReadStartElement();
					returnField = ExpressionUtil.CreateExpression(ExpressionStructure.Name) as AtomicNameExpression;
					returnField.ReadXml(reader);
					reader.ReadEndElement();
				} else {
					returnField = null;
				}
			} else {
				// Non-Lookup statements drop any lookup children so the object matches what was
				// written.
				lookupKeyAssignments.Clear();
				returnField = null;
			}

			return true;
		}

		/// <summary>
		/// Passes the new scope down to the main field, the parameter values and the key
		/// assignments.
		/// </summary>
		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			if (this.mainField != null) {
				mainField.SetDefinitionsContext(value);
			}
			this.parameterValues.SetDefinitionsContext(value);
			this.lookupKeyAssignments.SetDefinitionsContext(value);
		}
		
		internal override bool GetDefinesRoute(List<IProcedureDefinition> procedures) {
			// The result depends only on the method: Ask, Show and Lookup put fields on the route,
			// and Keep does not.
			return Method != RouteMethod.Keep;
		}

		#region Route path processing

		///
		/// If the statement is a valid route statement, it is added to the route graph as a route node.
		///		
		internal bool AddToLocalRoutePath(
				IDictionary<string, int> localValues,
				RouteGraph graph, 
				RouteNodeCollection startNodes, 
				ProcedureFieldNameCollection procedureFieldNames,
				bool isInsidePipedLookup,
				bool isInsidePipedCheck,
				RoutePathMode pathMode = RoutePathMode.Default) {
			
			// True only when a node is added while pathMode is CountNodes.
			bool countNodes = false;
			if (this.Method != RouteMethod.Keep) {
				// Keep statements, a missing main field, and a main field that is neither a group
				// nor has a found type add nothing.
				if (this.mainField != null && (mainField.Kind == NameKind.Group || mainField.FoundType != null))
				{
                    // Skip piped check expression that reference on in lookupblocks
                    if (isInsidePipedCheck && (mainField.FoundType as INameType).Definition == null) {
                        // Inside a piped check, a main field whose found type has no definition is
                        // skipped.
                        return countNodes;
                    }
					// Replaces names found in localValues within the main field; a result that is
					// not a local name adds nothing.
					ILocalNameExpression substitutedExpression = ExpressionUtil.Substitute(this.MainField, localValues) as ILocalNameExpression;
					if (substitutedExpression != null) {
						try {
							// Maps the method to the filter member with the same name; a method
							// with no such member makes Enum.Parse throw ArgumentException, which
							// is caught below.
							RouteMethodFilter methodFilter = (RouteMethodFilter) Enum.Parse(typeof(RouteMethodFilter), Enum.GetName(typeof(RouteMethod), Method) );
													
							if (isInsidePipedLookup) {
								// Inside a piped lookup an Ask matches only Lookup, while other
								// methods keep their own flag and gain Lookup.
								if (this.Method == RouteMethod.Ask) {
									methodFilter = RouteMethodFilter.Lookup;
								}
								else {
									methodFilter |= RouteMethodFilter.Lookup;
								}
							}

							// Method filter.  Asks that are actually lookups will show up in the forced
							// path, since every method is a match.  We can differentiate between these, and so we set a 
							// flag here to denote which methods are allowed for matching.
                            RouteNode node = graph.AddArc(startNodes, substitutedExpression, this.Method != RouteMethod.Show, methodFilter);
							// The arc is added with its third argument true for every method
							// except Show; an indexed member also records its index as the node's
							// loop variable.
							if (this.mainField.ExpressionStructure == ExpressionStructure.CollectionMember) {
								node.LoopVariable = (this.MainField as ICollectionMember).Index as IAtomicNameExpression;
							}
							// The new node becomes the sole start node, so the next statement's
							// arc begins here and the route follows statement order.
							startNodes.Clear();
							startNodes.Add (node);
							
							if (pathMode == RoutePathMode.CountNodes) {
								countNodes = true;
							}
						}
						catch ( BlaiseTranslatableException btex ) {
							// Translatable failures keep their text key and parameters as a
							// validation error on this statement.
							ValidationError error = new ValidationError(btex.Message, btex.TextKey, btex.Params);
							ValidationErrors.Add(error);
						}
						catch ( ArgumentException argex ) {
							// Covers the Enum.Parse failure above and any other argument error.
							this.AddValidationError(argex.Message);
						}
					}
				}
			}
			return countNodes;
		}

		internal override bool AddToLocalRoutePath(
				IDictionary<string, int> localValues,
				RouteGraph graph, 
				RouteNodeCollection startNodes,
				ProcedureFieldNameCollection procedureFieldNames,
				RoutePathMode pathMode,
				string activeMode)
		{
			// Ordinary statement lists are neither piped lookups nor piped checks; activeMode is
			// not passed on.
			return AddToLocalRoutePath(localValues, graph, startNodes, procedureFieldNames, false, false, pathMode);
		}
		
		#endregion
	}
}
