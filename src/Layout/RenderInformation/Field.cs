using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Base class for a query field or value field.
    /// </summary>

    public abstract class Field : RouteItem
    {
        #region Methods (virtual, override)

        #region Overrides

        /// <summary>
        /// Gets the structure kind.
        /// </summary>
        [DisallowInExpression]
        public override DataKind Kind
        {
            // Every field kind reports DataKind.Field here.
            get { return DataKind.Field; }
        }

        #endregion

        #endregion
    }
}
