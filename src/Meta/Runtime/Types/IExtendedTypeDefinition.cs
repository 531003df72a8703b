using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Interface for ExtendedTypeDefinitions
    /// </summary>
    /// <remarks>
    /// An Interface for ExtendedTypeDefinitions. Which might be used for having PrecisionAllowed numbers, numbers with an addditional set
    /// of the DKReason / SpecialAnswerSetting information (contextdependent Dontknows/Refusals), and Blaise 'Exceptional' Strings.    
    /// </remarks>
    public interface IExtendedTypeDefinition : ITypeDefinition, IIdentifiableObject
    {
        /// <summary>
        /// Gets the IExtendedTypeName.
        /// </summary>
        /// <value>The IExtendedTypeName.</value>
        IExtendedTypeName TypeName          { get; }
    }
}
