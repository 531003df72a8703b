using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime
{ 
    /// <summary>
    /// Information for a Check
    /// </summary>
    public interface ICheckInformation : ITypedObjectInformation, IMetaEntityScopeItem
    {
        /// <summary>
        /// Parameters of the check
        /// </summary>
        IParameterDefinitionCollection Parameters { get; }

        /// <summary>
        /// Condition of the check.
        /// </summary>
        ICondition Condition { get; }

        /// <summary>
        /// Collection of texts for the check
        /// </summary>
        ITextCollection Texts { get; }

        /// <summary>
        /// Collection of role texts for the check
        /// </summary>
        IRoleTextsCollection RoleTexts { get; }

        /// <summary>
        /// Number of the base check this check is based upon
        /// </summary>
        int? BaseCheckCount { get; }

        /// <summary>
        /// ID of the check
        /// </summary>
        int ID { get; }



    }
}
