namespace PritaNor.Blaise.Meta.Runtime 
{
    using PritaNor.Blaise.Meta.Model;

    /// <summary>
    /// Object information for a local variable.
    /// </summary>
    public interface ILocalInformation : ITypedObjectInformation
    {
        /// <summary>
        /// Indicates if this local was generated
        /// </summary>
        bool IsGenerated { get; }
    }
}
