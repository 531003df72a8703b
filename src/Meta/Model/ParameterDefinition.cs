/*
 * ParameterDefinition describes a formal parameter whose usage starts as Import; when ImportOnly
 * is set, the Usage setter keeps it at Import. It decides whether a declared type may be used for
 * a parameter by recursing through array and named types. It also validates each actual argument
 * of a call against this parameter's type and usage, adding errors to the argument collection or
 * to the constant that was passed. The usage is written to and read from the "Usage" XML
 * attribute.
 */
using System.Xml;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// ParameterDefinition of an IParameterDefinition
	/// </summary>
	class ParameterDefinition : TypedMetaDefinition, IParameterDefinition
	{
		internal const string XmlUsageName = "Usage";
		
		private ParameterUsage _usage;
		private bool _importOnly;

		#region Constructor

		public ParameterDefinition(bool importOnly) : base()
		{
			_importOnly = importOnly;
			_usage = ParameterUsage.Import;
		}

		public ParameterDefinition() : base()
		{
			_importOnly = false;
			_usage = ParameterUsage.Import;
		}
		#endregion

		#region Internal properties

		internal bool ImportOnly
		{
			get { return _importOnly; }
			set { _importOnly = value; }
		}

		#endregion

		#region IMetadefinition Members

		public override DefinitionStructure DefinitionStructure
		{
			get { return DefinitionStructure.Parameter; }
		}

		/// <summary>
		/// Parameter's usage.
		/// </summary>
		public ParameterUsage Usage
		{
			get { return _usage; }
			set 
			{
				// When ImportOnly is true, any value other than Import is ignored without an
				// error, so the previous usage stays.
				if (! ImportOnly || value == ParameterUsage.Import)
					_usage = value; 
			}
		}

		#endregion

		/// <summary>
		/// arrayAllowed lets one array level through, because member types are checked with it set
		/// to false; an array of arrays therefore fails with the multi-dimensional error. mark
		/// decides whether errors are attached to the type objects.
		/// </summary>
		internal bool IsValidParameterType(
			IBlaiseType datatype, bool arrayAllowed, bool mark)
		{
			if (datatype == null)
				return false;

			TypeStructure ts = datatype.TypeStructure;
			switch (ts)
			{
				case TypeStructure.String:
					// A string type is accepted only when it declares a maximum length.
					return (datatype as IStringType).MaxLength.HasValue;
				case TypeStructure.Array:
					if (arrayAllowed)
					{
						IArrayType at = datatype as IArrayType;
						if (IsValidParameterType(at.MemberType, false, mark))
							return true;
						else
						{
							if (mark)
								MarkMemberTypeNotAllowed(at);
							return false;
						}
					}
					else
					{
						if (mark) {
							ValidationError error = new ValidationError("Multi-dimensional array not allowed.", "msgMultidimensionalArrayNotAllowed");
							(datatype as MetaObject).ValidationErrors.Add(error);
						}
						return false;
					}
				case TypeStructure.Name:
					NameType nt = datatype as NameType;
					// The referenced type is checked without marking, so on failure the error is
					// attached to this name type rather than to the type it refers to.
					if (IsValidParameterType(nt.DefinedType, arrayAllowed, false))
						return true;
					if (mark)
						MarkTypeNotAllowed(datatype);
					return false;
				default:
					// All other type structures go to IsValidDataType with the same flags.
					return IsValidDataType(datatype, arrayAllowed, mark);
			}
		}

		protected override bool IsAllowedType(IBlaiseType datatype)
		{
			return IsValidParameterType(datatype, true, true);
		}

		/// <summary>
		/// Returns descriptive string for the index away.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Text for first, second, third and other indices.</returns>
		private static string GetIndexText(int index)
		{
			switch (index)
			{
				case 1: return "First";
				case 2: return "Second";
				case 3: return "Third";
				// For indices above three, the number gets "th" appended, so 4 gives "4th".
				default: return index.ToString() + "th";
			}
		}

		/// <summary>
		/// Validate actual parameter.
		/// </summary>
		/// <param name="arguments">Arguments.</param>
		/// <param name="i">Index of the parameter.</param>
		internal void ValidateActualParameter(ExpressionCollection arguments, int i)
		{
			bool hasNoError = true;
			if (BlaiseType != null)
			{
				IBlaiseType actualType = arguments[i].BlaiseType;
				if (actualType != null)
				{
					object[] properties = null;
					IValidationError errorDetails;
					// The argument's type must convert to the parameter's type. For any usage
					// other than Import, the reverse conversion is checked as well.
					hasNoError = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(actualType, BlaiseType, out errorDetails);

					if (!hasNoError)
					{
						// i is zero-based, so it is shifted by one: the argument at index 0 is
						// reported as "First parameter".
						properties = new object[] { GetIndexText(i+1) + " parameter", actualType.ToString(), BlaiseType.ToString(), errorDetails};
						ValidationError error = new ValidationError("Cannot (implicitly) convert types.", i, "msgIncompatibleTypes", properties);
						arguments.ValidationErrors.Add(error);
					}
					if (hasNoError && Usage != ParameterUsage.Import)
					{
						hasNoError = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(BlaiseType, actualType, out errorDetails);

						if (!hasNoError)
						{
							properties = new object[] { GetIndexText(i+1) + " argument", actualType.ToString(), Usage, BlaiseType.ToString(), errorDetails};
							ValidationError error = new ValidationError("Argument can not be used as Parameter.", i, "msgIncompatibleParameterTypes", properties);
							arguments.ValidationErrors.Add(error);
						}
					}
					if (hasNoError &&
						arguments[i].ExpressionStructure == ExpressionStructure.Constant)
					{
						ConstantExpression ce = arguments[i] as ConstantExpression;
						// A numeric constant is checked against the unfolded parameter type. An
						// out-of-range number marks the constant and the collection item but
						// leaves hasNoError true, whereas an invalid enumeration value sets it to
						// false.
						if (ce.TypeStructure == ConstantTypeStructure.Number)
						{
							IBlaiseType bt = TypeUtils.Unfold(BlaiseType);
							switch (bt.TypeStructure)
							{
								case TypeStructure.Number:
									if (!(bt as INumberType).IsValid(ce.Text))
									{
										ValidationError error = new ValidationError("Constant out of range", "msgConstantOutOfRange", new string[] {ce.Text});
										ce.ValidationErrors.Add(error);
										arguments.AddChildNotValidError(i, "item");
									}
									break;
								case TypeStructure.Enumeration:
									if (!(bt as IEnumerationType).IsValid(ce.Text))
									{
										hasNoError = false;
										ValidationError error = new ValidationError("Expression does not have the expected type.", i, "msgExpressionTypeMismatch");
										arguments.ValidationErrors.Add(error);
									}
									break;
							}
						}
					}
				}
				else
				{
					// An argument whose type is null counts as a type mismatch, which also skips
					// the usage check below.
					hasNoError = false;
					ValidationError error = new ValidationError("Expression does not have the expected type.", i, "msgExpressionTypeMismatch");
					arguments.ValidationErrors.Add(error);
				}
			}
			if (hasNoError)
			{
				switch (this.Usage)
				{
					// Export and Transit arguments must be elements according to IsElement; Import
					// arguments pass this step unchanged.
					case ParameterUsage.Export:
					case ParameterUsage.Transit:
						DefinitionStructure dummy;
						hasNoError = arguments.GetItem(i).IsElement(false, true, out dummy);
						break;
				}
				if (!hasNoError)
				{
					ValidationError error = new ValidationError("Field or assignable variable expected.", i, "msgVariableExpected");
					arguments.ValidationErrors.Add(error);
				}
			}
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes (writer, settings);
			writer.WriteAttributeString(XmlUsageName, XmlMetaConvert.ToString(Usage));
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			// The value is assigned to the field directly, so the ImportOnly rule in the Usage
			// setter is not applied while reading.
			_usage = XmlMetaConvert.ToParameterUsage(XmlMetaConvert.GetAttribute(reader, XmlUsageName));
		}
	}
}
