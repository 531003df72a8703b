/*
 * Versioned page-navigation action contracts for DataContractSerializer: one abstract base per
 * contract namespace, plus go-to-block-field and go-to-group actions for each version. Each base
 * names its concrete subtypes in KnownType attributes, so a message typed as the base deserializes
 * into the right subclass. A subtype left off a base's list fails to deserialize through that
 * base. From the second base on, ActionType carries no DataMember; each subclass returns a
 * constant for it, so the value follows from the type the serializer created. Later bases add
 * members: state and interview data, then a lock id and a record-lock flag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// Fifteen entries, all without a suffix; among the five bases here, GoToStartPageAction is
    /// listed only on this one.
    /// </summary>
    [KnownType(typeof(SetLayoutSetGroupAction))]
    [KnownType(typeof(SetDeviceFeaturesAction))]
    [KnownType(typeof(SelectRecordAction))]
    [KnownType(typeof(MultiPageAction))]
    [KnownType(typeof(GoToEndPageAction))]
    [KnownType(typeof(GoToFirstPageAction))]
    [KnownType(typeof(GoToStartPageAction))]
    [KnownType(typeof(GoToNextPageAction))]
    [KnownType(typeof(GoToPreviousPageAction))]
    [KnownType(typeof(GoToFieldPageAction))]
    [KnownType(typeof(SetLayoutSetAction))]
    [KnownType(typeof(SetLanguageAction))]
    [KnownType(typeof(SetParallelAction))]
    [KnownType(typeof(ValidateAction))]
    [KnownType(typeof(SetStyleAction))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/03")]
    public abstract class PageResponseAction : BaseAction, IPageResponseAction
    {
        /// <summary>
        /// The only member this base declares itself; it stays null when the incoming message omits
        /// it, because the serializer assigns only the elements it finds.
        /// </summary>
        [DataMember]
        public InterviewData InterviewData { get; set; }
    }

    /// <summary>
    /// ValidateAction is registered both here and on the first base, while every other entry here
    /// carries the 2 suffix. The go-to-block-field and go-to-group actions first appear in this
    /// list.
    /// </summary>
    [KnownType(typeof(SetDeviceFeaturesAction2))]
    [KnownType(typeof(SetLayoutSetAction2))]
    [KnownType(typeof(SetStyleAction2))]
    [KnownType(typeof(GotoBlockFieldPageAction))]
    [KnownType(typeof(GotoGroupPageAction))]
    [KnownType(typeof(ValidateAction))]
    [KnownType(typeof(SetParallelAction2))]
    [KnownType(typeof(SelectRecordAction2))]
    [KnownType(typeof(SetLanguageAction2))]
    [KnownType(typeof(SetLayoutSetGroupAction2))]
    [KnownType(typeof(GoToPreviousPageAction2))]
    [KnownType(typeof(GoToNextPageAction2))]
    [KnownType(typeof(GoToEndPageAction2))]
    [KnownType(typeof(GoToFirstPageAction2))]
    [KnownType(typeof(GoToFieldPageAction2))]
    [KnownType(typeof(MultiPageAction2))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/09")]
    public abstract class PageResponseAction2 : IPageResponseAction, IHasActionType2
    {
        /// <summary>
        /// Not a data member, so it never reaches the wire; each subclass returns a fixed enum
        /// value.
        /// </summary>
        public abstract ActionType2 ActionType { get; }

        /// <summary>
        /// This base does not derive from BaseAction, so State and InterviewData are its only
        /// serialized members.
        /// </summary>
        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }
    }

    /// <summary>
    /// Same two members as the second base, but under the 2013/12 namespace. All sixteen entries
    /// use the 3 suffix, ValidateAction3 included.
    /// </summary>
    [KnownType(typeof(GoToFirstPageAction3))]
    [KnownType(typeof(GotoBlockFieldPageAction3))]
    [KnownType(typeof(SetStyleAction3))]
    [KnownType(typeof(SetParallelAction3))]
    [KnownType(typeof(MultiPageAction3))]
    [KnownType(typeof(SetDeviceFeaturesAction3))]
    [KnownType(typeof(SetLayoutSetAction3))]
    [KnownType(typeof(SelectRecordAction3))]
    [KnownType(typeof(GotoGroupPageAction3))]
    [KnownType(typeof(ValidateAction3))]
    [KnownType(typeof(SetLanguageAction3))]
    [KnownType(typeof(GoToFieldPageAction3))]
    [KnownType(typeof(GoToPreviousPageAction3))]
    [KnownType(typeof(GoToNextPageAction3))]
    [KnownType(typeof(GoToEndPageAction3))]
    [KnownType(typeof(SetLayoutSetGroupAction3))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/12")]
    public abstract class PageResponseAction3 : IPageResponseAction, IHasActionType2
    {
        /// <summary>
        /// As in the second base, this is abstract, unserialized and fixed per subclass.
        /// </summary>
        public abstract ActionType2 ActionType { get; }

        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }
    }

    /// <summary>
    /// The members match the third base, but the namespace differs, so XML written under the
    /// 2013/12 contract does not bind to this one. Its sixteen entries all use the 4 suffix.
    /// </summary>
    [KnownType(typeof(SetDeviceFeaturesAction4))]
    [KnownType(typeof(GotoBlockFieldPageAction4))]
    [KnownType(typeof(GotoGroupPageAction4))]
    [KnownType(typeof(SetStyleAction4))]
    [KnownType(typeof(SelectRecordAction4))]
    [KnownType(typeof(ValidateAction4))]
    [KnownType(typeof(SetParallelAction4))]
    [KnownType(typeof(SetLayoutSetAction4))]
    [KnownType(typeof(SetLanguageAction4))]
    [KnownType(typeof(GoToFieldPageAction4))]
    [KnownType(typeof(GoToPreviousPageAction4))]
    [KnownType(typeof(GoToNextPageAction4))]
    [KnownType(typeof(GoToEndPageAction4))]
    [KnownType(typeof(GoToFirstPageAction4))]
    [KnownType(typeof(MultiPageAction4))]
    [KnownType(typeof(SetLayoutSetGroupAction4))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/03")]
    public abstract class PageResponseAction4 : IPageResponseAction, IHasActionType2
    {
        /// <summary>
        /// Each subclass overrides this with a constant; it has no DataMember.
        /// </summary>
        public abstract ActionType2 ActionType { get; }

        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }
    }

    /// <summary>
    /// With no Order set, the serializer writes members alphabetically, so this base emits
    /// InterviewData, LockID, PreserveRecordLock and State in that order. A GotoGroupPageAction5
    /// then appends GroupName after them, because base members come first.
    /// </summary>
    [KnownType(typeof(GoToPreviousPageAction5))]
    [KnownType(typeof(SetStyleAction5))]
    [KnownType(typeof(GotoGroupPageAction5))]
    [KnownType(typeof(SetDeviceFeaturesAction5))]
    [KnownType(typeof(MultiPageAction5))]
    [KnownType(typeof(SelectRecordAction5))]
    [KnownType(typeof(ValidateAction5))]
    [KnownType(typeof(GoToFieldPageAction5))]
    [KnownType(typeof(SetParallelAction5))]
    [KnownType(typeof(GotoBlockFieldPageAction5))]
    [KnownType(typeof(SetLayoutSetAction5))]
    [KnownType(typeof(SetLayoutSetGroupAction5))]
    [KnownType(typeof(SetLanguageAction5))]
    [KnownType(typeof(GoToFirstPageAction5))]
    [KnownType(typeof(GoToEndPageAction5))]
    [KnownType(typeof(GoToNextPageAction5))]
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/09")]
    public abstract class PageResponseAction5 : IPageResponseAction, IHasLockID, IHasPreserveRecordLock,
        IHasActionType2
    {
        /// <summary>
        /// Unserialized; fixed by each subclass.
        /// </summary>
        public abstract ActionType2 ActionType { get; }

        [DataMember]
        public InterviewState State { get; set; }

        [DataMember]
        public InterviewData InterviewData { get; set; }

        /// <summary>
        /// Also exposed through IHasLockID; null when the message has no such element.
        /// </summary>
        [DataMember]
        public string LockID { get; set; }

        /// <summary>
        /// A missing element leaves this at false, since deserialization runs no constructor or
        /// initializer that could set another default.
        /// </summary>
        [DataMember]
        public bool PreserveRecordLock { get; set; }
    }
}

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// The contract namespace matches its base's (2013/09), so FieldName and the inherited members
    /// share one XML namespace; the same pairing holds for versions 3 to 5 below.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/09")]
    public class GotoBlockFieldPageAction : PageResponseAction2, IGotoBlockFieldPageAction
    {
        /// <summary>
        /// Fixed at GotoBlockField and not serialized, so a receiver recovers it from the concrete
        /// type named in the message.
        /// </summary>
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        /// <summary>
        /// The only member this subclass adds; it is written after the base's State and
        /// InterviewData.
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/12")]
    public class GotoBlockFieldPageAction3 : PageResponseAction3, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/03")]
    public class GotoBlockFieldPageAction4 : PageResponseAction4, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/09")]
    public class GotoBlockFieldPageAction5 : PageResponseAction5, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Same ActionType2 value and FieldName member as the earlier versions, under the 2014/12
    /// namespace.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/12")]
    public class GotoBlockFieldPageAction6 : PageResponseAction6, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/06")]
    public class GotoBlockFieldPageAction7 : PageResponseAction7, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/11")]
    public class GotoBlockFieldPageAction201511 : PageResponseAction201511, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/03")]
    public class GotoBlockFieldPageAction201603 : PageResponseAction201603, IGotoBlockFieldPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/06")]
    public class GotoBlockFieldPageAction201606 : PageResponseAction201606, IGotoBlockFieldPageAction
    {
        /// <summary>
        /// Unlike every earlier version, this returns an ActionType3 value. Since an override must
        /// keep the return type, PageResponseAction201606 declares ActionType as ActionType3.
        /// </summary>
        public override ActionType3 ActionType => ActionType3.GotoBlockField;

        [DataMember]
        public string FieldName { get; set; }
    }
}

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    using System.Runtime.Serialization;

    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    /// <summary>
    /// Mirrors the go-to-block-field versions, but carries a group name; each class's namespace
    /// again matches its base's.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/09")]
    public class GotoGroupPageAction : PageResponseAction2, IGotoGroupPageAction
    {
        /// <summary>
        /// Fixed at GotoGroup and kept off the wire.
        /// </summary>
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        /// <summary>
        /// Serialized after the inherited members; null if the element is missing.
        /// </summary>
        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2013/12")]
    public class GotoGroupPageAction3 : PageResponseAction3, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/03")]
    public class GotoGroupPageAction4 : PageResponseAction4, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/09")]
    public class GotoGroupPageAction5 : PageResponseAction5, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2014/12")]
    public class GotoGroupPageAction6 : PageResponseAction6, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/06")]
    public class GotoGroupPageAction7 : PageResponseAction7, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2015/11")]
    public class GotoGroupPageAction201511 : PageResponseAction201511, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/03")]
    public class GotoGroupPageAction201603 : PageResponseAction201603, IGotoGroupPageAction
    {
        public override ActionType2 ActionType => ActionType2.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }

    [DataContract(Namespace = "http://www.surveyschema.example/dataentry/2016/06")]
    public class GotoGroupPageAction201606 : PageResponseAction201606, IGotoGroupPageAction
    {
        /// <summary>
        /// As with GotoBlockFieldPageAction201606, this 2016/06 version switches to ActionType3.
        /// </summary>
        public override ActionType3 ActionType => ActionType3.GotoGroup;

        [DataMember]
        public string GroupName { get; set; }
    }
}
