namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Contains a specification of the possible Error Types for Instructions.
	/// </summary>
	public enum LayoutInstructionErrorKind
	{
        /// <summary>
        /// The database name is invalid.
        /// </summary>
        InvalidDatabase,

		/// <summary>
		/// The template name is invalid.
		/// </summary>
        InvalidTemplateName,

		/// <summary>
		/// The parameter name is invalid.
		/// </summary>
        InvalidParameter,

		/// <summary>
		/// The field name is invalid.
		/// </summary>
        InvalidFieldName,

		/// <summary>
		/// The parallel name is invalid.
		/// </summary>
        InvalidParallelName,

		/// <summary>
		/// The master page name is invalid.
		/// </summary>
        InvalidMasterPageName,

		/// <summary>
		/// The grid name is invalid.
		/// </summary>
        InvalidGridName,

		/// <summary>
		/// The field pane name is invalid.
		/// </summary>
        InvalidFieldPaneName,

		/// <summary>
		/// The field pane is outside the required block scope.
		/// </summary>
		InvalidScope
	}

	/// <summary>
	/// Contains a specification of the possible Categories of Layout Instruction Errors.
	/// </summary>
	public enum LayoutInstructionErrorType
	{
		/// <summary>
		/// Identifies a Meta error
		/// </summary>
		Meta,

		/// <summary>
		/// Identifies a Resource error
		/// </summary>
		Resource
	}
}
