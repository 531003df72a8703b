using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Integer set collection.
    /// No definition means all values
    /// </summary>
    public class IntegerRangeCollectionExpression : NumberRangeCollectionExpression
    {
      #region Expression overrides
      	public override IBaseTypeName TypeName
      	{
      		get { 
                // A new type name object is made on every read, so compare its values, not the
                // reference.
                return new SystemTypeName(Types.TypeStructure.Set) {Name = "IntegerSet"};
           }
      	}

        public override RangeCollectionKind Kind
        {
            get { return RangeCollectionKind.Integer; }
        }
      
      #endregion Expression overrides

		#region Factory Creation
        /// <summary>
        /// Initializes a new expression with no arguments.
        /// </summary>
        protected override Expression Create()
        {
          return new IntegerRangeCollectionExpression();
        }
		#endregion Factory Creation
    }
}
