namespace PritaNor.Blaise.Meta.Runtime.Types
{
    /// <summary>
    /// Interface for ExtendedTypeNames
    /// </summary>
    /// <remarks>
    /// An Interface for ExtendedTypeNames. Wich can be used in conjunction with Exceptional Strings, 
    /// and have a connection to a set of SpecialAnswerSetting definitions (contextdependent Dontknows/Refusals).    
    /// </remarks>
    public interface IExtendedTypeName : IBaseTypeName
    {
        /// <summary>
        /// Gets the Typename (usertypename) of the type used by this ExtendedTypeName.
        /// </summary>
        /// <value>The Typename.</value>
        IBaseTypeName                   TypeName                { get; }

        /// <summary>
        /// Gets the SpecialAnswerSetting definitions used by this ExtendedTypeName (if any).
        /// </summary>
        /// <value>The SpecialAnswerSetting definitions (null if none).</value>
        ISpecialAnswerSettingCollection SpecialAnswerSettings   { get; }

        /// <summary>
        /// Gets the SpecialAnswerSetName (if any).
        /// </summary>
        ///<value>The Category / DKReason / SpecialAnswerSetName (null if none).</value>
        string                          SpecialAnswerSetName    { get; }
    }
}
