namespace PritaNor.Blaise.Runtime.RulesEngine
{
    using System.Collections.Generic;
    using PritaNor.Blaise.Data.Shared;

    /// <summary>Interface class of ValidatedRecord.</summary>
    public interface IValidatedRecord
    {
        /// <summary>Gets a collection of ValidatedRouteItems in the block.</summary>
        IValidatedFieldCollection Fields { get; }

        /// <summary>Gets all checks in this record.</summary>
        IEnumerable<IValidatedCheck> Checks { get; }

        /// <summary>Gets variable text user settings and formatting for this field.</summary>
        IVariableText VariableText { get; }

        /// <summary>Gets parallels defined in the data model.</summary>
        IEnumerable<IValidatedParallel> Parallels { get; }
        
        /// <summary>Gets check based on ErrorIdent of its signal / error number.</summary>
        /// <param name="errorIdent">Signal / error number.</param>
        IValidatedCheck GetCheck(string errorIdent);

        /// <summary>Gets field based on its name.</summary>
        /// <param name="name">Name of the field.</param>
        IValidatedFieldData GetField(string name);

        /// <summary>
        /// Gets validation status of record.
        /// Record will be classified as "ClassifyClean" by default. 
        /// In case of suspect or dirty record the specific check is added as a check.
        /// </summary>
        ValidationStatus ValidationStatus { get; }

        /// <summary>
        /// Gets or sets compressed information of the data record.
        /// </summary>
        byte[] CompressedData { get; }

        /// <summary>
        /// Gets an enumeration of the block fields.
        /// </summary>
        IEnumerable<IValidatedRouteItem> BlockFields { get; }

        /// <summary>
        /// Gets an enumeration of the groups.
        /// </summary>
        IEnumerable<IValidatedRouteItem> Groups { get; }

        /// <summary>
        /// Gets block field with the supplied name.
        /// </summary>
        /// <param name="name">The name of the block field.</param>
        /// <returns><see cref="IValidatedRouteItem"/>.</returns>
        IValidatedRouteItem GetBlockField(string name);

        /// <summary>
        /// Gets group with the supplied name.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <returns><see cref="IValidatedRouteItem"/>.</returns>
        IValidatedRouteItem GetGroup(string name);

        /// <summary>
        /// Gets the variable texts.
        /// </summary>
        IVariableTextCollection VariableTexts { get; }


    }
}
