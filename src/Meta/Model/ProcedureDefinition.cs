/*
 * Represents a procedure in the meta model, adding to the name-scope base an optional alien
 * implementation and an optional return type, which turns the procedure into a function. Both live
 * in fixed child slots and are written to and read from XML after the base elements, in the same
 * order. Route and check detection walk through the procedure's statements with a shared list of
 * visited procedures so recursive calls end. Validate applies separate rules to WCF aliens, which
 * take import parameters and yield one export, and to functions, which need a value type and may
 * define neither a route nor checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ProcedureDefinition : NameScopeDefinition, IProcedureDefinition, IBaseNameScope
	{
		/// <summary>
		/// Optional external implementation kept in child slot 3; Validate passes the same index to
		/// ValidateChild.
		/// </summary>
		private Alien alien
		{
			get { return _children.GetItem(3) as Alien; }
			set { _children.SetItem(3, value); }
		}

		/// <summary>
		/// Return type kept in child slot 4; a non-null type gets this procedure as its definitions
		/// context.
		/// </summary>
		private BlaiseType type
		{
			get { return _children.GetItem(4) as BlaiseType; }
			set
			{
				_children.SetItem(4, value);
				if (value != null)
					value.SetDefinitionsContext(this);
			}
		}

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
            base.WriteXmlElements(writer, settings);
			if (alien != null)
				alien.WriteXml(writer, settings);
			if (this.BlaiseType != null)
				((IMetaObject)this.BlaiseType).WriteXml(writer, settings);
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
            bool read = base.ReadXmlElements(reader);
			// Reading follows the write order: base elements, then the alien, then the type; the
			// result reports whether anything was read.
			alien = MetaFactory.ReadAlien(reader, true);
			type = MetaFactory.ReadBlaiseType(reader, true) as BlaiseType;
            return read || (alien != null) || (type != null);
		}

        public ProcedureDefinition()
        {
        }

		#region IProcedureDefinition Members

		public IAlien Alien
		{
            get { return alien; }
			set { alien = value as Alien; }
		}

		#endregion

		#region IDefinition Members

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Procedure; }
		}

		#endregion

		#region IRouteDefinition Members

		protected override int StartChildIndex
		{
			get { return 0; }
		}

		internal override bool GetDefinesRoute(List<IProcedureDefinition> procedures)
		{
			// Alien procedures never put fields on the route. A procedure already in the visited
			// list returns false instead of recursing again, and one without statements falls back
			// to its definitions.
			if (Alien != null)
				return false;
			if (statements != null)
			{
				if (procedures.Contains(this))
					return false;
				procedures.Add(this);
				return statements.GetDefinesRoute(procedures);
			}
			return definitions.DefinesRoute;
		}

		#endregion

		#region IProcedureDefinition Members

		public bool DefinesChecks
		{
			get { return GetDefinesChecks(new List<IProcedureDefinition>()); }
		}

		internal bool GetDefinesChecks(List<IProcedureDefinition> procedures)
		{
			// A check declared directly among the definitions is enough; otherwise the statements
			// are searched with the same visited list to stop recursion.
			if (definitions.Any((IMetaDefinition d) => { return d.DefinitionStructure == DefinitionStructure.Check; }))
				return true;

			if ((statements != null) && !procedures.Contains(this))
			{
				procedures.Add(this);
				return statements.GetDefinesChecks(procedures);
			}
			return false;
		}

		#endregion

		#region IStatementsDefinition Members

		public override IEnumerable<IStatement> GetGeneratedStatements()
		{
			// Returns null, not an empty sequence, when no route is defined, so callers must test
			// for null.
			if (DefinesRoute)
				return base.GetGeneratedStatements();
			return null;
		}

		#endregion

		#region MetaObject Members

		public override void Validate()
		{
			base.Validate();

			if (_validationErrors.Count == 0)
			{
				if (Alien != null) 
				{
					ValidateChild(Alien, "Alien", 3);
					if ((_validationErrors.Count == 0) && (Alien.Kind == AlienKind.WcfService)) 
					{
						// The procedure should have one or more import arguments and an optional export argument.
						int endIndex = Definitions.Count - 1;
						// With a WCF alien every definition except the last must be an import
						// parameter and the last an export parameter, unless a return type
						// replaces the export; for example, three definitions and no type need
						// imports at 0 and 1 and an export at 2.
						if ((Definitions.Count == 0) && (BlaiseType == null))
						{
							_validationErrors.Add(new ValidationError("Export Parameter expected", "msgAlienExportParameterExpected"));
						}
						else
						{
							// With a return type endIndex becomes Count, so the loop requires
							// every definition to be an import.
							if (BlaiseType != null)
								endIndex++;
							for (int idx = 0; idx < endIndex; ++idx)
							{
								if ((Definitions[idx].DefinitionStructure != DefinitionStructure.Parameter) 
									||
									((Definitions[idx] as IParameterDefinition).Usage != ParameterUsage.Import))
								{
									AddErrorToDefinition("Import Parameter expected", idx, "msgAlienImportParameterExpected");
								}
							}

							if (BlaiseType == null)
							{
								// Count is at least 1 here, because the case of no definitions and
								// no type was reported above.
								int lastIndex = Definitions.Count - 1;
								if ((Definitions[lastIndex].DefinitionStructure != DefinitionStructure.Parameter)
									|| ((Definitions[lastIndex] as IParameterDefinition).Usage != ParameterUsage.Export))
								{
									AddErrorToDefinition("Export Parameter expected", lastIndex, "msgAlienExportParameterExpected");
								}
							}
						}
					}
				}
				else
				{
					if (BlaiseType != null)
					{
						// A procedure with a type and no alien is a function; the type must be a
						// value type, and only the first failing rule of the else-if chain is
						// reported.
						if (ValidateChild(BlaiseType, "BlaiseType", 4))
						{
							if (!BlaiseType.IsValueType)
							{
								_validationErrors.Add("Type not allowed.", 4, "msgTypeNotAllowed");
							}
							else if (DefinesRoute)
							{
								ValidationError error = new ValidationError("Function may not put fields on route", "msgFunctionRoute");
								_validationErrors.Add(error);
							}
							else if (DefinesChecks)
							{
								ValidationError error = new ValidationError("Function may not define checks", "msgFunctionChecks");
								_validationErrors.Add(error);
							}
						}
					}
				}
			}
		}

		private string GetMetaFileName()
		{
			if (MainContext != null)
			{
				// Builds the path from the main context's FilePath and its name plus the .bmix
				// extension; without a main context the result is an empty string.
				return System.IO.Path.Combine(MainContext.FilePath, ((INamedMetaObject)MainContext).Name + ".bmix");
			}
			return string.Empty;
		}

		private void ValidateParameter(int i, System.Reflection.ParameterInfo parInfo)
		{
			IParameterDefinition param = Definitions[i] as IParameterDefinition;
			// An unsupported CLR parameter type is reported with its own name; otherwise the CLR
			// type expected for the unfolded Blaise type must match exactly, and a mismatch
			// reports the accepted Blaise type names.
			string expectedBlaiseType = GetExpectedBlaiseType(parInfo.ParameterType);
			if (expectedBlaiseType == null)
			{
				AddErrorToDefinition("Argument of WCF Method has unsupported type {0}", i, "msgAlienUnsupportedType", new object[] { parInfo.ParameterType });
			}
			else
			{
				if (GetExpectedType(TypeUtils.Unfold(param.BlaiseType).TypeStructure) != parInfo.ParameterType)
					AddErrorToDefinition("Type Mismatch", i, "msgAlienParameterTypeMismatch", new object[] { expectedBlaiseType });
			}
		}

		private static System.Type GetExpectedType(TypeStructure s)
		{
			// Maps an unfolded Blaise type structure to its CLR counterpart; any other structure
			// gives null, which never equals a parameter type.
			switch (s)
			{
			case TypeStructure.String:
			case TypeStructure.Classification:
				return typeof(string);
			case TypeStructure.Date:
			case TypeStructure.Time:
				return typeof(System.DateTime);
			case TypeStructure.Number:
				return typeof(decimal);
			case TypeStructure.Enumeration:
				return typeof(int);
			case TypeStructure.Set:
				return typeof(int[]);
			default:
				return null;
			}
		}

		private static string GetExpectedBlaiseType(System.Type alienType)
		{
			if (alienType == typeof(string))
				return "STRING, OPEN, CLASSIFICATION";
			if (alienType == typeof(System.DateTime))
				return "DATETYPE, TIMETYPE";
			if (alienType == typeof(decimal))
				return "INTEGER, REAL";
			if (alienType == typeof(int))
				return "ENUMERATION";
			if (alienType == typeof(int[]))
				return "SET";
			return null;
		}

		/// <summary>
		/// The error goes into the definitions collection at the given index, and this object also
		/// records Definitions as an invalid child so the failure shows on the procedure.
		/// </summary>
		private void AddErrorToDefinition(string msg, int index, string textKey)
		{
			(definitions.ValidationErrors as ValidationErrorCollection).Add(msg, index, textKey);
			AddChildNotValidError(DefinitionsIndex, "Definitions");
		}

		private void AddErrorToDefinition(string msg, int index, string textKey, object[] args)
		{
			(definitions.ValidationErrors as ValidationErrorCollection).Add(msg, index, textKey, args);
			AddChildNotValidError(DefinitionsIndex, "Definitions");
		}

		#endregion

		#region Implementation of ITypedMetaDefinition

		public IBlaiseType BlaiseType
		{
			get { return type; }
			set { type = value as BlaiseType; }
		}

		#endregion
	}
}
