/*
 * Holds an ordered list of expressions that it reads from XML, validates, and prints as
 * comma-separated text. The collection stores a shared expression context and pushes it to its
 * members. Validation runs in two phases: BeginValidate resolves definitions for every item, and
 * EndValidate then collects each item's result.
 */
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
  internal class ExpressionCollection : TypedIMetaObjectCollection<Expression, IExpression>,
                                        IExpressionCollection
  {                                 
    internal const string XmlElementName = "ExpressionCollection";
    private ExpressionContext _expressionContext;    

    protected internal override string XmlStartElementName
    {
      get { return XmlElementName; }
    }

    /// <summary>
    /// Reads consecutive optional expression elements until one is absent. The result reflects the
    /// total Count, so items that were already present also make it true.
    /// </summary>
    protected internal override bool ReadXmlElements(XmlReader reader)
    {
      bool result;
      Expression expression;

      do
      {
        expression = ExpressionUtil.ReadExpression(reader, true);
        if (expression != null)
        {
          Add(expression);
        }
      }
      while (expression != null);

      result = Count > 0;
      return result;
    }

    public IExpression Add(ExpressionStructure expressionStructure)
    {
      IExpression expression;

      expression = ExpressionUtil.CreateExpression(expressionStructure);
      Add(expression);
      return expression;
    }

    /// <summary>
    /// Besides the base setup, this hands the collection's stored expression context to the item
    /// when the item is an Expression.
    /// </summary>
    internal override void SetContext(IExpression item)
    {
      Expression expression;

      base.SetContext(item);
      expression = item as Expression;
      if (expression != null)
      {
        expression.SetExpressionContext(_expressionContext);
      }
    }

    internal void FindDefinition()
    {
      int i;

      // Calls the base BeginValidate directly, because the BeginValidate override below calls this
      // method and going through it would recurse without end.
      base.BeginValidate();
      for (i = 0; i < Count; i++)
      {
        GetItem(i).FindDefinition(null);
      }
    }

    protected internal override void BeginValidate()
    {
      FindDefinition();
    }

    protected internal override bool EndValidate()
    {
      int i;

      for (i = 0; i < Count; i++)
      {
        if (!GetItem(i).EndValidate())
        {
          // A failed child is recorded by its index, and the loop still checks every remaining
          // item.
          AddChildNotValidError(i);
        }
      }
      return base.EndValidate();
    }
    
    public IExpression Insert(int index, ExpressionStructure expressionStructure)
    {
      IExpression expression;

      expression = ExpressionUtil.CreateExpression(expressionStructure);
      Insert(index, expression);
      return expression;
    }
    
    internal void AddString(StringBuilder builder, ExpressionFormat format)
    {
      int i;

      // Joins items with a bare comma: items a, b and c give "a,b,c", and an empty collection
      // appends nothing.
      for (i = 0; i < Count; i++)
      {
        if (i > 0)
        {
          builder.Append(",");
        }
        builder.Append(this[i].ToString(format));
      }
    }
    
    internal void SetExpressionContext(ExpressionContext context)
    {
      // Kept on the collection so that SetContext can pass it to items added later.
      _expressionContext = context;
      foreach (Expression expression in this)
      {
        if (expression != null)
        {
          expression.SetExpressionContext(context);
        }
      }
    }
  }
}
