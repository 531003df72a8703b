using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Represents a reference to an expression.
    /// </summary>
    public class StateExpressionReference : ExpressionReference
    {
        /// <summary>
        /// the State supports the following names<br/>
        /// - CurrentFields<br/>
        /// - CurrentLanguage<br/>
        /// - ActualLayoutSet<br/>
        /// - Group
        /// </summary>
        public const string StateName = "State";

        /// <summary>
        /// Initializes a new instance of the <see cref="StateExpressionReference">StateExpressionReference</see> class.
        /// </summary>
        public StateExpressionReference() : base(DataKind.LayoutModelState) { }

        /// <summary>
        /// Gets a the name of the expression value that is referenced.
        /// </summary>
        public override string Name
        {
            // The name is the same for every instance. The sub-names listed above are resolved
            // elsewhere, not by this class.
            get
            {
                return StateName;
            }
        }
    }
}
