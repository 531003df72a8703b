namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Layout.Expressions;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Layout.RenderInformation;

    /// <summary>
    /// Both interfaces return the same Context, so values and types are resolved from one set of
    /// variables.
    /// </summary>
    internal class ActionsContextProvider : IProvideContext, IProvideTypeContext
    {
        private Context _context;

        /// <summary>Initializes a new instance of the <see cref="ActionsContextProvider"/> class for providing a context for resolving identifier and function references in actions.</summary>
        /// <param name="state">The state that is available to the expression being evaluated.</param>
        internal ActionsContextProvider(RenderState state)
        {
            _context = new Context();
            // Without state, the State and Page variables are never registered.
            if (state != null)
            {
                _context.Variables.Add("State", state.LayoutModelState);
                _context.Variables.Add("Page", state.Page);
            }
            // SysDate and SysTime are added even without state, and their objects are created
            // once, when the provider is built.
            _context.Variables.Add("SysDate", new Date());
            _context.Variables.Add("SysTime", new Time());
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
