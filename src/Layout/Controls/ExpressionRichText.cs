/*
 * Rich text that carries an expression. The expression is written to XML as a "Definition"
 * attribute string, which is empty when there is none, and is parsed again when read.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Controls
{
  public class ExpressionRichText : XmlRichText
  {
           
    [XmlIgnore]
    public Expression Definition { get; set; } 

    [XmlAttribute(AttributeName = "Definition")]
    public string DefinitionText
    {
      get
      {
        return Definition != null ? Definition.ToString() : String.Empty;
      }
      set
      {
        Definition = ExpressionParser.ExpressionParser.ParseExpression(value);
      }
    }
  }
}
