namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Indicates that a kind of field has the <c>GetIRequired</c> operation.
    /// </summary>
    public interface IHasGetIsRequired
    {
        /// <summary>
        /// Indicates that the field has a required answer within the specified mode.
        /// </summary>
        /// <param name="mode">Not null and not empty.</param>
        bool GetIsRequired(string mode);
    }
}
