/*
 * An empty abstract base that joins NameExpression to the ILocalNameExpression interface.
 */
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
  internal abstract class LocalNameExpression : NameExpression, ILocalNameExpression
  {
  }
}
