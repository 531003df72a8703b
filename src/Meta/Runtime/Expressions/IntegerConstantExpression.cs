/*
 * Integer constant whose value is kept as a decimal by NumberConstantExpression; this class only
 * fixes TypeStructure to Integer and supplies a factory for new instances.
 */
using MetaTypes=PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// Integer constant
	/// </summary>
	public class IntegerConstantExpression : NumberConstantExpression, IIntegerConstantExpression
	{
        #region Constructor
        public IntegerConstantExpression()
        {
            // nothing yet
        }

        /// <summary>
        /// ExpressionHelper.Substitute builds these from local-index values: the index i mapped to
        /// 3 becomes a constant holding 3.
        /// </summary>
        public IntegerConstantExpression(decimal value) : base(value)
        {
            // nothing yet
        }
        #endregion Constructor

		#region Expression overrides
		
		/// <summary>
		/// Reported as Integer whatever decimal is stored; no rounding is done here.
		/// </summary>
		public override MetaTypes.TypeStructure TypeStructure
		{
			get { return MetaTypes.TypeStructure.Integer; }
		} 
		#endregion Expression overrides
		

        #region factory creation

        /// <summary>
        /// Initializes a new expression.
        /// </summary>
        protected override Expression Create()
        {
            return new IntegerConstantExpression();
        }
        #endregion factory creation
    }
}
