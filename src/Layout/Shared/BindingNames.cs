/*
 * Holds the binding name strings as compile-time constants, so code that sets or reads a binding
 * uses one shared spelling.
 */
namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Contains the names used in bindings.
	/// </summary>
	public static class BindingNames
	{
		public const string StateName = "State";
		/// <summary>
		/// Has the same value, "CurrentField", as CurrentFieldNameName, so either constant names
		/// the same binding.
		/// </summary>
		public const string CurrentFieldName = "CurrentField";
		public const string InputControlPlaceholder = "InputControlPlaceholder";
		/// <summary>
		/// The value is "InstrumentName", which differs from this constant's own name.
		/// </summary>
		public const string InstrumentTextName = "InstrumentName";
		public const string InstrumentTitleName = "InstrumentTitle";
		public const string ParallelName = "ParallelName";
		public const string LayoutSetName = "LayoutSetName";
		public const string LanguageName = "LanguageName";
		public const string PageIndexName = "PageIndex";
		public const string MaxPageIndexName = "MaxPageIndex";
		public const string CurrentFieldNameName = "CurrentField";
		public const string QuestionTextName = "QuestionText";
		public const string ErrorTextName = "ErrorText";
		public const string NameName = "Name";
		public const string XamlSafeNameName = "XamlSafeName";
	}
}
