/*
 * Models a range with two optional bounds, kept in child slots 0 and 1, and prints them as
 * min..max. Validation clears the cached type, and FindDefinition then takes the type from the
 * bounds. When the present bounds are names, DetermineTypeFromContext instead takes the type from
 * the expected enumeration type. Each bound is written to and read from XML inside its own wrapper
 * element.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Validation.Validators;

namespace PritaNor.Blaise.Meta.Model
{
  internal class RangeExpression : Expression, IRangeExpression
  {
    /// <summary>
    /// The cached type of the range. It stays null until FindDefinition or DetermineTypeFromContext
    /// sets it, and BeginValidate clears it again.
    /// </summary>
    internal IBlaiseType _type;
    
    internal const string XmlMinValueName = "MinValue";
    internal const string XmlMaxValueName = "MaxValue";
    
    private Expression minValue
    {
      get { return _children.GetItem(0) as Expression; }
      set { _children.SetItem(0, value); }
    }
    
    private Expression maxValue
    {
      get { return _children.GetItem(1) as Expression; }
      set { _children.SetItem(1, value); }
    }

    internal RangeExpression()
    {
      // Must run before any bound is read or set, since both bound properties index into
      // _children.
      InitChildren();
    }

    #region IRangeExpression Members

    ///<summary>The minimum value allowable in the range, or null if the range is unbounded in this direction.</summary>
    public IExpression MinValue
    {
      get { return minValue; }
      set 
      { 
        // A value that is not an Expression is stored as null; a bound that is stored takes this
        // range's definitions context.
        minValue = value as Expression;
        if (minValue != null)
        {
          minValue.SetDefinitionsContext(DefinitionsContext);
        }
      }
    }

    ///<summary>The maximum value allowable in the range, or null if the range is unbounded in this direction.</summary>
    public IExpression MaxValue
    {
      get { return maxValue; }
      set 
      { 
        maxValue = value as Expression;
        if (maxValue != null)
        {
          maxValue.SetDefinitionsContext(DefinitionsContext);
        }
      }
    }
    #endregion

    public override ExpressionStructure ExpressionStructure
    {
      get { return ExpressionStructure.Range; }
    }

    internal override void AddString(System.Text.StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
    {
      // Both bounds are printed at precedence 0 with no position, so bounds 1 and 10 give "1..10".
      Expression.AddString(builder, minValue, ExpressionPosition.Unspecified, 0, format);
      builder.Append("..");
      Expression.AddString(builder, maxValue, ExpressionPosition.Unspecified, 0, format);
    }

    protected internal override void BeginValidate()
    {
      base.BeginValidate();
      _type = null;
    }

    internal override void FindDefinition(IDefinitionsContext blockContext)
    {
      BeginValidate();
      if (minValue != null)
      {
        // Bounds are resolved with a null block context, whatever blockContext was passed in.
        minValue.FindDefinition(null);
        if (minValue.FoundType != null)
        {
          _type = minValue.FoundType;
        }
      }
      if (maxValue != null)
      {
        maxValue.FindDefinition(null);
        // The minimum bound's type wins; the maximum's type is used only when the minimum is
        // missing or found none.
        if ((maxValue.FoundType != null) && (_type == null))
        {
          _type = maxValue.FoundType;
        }
      }
    }

    internal override void DetermineTypeFromContext(ExpectedType expectedType)
    {
      // Only a range whose present bounds are all names takes its type from the expected
      // enumeration type; other ranges keep the type found earlier.
      if (IsNameRange())
      {
        if (minValue != null)
        {
          minValue.DetermineTypeFromContext(expectedType);
        }
        if (maxValue != null)
        {
          maxValue.DetermineTypeFromContext(expectedType);
        }
        _type = (expectedType as ExpectedEnumerationType).BlaiseType;
      }
    }
    
    internal override IBlaiseType FoundType
    {
      get { return _type; }
    }

    internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
    {
      // The block context is ignored, and the type cached during validation is returned.
      return _type;
    }

    /// <summary>
    /// True only when every bound present is a name, and false when both bounds are null. The
    /// bounds must both be names when both are present.
    /// </summary>
    internal bool IsNameRange()
    {
      bool result;

      result = (minValue != null) || (maxValue != null);
      if (minValue != null)
      {
        // This check replaces the initial value. For example, a name minimum with a constant
        // maximum gives false, and a null minimum with a name maximum gives true.
        result = minValue.ExpressionStructure == ExpressionStructure.Name;
      }
      if (maxValue != null)
      {
        result = result && (maxValue.ExpressionStructure == ExpressionStructure.Name);
      }
      return result;
    }

    public override void SetDefinitionsContext(IDefinitionsContext value)
    {
      // Pushes the new context down to both bounds so that they resolve names in the same scope as
      // the range.
      base.SetDefinitionsContext(value);
      if (minValue != null)
      {
        minValue.SetDefinitionsContext(value);
      }
      if (maxValue != null)
      {
        maxValue.SetDefinitionsContext(value);
      }
    }

    protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
    {
      base.WriteXmlElements(writer, settings);
      // A null bound writes no wrapper element, so on reading it stays null after InitXmlElements
      // clears both bounds.
      if (minValue != null)
      {
        writer.WriteStartElement(XmlMinValueName);
        minValue.WriteXml(writer, settings);
        writer.WriteEndElement();
      }
      if (maxValue != null)
      {
        writer.WriteStartElement(XmlMaxValueName);
        maxValue.WriteXml(writer, settings);
        writer.WriteEndElement();
      }
    }

    protected internal override void InitXmlElements()
    {
      base.InitXmlElements();
      minValue = null;
      maxValue = null;
    }

    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      bool result;

      result = base.ReadXmlElements(reader);
      // MinValue must come before MaxValue, and each wrapper's expression is read as required.
      // Finding either wrapper makes the result true.
      if (reader.IsStartElement(XmlMinValueName))
      {
        reader.ReadStartElement();
        minValue = ExpressionUtil.ReadExpression(reader, false);
        reader.ReadEndElement();
        result = true;
      }
      if (reader.IsStartElement(XmlMaxValueName))
      {
        reader.ReadStartElement();
        maxValue = ExpressionUtil.ReadExpression(reader, false);
        reader.ReadEndElement();
        result = true;
      }
      return result;
    }
  }
}
