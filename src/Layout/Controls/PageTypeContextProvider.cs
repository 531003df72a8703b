/*
 * Supplies a type context for a template: each GetTypeContext call creates a new NestedTypeContext
 * with the template as its parent, initialized from that template's expression references.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
  internal class PageTypeContextProvider : IProvideTypeContext
  {
    internal PageTypeContextProvider(Template template)
    {
      _template = template;
    }

    public ITypeContext GetTypeContext()
    {
      NestedTypeContext context = new NestedTypeContext { Parent = _template };
      Template.InitTypeContext(context, _template.ExpressionReferences);
      return context;
    }

    private Template _template;
  }
}
