/*
 * Abstract root of the action contracts serialized under the event-handling namespace constant.
 * Each KnownType attribute registers a concrete subclass, so DataContractSerializer can write and
 * read an action held in a member typed as Action5. Kind tells consumers which subclass they are
 * holding.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// A subclass missing from this list cannot be serialized through a base-typed member and is
    /// rejected on read unless it is supplied as a known type elsewhere, so a new action class must
    /// be added here.
    /// </summary>
    [DataContract(Namespace = EventHandlingXmlNamespaces.XmlNamespace_2014_12)]
    [KnownType(typeof(SetLanguageAction5))]
    [KnownType(typeof(SaveAction5))]
    [KnownType(typeof(QuitAction5))]
    [KnownType(typeof(SetParallelAction5))]
    [KnownType(typeof(ToggleVisibilityAction5))]
    [KnownType(typeof(PreviousPageAction5))]
    [KnownType(typeof(SuppressSignalAction5))]
    [KnownType(typeof(NextPageAction5))]
    [KnownType(typeof(CurrentPageAction5))]
    [KnownType(typeof(CustomAction))]
    [KnownType(typeof(FirstPageAction5))]
    [KnownType(typeof(SetDataEntrySettingsAction5))]
    [KnownType(typeof(LastPageAction5))]
    [KnownType(typeof(SetDeviceFeaturesAction5))]
    [KnownType(typeof(SetLayoutSetGroupAction5))]
    [KnownType(typeof(ConditionalAction5))]
    [KnownType(typeof(AssignFieldAction5))]
    [KnownType(typeof(GotoBlockFieldAction5))]
    [KnownType(typeof(StartSurveyAction5))]
    [KnownType(typeof(GotoGroupAction5))]
    [KnownType(typeof(GotoUriAction5))]
    [KnownType(typeof(ShowCustomPageAction5))]
    [KnownType(typeof(SetLayoutSetAction5))]
    [KnownType(typeof(SetStyleAction5))]
    [KnownType(typeof(NextFieldAction5))]
    [KnownType(typeof(GotoFieldAction5))]
    [KnownType(typeof(SetControlPropertyAction))]
    [KnownType(typeof(ProcedureCallAction5))]
    public abstract class Action5 : IAction
    {
        public abstract ActionKind5 Kind { get; }
    }
}
