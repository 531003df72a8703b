/*
 * List of name expressions that is a meta object and can return the position of an entry by field
 * name.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INameExpressionCollection : IMetaObject, IList<INameExpression>
  {
    int IndexOf(string fieldName);
  }
}
