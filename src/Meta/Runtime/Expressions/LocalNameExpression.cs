using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Local name of expression. These are AtomicNameExpression and ArrayMemberExpression.
	/// </summary>
	public abstract class LocalNameExpression : NameExpression, ILocalNameExpression
	{
		#region Constructor

        /// <summary>
        /// Initializes a new local name expression
        /// </summary>
        protected LocalNameExpression()
            : base()
        {
            // nothing yet
        }

		#endregion Constructor
    }
}
