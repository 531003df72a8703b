namespace PritaNor.Blaise.Layout.Shared
{
	/// <summary>
	/// Contains Constants used in Layout Instructions.
	/// </summary>
	public static class InstructionConstants
	{
		/// <summary>
		/// The default Template Instruction Scope, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionScope DefaultTemplateInstructionScope = LayoutInstructionScope.Instance;

		/// <summary>
		/// The default New Page Instruction Scope, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionScope DefaultNewPageInstructionScope = LayoutInstructionScope.Instance;

		/// <summary>
		/// The default Grid Instruction Scope, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionScope DefaultGridInstructionScope = LayoutInstructionScope.Instance;

		/// <summary>
		/// The default Group Instruction Scope, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionScope DefaultGroupInstructionScope = LayoutInstructionScope.Instance;

		/// <summary>
		/// The default Parameters Instruction Scope, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionScope DefaultParametersInstructionScope = LayoutInstructionScope.Instance;

		/// <summary>
		/// The default Template Instruction Level, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionLevel DefaultTemplateInstructionLevel = LayoutInstructionLevel.LayoutSet;

		/// <summary>
		/// The default New Page Instruction Level, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionLevel DefaultNewPageInstructionLevel = LayoutInstructionLevel.LayoutSet;

		/// <summary>
		/// The default Grid Instruction Level, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionLevel DefaultGridInstructionLevel = LayoutInstructionLevel.LayoutSet;

		/// <summary>
		/// The default Group Instruction Level, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionLevel DefaultGroupInstructionLevel = LayoutInstructionLevel.LayoutSet;

		/// <summary>
		/// The default Parameters Instruction Level, for when none is specified by the user.
		/// </summary>
        public const LayoutInstructionLevel DefaultParametersInstructionLevel = LayoutInstructionLevel.LayoutSet;
	}
}
