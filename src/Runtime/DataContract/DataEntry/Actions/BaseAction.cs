/*
 * Defines the original abstract root for actions: a serialized ActionType plus interview state,
 * with KnownType entries for every action DataContractSerializer may meet where BaseAction is
 * declared.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
    /// <summary>
    /// The list includes abstract intermediates such as PageResponseAction and VoidResponseAction
    /// as well as concrete actions. An action type that is not listed cannot be read through a
    /// BaseAction-typed member.
    /// </summary>
    [KnownType(typeof(SetStyleAction))]
    [KnownType(typeof(CloseSessionAction))]
    [KnownType(typeof(AbortAction))]
    [KnownType(typeof(SetLayoutSetAction))]
    [KnownType(typeof(SetLayoutSetGroupAction))]
    [KnownType(typeof(SetLanguageAction))]
    [KnownType(typeof(SaveDataAction))]
    [KnownType(typeof(LoadDataAction))]
    [KnownType(typeof(DeleteDataAction))]
    [KnownType(typeof(GoToFieldPageAction))]
    [KnownType(typeof(GoToPreviousPageAction))]
    [KnownType(typeof(GoToNextPageAction))]
    [KnownType(typeof(GoToStartPageAction))]
    [KnownType(typeof(GoToEndPageAction))]
    [KnownType(typeof(ValidateAction))]
    [KnownType(typeof(SelectRecordAction))]
    [KnownType(typeof(ReadExternalRecordsAction))]
    [KnownType(typeof(SetParallelAction))]
    [KnownType(typeof(DeleteInstrumentSessionsAction))]
    [KnownType(typeof(SetDeviceFeaturesAction))]
    [KnownType(typeof(DataResponseAction))]
    [KnownType(typeof(MultiPageAction))]
    [KnownType(typeof(AssignFieldAction))]
    [KnownType(typeof(PageResponseAction))]
    [KnownType(typeof(VoidResponseAction))]
    [KnownType(typeof(DataRowsResponseAction))]
    [DataContract(Namespace = "http://www.survey.example/dataentry/2013/03")]
    public abstract class BaseAction : IBaseAction
    {
        /// <summary>
        /// Unlike the later bases, ActionType is a DataMember here, so each subclass overrides it
        /// with a constant getter and an empty setter.
        /// </summary>
        [DataMember]
        public abstract ActionType ActionType { get; set; }

        [DataMember]
        public Common.State.InterviewState State { get; set; }
    }
}
