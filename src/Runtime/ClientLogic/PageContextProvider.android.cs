/*
 * Builds an expression context from a render state, exposing its page as the variable "Page" and
 * its layout model state as "State". The same Context instance is returned as both the value
 * context and the type context.
 */
namespace PritaNor.Blaise.Runtime.ClientLogic
{
  using PritaNor.Blaise.Layout.Expressions;
  using PritaNor.Blaise.Layout.RenderInformation;
  using PritaNor.Blaise.Layout.Types;

  internal class PageContextProvider : IProvideContext, IProvideTypeContext
  {
    private Context _context;

    internal PageContextProvider(RenderState state)
    {
      _context = new Context();
      _context.Variables.Add("Page", state.Page);
      _context.Variables.Add("State", state.LayoutModelState);
    }

    public IContext GetContext()
    {
      return _context;
    }

    public ITypeContext GetTypeContext()
    {
      return _context;
    }
  }
}
