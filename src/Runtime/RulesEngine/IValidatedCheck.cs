namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using PritaNor.Blaise.Data.Shared;

    /// <summary>Interface class of ValidatedCheck extension of Check.</summary>
    public interface IValidatedCheck : ICheckData
    {
        /// <summary>
        /// Gets error/signal number of this check.
        /// </summary>
        string ErrorIdent { get; }

        /// <summary>Gets or sets a value indicating whether or not the check is suppressed.</summary>
        bool IsSuppressed { get; set; }

        /// <summary>Gets checkLevel</summary>
        CheckLevel CheckLevel { get; }

        /// <summary>Gets variable text user settings and formatting for this field.</summary>
        IVariableText VariableText { get; }

        /// <summary>
        /// Gets block type name if check is defined in a block.
        /// Empty if defined in the main block.
        /// </summary>
        string BlockTypeName { get; }

        /// <summary>
        /// Gets check index.
        /// </summary>
        int CheckIndex { get; }
    }
}
