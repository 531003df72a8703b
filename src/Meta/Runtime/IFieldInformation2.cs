namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// The information of a field at one array level that tells whether it was generated, and its ID.
    /// </summary>
    public interface IFieldInformation2 : IFieldInformation
    {
        bool IsGenerated { get; }

        int ID { get; }
    }
}
