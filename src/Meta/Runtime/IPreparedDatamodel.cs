namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Alien.Shared;
    using PritaNor.Blaise.Meta.Runtime.Texts;

    /// <summary>
    /// Contains the interface for a prepared Blaise datamodel
    /// </summary>
    public interface IPreparedDatamodel : IPreparedMetaEntity, IRoutePathScope, IMainDataOwnerDefinition, IHasUsedDatamodels, IHasLibraries, IHasProcedures
    {
        /// <summary>
        /// Keys of the datamodel
        /// </summary>
        IKeyDefinitionCollection Keys { get; }

        /// <summary>
        /// Parallels of the datamodel
        /// </summary>
        IParallelDefinitionCollection Parallels { get; }

        /// <summary>
        /// Data entry settings of the datamodel
        /// </summary>
        IDataEntrySettingsCollection DataEntrySettings { get; }

        /// <summary>
        /// Field properties of the datamodel
        /// </summary>
        IFieldPropertyDefinitionCollection FieldProperties { get; }

        /// <summary>
        /// Constants of the datamodel
        /// </summary>
        IConstantDefinitionCollection Constants { get; }

        /// <summary>
        /// The data checksum
        /// </summary>
        string DataChecksum { get; }

        /// <summary>
        /// The rules checksum
        /// </summary>
        string RulesChecksum { get; }

        /// <summary>
        /// Identifier of the instrument
        /// </summary>
        string InstrumentId { get; }

        /// <summary>
        /// Role texts of the datamodel
        /// </summary>
        IRoleTextsCollection RoleTexts { get; }

        /// <summary>
        /// Special answers of the datamodel
        /// </summary>
        ISpecialAnswerDefinitionCollection SpecialAnswers { get; }

        /// <summary>
        /// Provider of service client proxies
        /// </summary>
        IWcfServiceClientProxyProvider WcfServiceClientProvider { get; set; }

        /// <summary>
        /// Investigation mode behaviour of the datamodel
        /// </summary>
        ModeBehaviour ModeBehaviour { get; }
    }
}
