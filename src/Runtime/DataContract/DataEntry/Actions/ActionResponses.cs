/*
 * Declares five parallel abstract bases for actions that return a page, one per contract
 * generation, each in its own data-contract namespace so DataContractSerializer maps a message to
 * the matching generation. Every base serializes the same four members: interview state, interview
 * data, lock id and the preserve-record-lock flag. ActionType is abstract and has no DataMember,
 * so the concrete subclass alone fixes the action kind. The KnownType lists name the subclasses
 * the serializer may meet where a base type is declared. The 201606 base differs in listing a
 * dial-number action and exposing ActionType3 through IHasActionType3 instead of ActionType2.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// Each KnownType lets DataContractSerializer accept that subclass where PageResponseAction6 is
    /// declared. A message naming a subclass not in this list fails deserialization with a
    /// SerializationException, so any new generation-6 action must be added here.
    /// </summary>
    [KnownType(typeof(GoToEndPageAction6))]
    [KnownType(typeof(GoToFieldPageAction6))]
    [KnownType(typeof(GoToFirstPageAction6))]
    [KnownType(typeof(GoToNextPageAction6))]
    [KnownType(typeof(GoToPreviousPageAction6))]
    [KnownType(typeof(MultiPageAction6))]
    [KnownType(typeof(SelectRecordAction6))]
    [KnownType(typeof(SetDeviceFeaturesAction6))]
    [KnownType(typeof(SetLanguageAction6))]
    [KnownType(typeof(SetLayoutSetAction6))]
    [KnownType(typeof(SetLayoutSetGroupAction6))]
    [KnownType(typeof(SetParallelAction6))]
    [KnownType(typeof(SetStyleAction6))]
    [KnownType(typeof(ValidateAction6))]
    [KnownType(typeof(GotoGroupPageAction6))]
    [KnownType(typeof(GotoBlockFieldPageAction6))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2014/12")]
    public abstract class PageResponseAction6 : IPageResponseAction, IBaseAction, IHasLockID, IHasPreserveRecordLock, IHasActionType2
    {
        /// <summary>
        /// The class carries DataContract, so only members marked DataMember, like this one, are
        /// written to or read from the message.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors or initializers, so if this member is
        /// missing from an incoming message it stays null.
        /// </summary>
        [DataMember]
        public InterviewData InterviewData { get; set; }

        /// <summary>
        /// Exposed through IHasLockID, so callers can read the lock identifier without knowing
        /// which generation they hold.
        /// </summary>
        [DataMember]
        public string LockID { get; set; }

        /// <summary>
        /// Exposed through IHasPreserveRecordLock; if the member is missing from a message it
        /// deserializes as false.
        /// </summary>
        [DataMember]
        public bool PreserveRecordLock { get; set; }

        /// <summary>
        /// Without DataMember, ActionType is never serialized. After deserialization it comes from
        /// the subclass override, so the type name written on the wire is the only carrier of the
        /// action kind.
        /// </summary>
        public abstract ActionType2 ActionType { get; }
    }

    /// <summary>
    /// The same sixteen subclasses as generation 6, registered under the generation-7 namespace.
    /// The shared interfaces let callers handle both generations alike.
    /// </summary>
    [KnownType(typeof(GoToFieldPageAction7))]
    [KnownType(typeof(GoToFirstPageAction7))]
    [KnownType(typeof(GoToNextPageAction7))]
    [KnownType(typeof(GoToPreviousPageAction7))]
    [KnownType(typeof(GoToEndPageAction7))]
    [KnownType(typeof(MultiPageAction7))]
    [KnownType(typeof(SelectRecordAction7))]
    [KnownType(typeof(SetDeviceFeaturesAction7))]
    [KnownType(typeof(SetLanguageAction7))]
    [KnownType(typeof(SetLayoutSetAction7))]
    [KnownType(typeof(SetLayoutSetGroupAction7))]
    [KnownType(typeof(SetParallelAction7))]
    [KnownType(typeof(SetStyleAction7))]
    [KnownType(typeof(ValidateAction7))]
    [KnownType(typeof(GotoGroupPageAction7))]
    [KnownType(typeof(GotoBlockFieldPageAction7))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/06")]
    public abstract class PageResponseAction7 : IPageResponseAction, IBaseAction, IHasLockID, IHasPreserveRecordLock, IHasActionType2
    {
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public bool PreserveRecordLock { get; set; }

        public abstract ActionType2 ActionType { get; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [KnownType(typeof(GoToFieldPageAction201511))]
    [KnownType(typeof(GoToFirstPageAction201511))]
    [KnownType(typeof(GoToNextPageAction201511))]
    [KnownType(typeof(GoToPreviousPageAction201511))]
    [KnownType(typeof(GoToEndPageAction201511))]
    [KnownType(typeof(MultiPageAction201511))]
    [KnownType(typeof(SelectRecordAction201511))]
    [KnownType(typeof(SetDeviceFeaturesAction201511))]
    [KnownType(typeof(SetLanguageAction201511))]
    [KnownType(typeof(SetLayoutSetAction201511))]
    [KnownType(typeof(SetLayoutSetGroupAction201511))]
    [KnownType(typeof(SetParallelAction201511))]
    [KnownType(typeof(SetStyleAction201511))]
    [KnownType(typeof(ValidateAction201511))]
    [KnownType(typeof(GotoGroupPageAction201511))]
    [KnownType(typeof(GotoBlockFieldPageAction201511))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2015/11")]
    public abstract class PageResponseAction201511 : IPageResponseAction, IBaseAction, IHasLockID, IHasPreserveRecordLock, IHasActionType2
    {
        /// <summary>
        /// The 201511 base repeats the four members and sixteen known subclasses of generation 7
        /// and differs only in namespace. Because of that, its messages do not match the
        /// generation-7 contract.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public bool PreserveRecordLock { get; set; }

        public abstract ActionType2 ActionType { get; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [KnownType(typeof(GoToFieldPageAction201603))]
    [KnownType(typeof(GoToFirstPageAction201603))]
    [KnownType(typeof(GoToNextPageAction201603))]
    [KnownType(typeof(GoToPreviousPageAction201603))]
    [KnownType(typeof(GoToEndPageAction201603))]
    [KnownType(typeof(MultiPageAction201603))]
    [KnownType(typeof(SelectRecordAction201603))]
    [KnownType(typeof(SetDeviceFeaturesAction201603))]
    [KnownType(typeof(SetLanguageAction201603))]
    [KnownType(typeof(SetLayoutSetAction201603))]
    [KnownType(typeof(SetLayoutSetGroupAction201603))]
    [KnownType(typeof(SetParallelAction201603))]
    [KnownType(typeof(SetStyleAction201603))]
    [KnownType(typeof(ValidateAction201603))]
    [KnownType(typeof(GotoGroupPageAction201603))]
    [KnownType(typeof(GotoBlockFieldPageAction201603))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/03")]
    public abstract class PageResponseAction201603 : IPageResponseAction, IBaseAction, IHasLockID, IHasPreserveRecordLock, IHasActionType2
    {
        /// <summary>
        /// This is another copy with its own namespace. Keeping the four members identical across
        /// generations lets the shared interfaces expose them the same way.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public bool PreserveRecordLock { get; set; }

        public abstract ActionType2 ActionType { get; }
    }

    // Added to allow nextgeneration forwardonly data entry.
    [KnownType(typeof(GoToFieldPageAction201606))]
    [KnownType(typeof(GoToFirstPageAction201606))]
    [KnownType(typeof(GoToNextPageAction201606))]
    [KnownType(typeof(GoToPreviousPageAction201606))]
    [KnownType(typeof(GoToEndPageAction201606))]
    [KnownType(typeof(MultiPageAction201606))]
    [KnownType(typeof(SelectRecordAction201606))]
    [KnownType(typeof(SetDeviceFeaturesAction201606))]
    [KnownType(typeof(SetLanguageAction201606))]
    [KnownType(typeof(SetLayoutSetAction201606))]
    [KnownType(typeof(SetLayoutSetGroupAction201606))]
    [KnownType(typeof(SetParallelAction201606))]
    [KnownType(typeof(SetStyleAction201606))]
    [KnownType(typeof(ValidateAction201606))]
    [KnownType(typeof(GotoGroupPageAction201606))]
    [KnownType(typeof(GotoBlockFieldPageAction201606))]
    [KnownType(typeof(DialNumberAction201606))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2016/06")]
    public abstract class PageResponseAction201606 : IPageResponseAction, IBaseAction, IHasLockID, IHasPreserveRecordLock, IHasActionType3
    {
        /// <summary>
        /// Generation 201606 keeps the same four members but also lists DialNumberAction201606 as a
        /// known subclass.
        /// </summary>
        [DataMember]
        public Common.State.InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        [DataMember]
        public string LockID { get; set; }

        [DataMember]
        public bool PreserveRecordLock { get; set; }

        /// <summary>
        /// Typed as ActionType3 rather than ActionType2 to match IHasActionType3, so code that
        /// reads the action kind must use the newer enum for this generation.
        /// </summary>
        public abstract ActionType3 ActionType { get; }
    }
}
