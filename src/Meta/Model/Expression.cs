/*
 * Provides the abstract base for all expressions. It defines type lookup (FoundType and
 * TypeInContext), text rendering (ToString leads to the per-class AddString), validation, and the
 * shared XML attributes. Validation runs FindDefinition first to resolve names and types, then
 * EndValidate to record errors. Composite expressions validate their parts through
 * VerifyChildIsValid. The expression context decides how a node is quoted and marked when it
 * appears in texts.
 */
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Model
{
  /// <summary>
  /// Implements an expression.
  /// </summary>
  internal abstract class Expression : MetaObject, IExpression
  { 
    internal const string XmlElementName = @"Expression";
    internal const string XmlExpressionStructureName = @"ExpressionStructure";
    internal const string XmlTypeStructureName = @"TypeStructure";
		internal const string XmlAsString = @"AsString";
    
      
    /// <summary>
    /// Starts as Unspecified. It changes only through SetExpressionContext, which composite
    /// expressions override to pass the value on to their parts.
    /// </summary>
    private ExpressionContext _expressionContext;

    /// <summary>
    /// Gets the expression kind.
    /// </summary>
    /// <value></value>
    public abstract ExpressionStructure ExpressionStructure { get; }

		/// <exclude />
		internal abstract IBlaiseType FoundType { get; }

    /// <exclude />
    internal abstract IBlaiseType TypeInContext(IDefinitionsContext blockContext);

    internal abstract void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format);

    /// <exclude />
    protected Expression()
    {
      _expressionContext = ExpressionContext.Unspecified;
    }

		// *** XML-language ***

    /// <exclude />
    protected internal override string XmlStartElementName
    {
      get { return XmlElementName; }
    }

    /// <exclude />
    protected internal static bool ReadStartElement(XmlReader reader, bool isOptional)
    {
      // Tells whether an Expression element starts here. When the element is absent but required,
      // XmlReader.ReadStartElement throws XmlException.
      bool isStarting = reader.IsStartElement(XmlElementName);
      if (!isStarting && !isOptional)
      {
        reader.ReadStartElement(XmlElementName);
      }
      return isStarting;
    }

    /// <exclude />
    protected internal static ExpressionStructure ReadXmlExpressionStructure(XmlReader reader)
    {
      return XmlMetaConvert.ToExpressionStructure(XmlMetaConvert.GetAttribute(reader, XmlExpressionStructureName));
    }


    /// <exclude />
    protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlAttributes(writer, settings);
      writer.WriteAttributeString(XmlExpressionStructureName, XmlMetaConvert.ToString(ExpressionStructure));

			WriteTypeInformation(writer, settings);
    }

		/// <exclude />
		protected internal virtual void WriteTypeInformation(XmlWriter writer, IDocumentSettings settings)
		{
			// The type structure is written only when derived info is requested and the type
			// unfolds to something non-null.
			if (settings != null && settings.IncludeDerivedInfo && BlaiseType != null)
			{
				IBlaiseType blaiseType = TypeUtils.Unfold(BlaiseType);				

				if (blaiseType != null)
				{
          writer.WriteAttributeString(XmlTypeStructureName, XmlMetaConvert.ToString(blaiseType.TypeStructure));
				}
			}
		}

    /// <exclude />
    public IBlaiseType BlaiseType
    {
      get { return FoundType; }
    }

    /// <exclude />
		public virtual IBaseFieldInformation FieldInformation
		{
			get	{ return (null); }
		}

    /// <exclude />
		public virtual ICheckInformation CheckInformation
		{
			get	{ return (null); }
		}



    /// <exclude />
    internal virtual void FindDefinition(IDefinitionsContext blockContext)
    {
      // default 
      BeginValidate();
    }


    /// <exclude />
    public override string ToString()
    {
			return ToString(ExpressionFormat.Standard);
    }

    /// <summary>
    /// Double quotes are added only in SourceCode format for a text child.
    /// </summary>
    private void AddQuote(StringBuilder builder, ExpressionFormat format)
    {
      if (format == ExpressionFormat.SourceCode)
      {
        if (ExpressionContext == ExpressionContext.TextChild)
        {
          builder.Append('"');
        }

      }
    }

    internal void AddFillSymbol(StringBuilder builder, ExpressionFormat format)
    {
      if (format == ExpressionFormat.SourceCode)
      {
        if (ExpressionContext == ExpressionContext.InsideText || ExpressionContext == ExpressionContext.TextChild)
        {          
          builder.Append('^');
        }
      }
    }

    /// <summary>
    /// For a composed name a.b as a text child in SourceCode, the result is the quotes around ^a.b:
    /// a double quote, then ^a.b, then another double quote.
    /// </summary>
    public string ToString(ExpressionFormat format)
    {      
      StringBuilder builder = new StringBuilder();

      //Add leading quote
			AddQuote(builder, format);

      AddString(builder, ExpressionPosition.Unspecified, 0, format);

			AddQuote(builder, format);


      return builder.ToString();
    }
    
    internal static void AddString(StringBuilder builder, Expression value, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
    {
      // A missing operand is shown as ??? instead of throwing.
      if (value == null)
      {
        builder.Append("???");
        return;
      }
      value.AddString(builder, position, operatorPrecedence, format);
    }

    /// <exclude />
    internal virtual void DetermineTypeFromContext(ExpectedType expectedType)
    {      
      //default: do nothing
    }

    /// <exclude />
    public override void Validate()
    {
      // No definitions context is supplied, so resolution starts from nothing.
      Validate(null);
    }

    /// <exclude />
    protected internal virtual void Validate(IDefinitionsContext context)
    {
      // Resolution must come first, because EndValidate reads FoundType and the state that
      // FindDefinition sets.
      FindDefinition(context);
      EndValidate();
    }


    /// <exclude />
    protected internal override bool EndValidate()
		{
			// The type is checked only when both the type and a node-id collection exist.
			if (FoundType != null && NodeIdObjectCollection != null)
      {
        if (!FoundType.IsSufficientlyWellDefined)
        {
          ValidationError validationError = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType");
          ValidationErrors.Add(validationError);
        }
      }
      return base.EndValidate();
		}

    /// <exclude />
		internal bool VerifyChildIsValid(Expression child, string name, int index)
		{
			// Returns true only when this check added no new errors to this expression. A null
			// child counts as an error, and so does a child whose EndValidate fails.
			int currentErrorCount = _validationErrors.Count;
			if (child != null)
			{
				if (!child.EndValidate())
				{
					ValidationError validationError = new ValidationError("Child not well defined.", index, "msgChildNotWellDefined", new object[] { name });
					ValidationErrors.Add(validationError);
				}
			}
			else
			{
				ValidationError validationError = new ValidationError("Child is null.", index, "msgNullChild", new object[] { name });
				ValidationErrors.Add(validationError);				
			}
			return (_validationErrors.Count == currentErrorCount);
		}

    /// <exclude />
		internal virtual bool IsElement(bool directMembersOnly, bool mustBeAssignable, out DefinitionStructure definitionStructure)
		{			
			// Default: not an element, with Field as the reported structure.
			definitionStructure = DefinitionStructure.Field;
			return false;
		}


    internal virtual void SetExpressionContext(ExpressionContext context)
    {
      _expressionContext = context;
    }

    internal ExpressionContext ExpressionContext
    {
      get { return _expressionContext; }
    }

    /// <exclude />
    public IBaseFieldInformation GetFieldInformation()
    {
      return FieldInformation;
    }

  }
}
