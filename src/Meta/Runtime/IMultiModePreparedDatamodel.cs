/*
 * Prepared datamodel that adds its collection of investigation modes, a special answer settings
 * dictionary, and GetModeDatamodel, which returns an IPreparedDatamodel2 for the given mode
 * string.
 */
namespace PritaNor.Blaise.Meta.Runtime
{ 
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// PreparedDatamodel with investigation modes
    /// </summary>
    public interface IMultiModePreparedDatamodel: IPreparedDatamodel, IHasModeRoleTexts, IMultiModeRoutePathScope
    {
        /// <summary>
        /// Modes in the Datamodel.
        /// </summary>
        IModeCollection Modes { get; }
        IModeSpecialAnswerSettingsCollectionDictionary SpecialAnswerDictionary { get; }
        IPreparedDatamodel2 GetModeDatamodel(string mode);
    }
}
