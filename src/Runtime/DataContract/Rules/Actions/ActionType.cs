using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Rules.Actions
{
    /// <summary>
    /// The kind of a rules action; the service picks its handler by it.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2013/03")]
    public enum ActionType
    {
        [EnumMember] NextFieldOnRoute,
        [EnumMember] PreviousFieldOnRoute,
        [EnumMember] LastFieldOnRoute,
        [EnumMember] FirstFieldOnRoute,
        [EnumMember] GoToField,
        [EnumMember] SuppressSignal,
        [EnumMember] SelectRecord,
        [EnumMember] EndSession,
        [EnumMember] ValidateRecord,
        [EnumMember] GetPrimaryKeyValue,
        [EnumMember] StartSession,
        [EnumMember] CloseSession,
        [EnumMember] DeleteInstrumentSessions
    }

    /// <summary>
    /// ActionType with the moves into a group or block field; the names of ActionType stay, so
    /// the two convert by name.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/rules/2016/03")]
    public enum ActionType2
    {
        [EnumMember] NextFieldOnRoute,
        [EnumMember] PreviousFieldOnRoute,
        [EnumMember] LastFieldOnRoute,
        [EnumMember] FirstFieldOnRoute,
        [EnumMember] GoToField,
        [EnumMember] SuppressSignal,
        [EnumMember] SelectRecord,
        [EnumMember] EndSession,
        [EnumMember] ValidateRecord,
        [EnumMember] GetPrimaryKeyValue,
        [EnumMember] StartSession,
        [EnumMember] CloseSession,
        [EnumMember] DeleteInstrumentSessions,
        [EnumMember] GoToGroupStructureChild,
        [EnumMember] GotoBlockFieldChild,
        // No route move at all.
        [EnumMember] NoAction,
    }
}
