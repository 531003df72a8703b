/*
 * Represents one text of a role in one language, whose value is a string-typed expression. The
 * language is either explicit or, when empty, derived: Validate clears the derived value and
 * TextCollection.Validate assigns it through SetDerivedLangugae. Assigning the expression, or
 * later changing the data model or definitions context, passes the owner and contexts down to it.
 * XML carries Language only when it is non-empty and DerivedLanguage only when settings ask for
 * derived information. Reading restores just Language and the expression.
 */
using System;

using System.Xml;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{

  /// <context_id>Tree - Datamodel - Roles - Role - Text</context_id>
  /// <summary>
  /// Specifies a text for a specific language.
  /// </summary>
  internal class Text : MetaObject, IText
  {
    /// <summary>
    /// An empty string means no explicit language, in which case the text uses the derived one.
    /// </summary>
    private string _language;
    private string _derivedLanguage;

    #region Xml constants

    private Expression _expression;
    internal const string XmlLanguageName = "Language";
    internal const string XmlDerivedLanguageName = "DerivedLanguage";
    private const string XmlElementName = "Text";
    #endregion

    #region Constructor

    internal Text()
      : base()
    {
      this._language = String.Empty;
      this._derivedLanguage = string.Empty;
    }

    #endregion

    #region IText Members
    /// <context_id>None</context_id>
    /// <summary>
    /// Gets or sets the language of the text. A <c>null</c> value is ignored.
    /// </summary>
    public String Language
    {
      get { return _language; }
      set
      {
        // Skipping null keeps the Length checks below from failing for values set through this
        // property.
        if (value != null)
        {
          this._language = value;
        }
      }
    }

    internal void SetDerivedLangugae(string value)
    {
      this._derivedLanguage = value;
    }

    public string DerivedLanguage
    {
      get
      {
        // The explicit language wins. Language FR gives FR; an empty Language with derived EN
        // gives EN.
        return this.Language.Length > 0 ? this.Language : this._derivedLanguage;
      }
    }
    /// <context_id>Tree - Datamodel - Roles - Role - Text - Children</context_id>
    /// <summary>
    /// Gets or sets the value expression.
    /// </summary>
    public IExpression Expression
    {
      get
      {
        return _expression;
      }
      set
      {
        // A value of another IExpression type becomes null here, which clears the expression. A
        // kept expression is attached to this text, gets its current contexts and is marked as a
        // text child.
        _expression = value as Expression;
        if (_expression != null)
        {
          _expression.SetOwner(this);
          _expression.SetDataModelContext(MainContext);
          _expression.SetDefinitionsContext(DefinitionsContext);
          _expression.SetExpressionContext(ExpressionContext.TextChild);
        }
      }
    }
    #endregion

    internal Int32 LanguageIndex
    {
      get
      {
        // -1 means no data model or no explicit language. Otherwise the result is the position in
        // the data model's languages, which is also -1 for an unknown name.
        if (DatamodelContext == null || this.Language.Length == 0)
        {
          return -1;
        }
        else
        {
          return DatamodelContext.Languages.IndexOf(this.Language);
        }
      }
    }

    #region IMetaObject overrides
    public override void SetDataModelContext(IMainContext value, bool isMemberOfEntity)
    {
      base.SetDataModelContext(value, isMemberOfEntity);
      if (_expression != null)
      {
        _expression.SetDataModelContext(value, isMemberOfEntity);
      }
    }

    public override void SetDefinitionsContext(IDefinitionsContext value)
    {
      base.SetDefinitionsContext(value);
      if (_expression != null)
      {
        _expression.SetDefinitionsContext(value);
      }
    }

    /// <context_id>Datamodel - Roles - Role - Text - Children</context_id>
    /// <summary><see cref="IMetaObject"/></summary>
    public override IChildren Children
    {
      get { return new SingleChild(_expression); }
    }

    /// <context_id>Datamodel - Roles - Role - Text - Children</context_id>
    /// <summary><see cref="IMetaObject"/></summary>
    public override IMetaObject FirstChild
    {
      get { return _expression; }
    }

    /// <context_id>None</context_id>
    /// <summary><see cref="IMetaObject"/></summary>
    public override void Validate()
    {
      base.Validate();
      // Clears the derived language so a stale value does not outlive a change in languages; only
      // SetDerivedLangugae sets it again.
      this._derivedLanguage = string.Empty; // reset
      if (ValidateChild(this.Expression, "Expression", 0))
      {
        IBlaiseType exprType = TypeUtils.Unfold(_expression.BlaiseType);
        // After unfolding, a missing type or anything other than a string structure is reported.
        if (exprType == null || exprType.TypeStructure != TypeStructure.String)
        {
          ValidationError e = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", new object[] { "Expression" });
          ValidationErrors.Add(e);
        }
      }

      // An empty language is not checked here; only an explicit one must name a data model
      // language.
      if (DatamodelContext == null)
      {
        ValidationError err = new ValidationError("No data model context.", "msgNoDatamodelContext");
        ValidationErrors.Add(err);
      }
      else if (this._language.Length > 0 && DatamodelContext.Languages.IndexOf(this._language) < 0)
      {
        ValidationError e = new ValidationError("Unknown language name.", "msgUnknownLanguageName", new object[] { this._language });
        ValidationErrors.Add(e);
      }
    }


    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override string XmlStartElementName
    {
      get { return XmlElementName; }
    }
    protected internal static Boolean ReadStartElement(XmlReader reader)
    {
      return reader.IsStartElement(XmlElementName);
    }
    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override void WriteXmlAttributes(System.Xml.XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlAttributes(writer, settings);

      if (this.Language.Length > 0)
      {
        writer.WriteAttributeString(XmlLanguageName, this.Language);
      }

      // DerivedLanguage falls back to Language, so with Language EN and derived info requested,
      // both attributes are EN.
      if (settings != null && settings.IncludeDerivedInfo && this.DerivedLanguage.Length > 0)
      {
        writer.WriteAttributeString(XmlDerivedLanguageName, this.DerivedLanguage);
      }
    }

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlElements(writer, settings);
      if (_expression != null)
        _expression.WriteXml(writer, settings);
    }

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      this.Expression = ExpressionUtil.ReadExpression(reader, true);
      // Going through the Expression setter wires the expression read to this text. False means no
      // expression element was read.
      return this.Expression != null;
    }

    /// <summary><see cref="IMetaObject"/></summary>
    protected internal override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      // Writes the field directly, bypassing the null check in the setter; DerivedLanguage is not
      // read back.
      XmlMetaConvert.GetAttributeEx(reader, XmlLanguageName, out this._language);
    }
    #endregion
  }
}
