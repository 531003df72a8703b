/*
 * An abstract base for name expressions that defaults to no external root and no external data
 * model; subclasses supply IsConstantName and Kind.
 */
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
  internal abstract class NameExpression : Expression, INameExpression
  {
    internal virtual bool HasExternalRoot
    {
      get { return false; }
    }

    internal virtual IDataModel ExternalDataModel
    {
      get { return null; }
    }

    internal abstract bool IsConstantName { get; }


    public abstract NameKind Kind { get; }
  }
}
