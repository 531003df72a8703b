namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	/// <summary>
	/// View for external field expressions.
	/// </summary>
	internal class ExternalFieldExpressionView : NameExpressionView, IExternalFieldExpression
	{
		#region Private members
		/// <summary>
		/// Views of the parts are created lazily on first access and cached.
		/// </summary>
		private NameExpressionView _externalView;
		private NameExpressionView _fieldView;
		#endregion Private members

		#region constructors

		/// <summary>
		/// Initializes a new external field expression view from an external field expression.
		/// </summary>
		/// <param name="externalField"> The external field expression to use.</param>
		/// <param name="datamodelView"> The dataview to use.</param>
		/// <param name="scope"> The scope of the expression.</param>
		internal ExternalFieldExpressionView(ExternalFieldExpression externalField, PreparedDatamodelView datamodelView, IObjectScope scope) : base (externalField, datamodelView, scope)
		{
		}
		#endregion constructors

		#region properties

		/// <summary>
		/// Returns the underlying expression.
		/// </summary>
		internal ExternalFieldExpression ExternalField
		{
			// Returns null when the wrapped name is not an ExternalFieldExpression.
			get { return _name as ExternalFieldExpression; }
		}
		#endregion properties

        #region Name Expression Methods
        /// <summary>
        /// Retrives the information object of this name expression.
        /// </summary>
        /// <param name="index"> This index is not used. </param>
        /// <returns> The information object of this expression.</returns>
        public override IObjectInformation GetInformation(int? index)
        {
            // Reading Field builds _fieldView first, so the field is never read before it exists.
            if (Field != null)
            {
                return _fieldView.GetInformation(null);
            }
            return null;
        }
        #endregion Name Expression Methods

		#region IExternalFieldExpression Members

		/// <summary>
		/// Returns the name of the external expression
		/// </summary>
		public INameExpression External
		{
			get
			{
				if (_externalView == null)
				{
					// The view uses this view's scope, not the scope stored in the expression.
					_externalView = NameExpressionView.Create(ExternalField.External as NameExpression, _datamodelView, ObjectScope);
				}
				return _externalView;
			}
		}

		/// <summary>
		/// Returns the name of the used field in the external.
		/// </summary>
		public INameExpression Field
		{
			get
			{
				if (_fieldView == null)
				{
					_fieldView = NameExpressionView.Create(ExternalField.Field as NameExpression, _datamodelView, ObjectScope);
				}
				return _fieldView;
			}
		}
		#endregion
	}
}
