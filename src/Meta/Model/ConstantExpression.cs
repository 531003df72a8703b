/*
 * Represents a literal constant. It holds the literal as text plus a constant type structure
 * (number, string or boolean). The Blaise type is derived from the structure and the text, cached
 * in _type, and discarded when the structure changes. AddString writes the text with quotes and
 * escapes chosen by the output format and the expression context. EndValidate checks number and
 * boolean texts against their derived type.
 */
namespace PritaNor.Blaise.Meta.Model
{
  using System;
  using System.Text;
  using System.Xml;


  using PritaNor.Blaise.Shared.Util;
  using PritaNor.Blaise.Meta.Identification;
  using PritaNor.Blaise.Shared.Collections;
  using PritaNor.Blaise.Meta.Expressions;
  using PritaNor.Blaise.Shared.Exceptions;
  using PritaNor.Blaise.Meta.ValueTypes;
  using PritaNor.Blaise.Shared.Resources;


  /// <summary>
  /// Implements a constant.
  /// </summary>
  internal class ConstantExpression : ConstantBaseExpression, IConstantExpression    
  {
    private const string XmlTextName = "Text";
		
		/// <summary>
		/// Never null: it starts empty, and the setter ignores null.
		/// </summary>
		private string _text;
    private ConstantTypeStructure _typeStructure;
		/// <summary>
		/// Cached derived type. CreateType fills it; it is reset only when TypeStructure changes,
		/// not when Text changes.
		/// </summary>
		private BlaiseType _type;

    /// <summary>
    /// Initializes an instance of <see cref="ConstantExpression"/>.
    /// </summary>
		public ConstantExpression()
		{
			_text = string.Empty;
      _typeStructure = ConstantTypeStructure.String;
      //string type
    }

    /// <summary>
    /// Gets or sets the text value of the constant.
    /// </summary>
    /// <value>The text value of the constant.</value>
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        if (value != null)
        {
          _text = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the type-structure of the constant.
    /// </summary>
    /// <value>The type-structure of the constant.</value>
		public ConstantTypeStructure TypeStructure
		{
      get
      {
        return _typeStructure;
      }
      set 
      {
        if (value != _typeStructure)
        {
          _typeStructure = value;
          _type = null;
        }
      }
		}

    /// <summary>
    /// Single quotes surround string constants in SourceCode format, or in any format when no
    /// context is set.
    /// </summary>
    private bool AddQuote(ExpressionFormat format)
    {
      return TypeStructure == ConstantTypeStructure.String && (format == ExpressionFormat.SourceCode || ExpressionContext == ExpressionContext.Unspecified);
    }

    internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
    {
      if (AddQuote(format))
      {
        builder.Append(@"'");
      }


      // String text is escaped except inside a fill. In SourceCode, a constant inside a text
      // escapes single quotes, and elsewhere it escapes double quotes, for example It's becomes
      // It\'s. A ^ becomes \^ in every SourceCode case. SourceCodeParenthesized doubles single
      // quotes instead, giving It''s. Other formats write the text unchanged.
      if (TypeStructure == ConstantTypeStructure.String && ExpressionContext != ExpressionContext.InsideFill)
      {
        string t = this.Text;
        if (format == ExpressionFormat.SourceCode)
        {          
          string quote;
          if (ExpressionContext == ExpressionContext.InsideText)
          {
            quote = @"'";
          }
          else
          {
            quote = @"""";
          }

          t = this.Text.Replace(quote, string.Format(@"\{0}", quote));
          t = t.Replace("^", @"\^");           
        }
        else if (format == ExpressionFormat.SourceCodeParenthesized)
        {
          t = this.Text.Replace(@"'", @"''");
        }

        builder.Append(t);
      }
      else
      {
        builder.Append(this.Text);
      }

      if (AddQuote(format))
      {
        builder.Append(@"'");
      }
    }


    internal override IBlaiseType FoundType
    {
      get
      {
				if (_type == null)
				{
					CreateType();
				}
				return _type;
      }
    }


		/// <exclude />
    internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
    {
      return FoundType;
    }

    public override ExpressionStructure ExpressionStructure
    {
      get { return ExpressionStructure.Constant; }
    }

    /// <summary>
    /// A Number whose text contains a '.' gets a real type, so "3.5" is real and "42" is integer.
    /// Structures not listed here leave _type null.
    /// </summary>
    private void CreateType()
    {
      switch (TypeStructure)
      {
        case ConstantTypeStructure.Number:
          {
            if (!_text.Contains("."))
            {
              _type = MetaFactory.CreateIntegerType() as NumberType;
            }
            else
            {
              _type = MetaFactory.CreateRealType() as NumberType;
            }
            break;
          }
        case ConstantTypeStructure.String:
          {
            _type = MetaFactory.CreateStringType() as StringType;
            break;
          }
        case ConstantTypeStructure.Boolean:
          {
            _type = MetaFactory.CreateBlaiseType(global::PritaNor.Blaise.Meta.Model.TypeStructure.Boolean) as BooleanType;
            break;
          }
      }
    }

		/// <exclude />
		internal override void FindDefinition(IDefinitionsContext blockContext)
		{
			base.FindDefinition(blockContext);
			// Rebuilds the type on every resolution, so it matches the current text.
			CreateType();
		}
		
		/// <exclude />
		protected internal override bool EndValidate()
		{
      // Only Number and Boolean constants are range-checked; strings always pass.
      bool result = true;

      switch (TypeStructure)
      {
        case ConstantTypeStructure.Number:
          {
						result = ((INumberType)TypeInContext(null)).IsValid(Text);
            break;
          }
        case ConstantTypeStructure.Boolean:
          {
            result = ((IBooleanType)TypeInContext(null)).IsValid(Text);
            break;
          }
      }

      if (!result)
			{
				ValidationError validationError = new ValidationError("Constant out of range.", "msgConstantOutOfRange", new object[] { Text });
				ValidationErrors.Add(validationError);
			}


			return base.EndValidate();
		}






		// *** XML-language ***


		/// <exclude />
		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
      writer.WriteAttributeString(XmlTextName, Text);
		}

		/// <exclude />
		protected internal override void WriteTypeInformation(XmlWriter writer, IDocumentSettings settings)
		{
      // Overrides the base method, so the TypeStructure attribute is always written, not only with
      // derived info. ConstBaseExpressionAhead relies on it when choosing the class to create.
      writer.WriteAttributeString(XmlTypeStructureName, XmlMetaConvert.ToString(TypeStructure));
		}

		/// <exclude />
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
      base.ReadXmlAttributes(reader);
      // A missing attribute leaves Text unchanged if GetAttribute returns null, because the setter
      // ignores null.
      Text = XmlMetaConvert.GetAttribute(reader, XmlTextName);
      
      TypeStructure = XmlMetaConvert.ToConstantTypeStructure(XmlMetaConvert.GetAttribute(reader, XmlTypeStructureName));			
		}
	}
}
