/*
 * Models a condition made of a boolean expression, a collection of involved names, role texts and
 * mode role texts. These are held in child slots 0 to 3. The constructor fills slots 1 to 3, so
 * those collections are never null, while the expression may be. Definition contexts are pushed to
 * every part on assignment and again on SetDefinitionsContext. XML writing and reading handle the
 * parts in the same order: expression, involving, role texts, mode role texts. Validation requires
 * the expression to have a boolean type.
 */
namespace PritaNor.Blaise.Meta.Model
{
  using System.Xml;

  using PritaNor.Blaise.Shared.Collections;
  using PritaNor.Blaise.Meta.Identification;   

  using PritaNor.Blaise.Shared.Util;
  using PritaNor.Blaise.Meta.ValueTypes;
  using PritaNor.Blaise.Shared.Exceptions;
  using PritaNor.Blaise.Meta.Expressions;
  using PritaNor.Blaise.Shared.Resources;  

  /// <summary>
  /// Implements a condition.
  /// </summary>
  internal class Condition : MetaObject, ICondition, IConditionInformation
  {


    /// <summary>
    /// Slot 0. This private setter passes on only the definitions context. The public Expression
    /// setter also sets the owner and the data-model context.
    /// </summary>
    private Expression expression
    {
      get { return (_children.GetItem(0) as Expression); }
      set 
      { 
        _children.SetItem(0, value);
        if (value != null)
        {
          value.SetDefinitionsContext(DefinitionsContext);
        }
      }
    }

    private NameExpressionCollection involving
    {
      get { return (_children.GetItem(1) as NameExpressionCollection); }
      set { _children.SetItem(1, value); }
    }

    private RoleTextsCollection roleTexts
    {
      get { return (_children.GetItem(2) as RoleTextsCollection); }
      set { _children.SetItem(2, value); }
    }

    private ModeRoleTextsCollection modeRoleTexts
    {
      get { return (_children.GetItem(3) as ModeRoleTextsCollection); }
      set { _children.SetItem(3, value); }
    }

    /// <summary>
    /// Slots 1 to 3 are created here so that the other members can use them without null checks.
    /// The involved names may include parameters.
    /// </summary>
    internal Condition()
    {
      InitChildren();
      involving = new NameExpressionCollection();
      involving.SetDefinitionsContext(DefinitionsContext);
      involving.AllowParameters = true;
      roleTexts = new RoleTextsCollection(RoleTextsOwner.Condition);
      roleTexts.SetDefinitionsContext(DefinitionsContext);
      modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Condition);
      modeRoleTexts.SetDefinitionsContext(DefinitionsContext);
    }

    /// <exclude />
    protected internal override string XmlStartElementName
    {
      get { return "Condition"; }
    }

    /// <exclude />
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlElements(writer, settings);

			if (expression != null)
			{
        // write proper Expression-element
				expression.WriteXml(writer, settings);
			}

			involving.WriteXml(writer, settings, true);
      roleTexts.WriteXml(writer, settings, true);
      modeRoleTexts.WriteXml(writer, settings, true);
    }

			/// <exclude />
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);

			// The expression text is written as AsString only with derived info requested and no
			// role texts present.
			if ((settings != null) && (settings.IncludeDerivedInfo) && (roleTexts.Count == 0))
			{
				if (expression != null)
				{
					writer.WriteAttributeString("AsString", expression.ToString());
				}
			}
		}

		
		/// <exclude />
		protected internal override bool ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);

      // can be of many types so can't determine needed element beforehand
			Expression = ExpressionUtil.ReadExpression(reader, true);

			//involving
			involving.ReadXml(reader, true);

      //read roleTexts
      roleTexts.ReadXml(reader, true);

      //read modeRoleTexts            
      modeRoleTexts.ReadXml(reader, true);

      // Always reports success, whether or not any element was present.
      return true;
    }

    /// <exclude />
    public override void SetDefinitionsContext(IDefinitionsContext value)
    {
      base.SetDefinitionsContext(value);
      involving.SetDefinitionsContext(value);
      roleTexts.SetDefinitionsContext(value);
      modeRoleTexts.SetDefinitionsContext(value);
      // Only the expression can be absent, so it is the only part checked for null.
      if (Expression != null)
      {
        expression.SetDefinitionsContext(value);
      }
    }

    /// <summary>
    /// Gets or sets the condition expression.
    /// </summary>
    /// <value>The condition expression.</value>
    public IExpression Expression
    {
      get { return expression; }
      set 
      { 
        // A value that is not an Expression is stored as null and gets no contexts.
        expression = value as Expression; 
        if (value != null)
        {
          expression.SetOwner(this);
          expression.SetDataModelContext(MainContext);
          expression.SetDefinitionsContext(DefinitionsContext);
        }
      }
    }
      
    /// <summary>
    /// Gets the involved fields.
    /// </summary>
    /// <value>The involved fields.</value>
    public INameExpressionCollection Involving
    {
      get { return involving; }
    }

    /// <summary>
    /// Gets the role-texts of the condition.
    /// </summary>
    public IRoleTextsCollection RoleTexts
    {
      get { return roleTexts; }
    }

    /// <summary>
    /// Gets the mode-role-texts of the condition.
    /// </summary>
    public IModeRoleTextsCollection ModeRoleTextsCollection
    {
      get { return modeRoleTexts; }
    }

    /// <summary>
    /// Determines the texts of the condition.
    /// </summary>
    public ITextCollection Texts
    {
      // Gives the default texts of the role texts.
      get { return roleTexts.GetDefaultTexts(); }
    }


    public override void Validate()
    {
      base.Validate();

      // The indices passed here match the child slots so that each error points at the right part.
      ValidateChild(Involving, "Involving", 1);
      ValidateChild(RoleTexts, "RoleTexts", 2);
      ValidateChild(ModeRoleTextsCollection, "ModeRoleTextsCollection", 3);

      // The expression must be present, valid and of boolean type. A null type counts as invalid.
      if (ValidateChild(Expression, "Expression", 0))
      {
        if (Expression.BlaiseType == null || !(Expression.BlaiseType as BlaiseType).IsBooleanType)
        {
          ValidationError validationError = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", new object[] { "Expression" });
          ValidationErrors.Add(validationError);
        }
      }

    }

  }
}
