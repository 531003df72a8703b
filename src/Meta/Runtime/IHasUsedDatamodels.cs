namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// Indicates that a Prepared Meta Entity uses Datamodels
    /// </summary>
    public interface IHasUsedDatamodels
    {
        /// <summary>
        /// Meta entity provider
        /// </summary>
        IMetaEntityProvider MetaEntityProvider { get; set; }

        /// <summary>
        /// List of datamodel references in the datamodel
        /// </summary>
        IDatamodelReferenceCollection UsedDatamodels { get; }
    }
}
