namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// How the data of a data model is spread over the tables of a data interface.
    /// </summary>
    public enum DataPartitionTypeEnum
    {
        Undefined = 0,
        Stream = 1,
        SingleTable = 2,
        FlatBlocks = 3,
        InDepth = 4,
        GenericStream = 5,
        GenericInDepth = 6,
        Auxiliary = 7,

        // Kinds the data provider (Data.Provider) tells apart from the ones above
        AuditTrailAndLargeBinaryObjects,
        CaseBased,
        Data,
        DataAndLargeBinaryObjects,
        Database,
        HideActionsAndAnswersPartition,
        HideActionsAndNotEditedPartition,
        HideActionsNotEditedAnswersPartition,
        HideActionsPartition,
        HideAnswersPartition,
        HideNothingPartition,
        LabelBased,
        LargeBinaryObjects,
        NoPartitioning,
        SingleTableCaseBased
    }
}
