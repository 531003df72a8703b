namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Object information
    /// </summary>
    public interface IObjectInformation
    {
        /// <summary>
        /// Kind of object
        /// </summary>
        ObjectStructure ObjectStructure { get; } 
    }
}
