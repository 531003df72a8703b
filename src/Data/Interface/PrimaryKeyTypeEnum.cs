namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// What the tables of a data interface use as primary key.
    /// </summary>
    public enum PrimaryKeyTypeEnum
    {
        NoPrimaryKey = 0,
        PrimaryKey = 1,
        FormID = 2
    }
}
