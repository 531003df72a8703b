namespace PritaNor.Blaise.Meta.Runtime
{
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Indicates an operation for updating the checksum depending on the specified checksum kind.
    /// </summary>
    internal interface IUpdateChecksum
    {
        /// <summary>
        /// Updates the checksum.
        /// </summary>
        /// <param name="checksum">Where to store the updated checksum.</param>
        /// <param name="kind">Indicates how the item contributes to the checksum.</param>
        /// <param name="isInsideWrappedType">Indicates that the item is nested within
        /// another item that is capable of wrapping SpecialAnswers.</param>
        /// <param name="hasSpecialAnswers">Repository for SpecialAnswerDictionaries that
        /// could contain SpecialAnswer sets to be process for wrapped types.</param>
        void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers);
    }
}
