/*
 * Defines the kinds of action an event handler can carry, as a data contract enum. The enum is
 * exchanged through DataContractSerializer, so its names and numbers form part of the serialized
 * contract.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    /// <summary>
    /// The contract namespace is part of the serialized form, so changing it stops peers that use
    /// the old namespace from reading these values.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2014/03")]
    public enum ActionKind4
    {
        /// <summary>
        /// Each member has EnumMember without a Value, so it is serialized by its name. Renaming a
        /// member changes the wire form. The explicit numbers only keep its integer value stable.
        /// </summary>
        [EnumMember]
        NextPage = 0,
        [EnumMember]
        PreviousPage = 1,
        [EnumMember]
        FirstPage = 2,
        [EnumMember]
        LastPage = 3,
        [EnumMember]
        CurrentPage = 4,
        [EnumMember]
        NextField = 5,
        [EnumMember]
        Save = 6,
        [EnumMember]
        Quit = 7,
        [EnumMember]
        SetLanguage = 8,
        [EnumMember]
        SetLayoutSetGroup = 9,
        [EnumMember]
        SetLayoutSet = 10,
        [EnumMember]
        SetDataEntrySettings = 11,
        [EnumMember]
        SetParallel = 12,
        [EnumMember]
        GotoField = 13,
        [EnumMember]
        SuppressSignal = 14,
        [EnumMember]
        AssignField = 15,
        [EnumMember]
        SetStyle = 16,
        [EnumMember]
        SetDeviceFeatures = 17,
        [EnumMember]
        ShowCustomPage = 18,
        [EnumMember]
        ToggleVisibility = 19,
        [EnumMember]
        GotoBlockField = 20,
        [EnumMember]
        GotoGroup = 21,
        [EnumMember]
        GotoUri = 22,
        [EnumMember]
        StartSurvey = 23,
        [EnumMember]
        ProcedureCall = 24,
        [EnumMember]
        Conditional = 25
    }
}
