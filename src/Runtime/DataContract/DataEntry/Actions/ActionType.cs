/*
 * Defines three generations of the action kind that a client request can carry, each under its own
 * data contract namespace. Each later enum repeats every earlier member with the same name and
 * number and then appends new ones: ActionType ends at 22, ActionType2 adds 23 and 24, and
 * ActionType3 adds 25 and 26. Each member carries [EnumMember] with no Value, so
 * DataContractSerializer writes the member name. Renaming a member therefore breaks existing
 * messages, while the shared numbers keep casts between the enums aligned.
 */
#pragma warning disable 1591

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions
{
  using System.Runtime.Serialization;


  /// <summary>
  /// Members run from 0 to 22 with no gaps, so a numeric cast to ActionType2 or ActionType3 gives
  /// the member of the same name; for example, 11 is SaveData in all three.
  /// </summary>
  [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/03")]
  public enum ActionType
  {
    [EnumMember]
    GoToNextPage = 0,

    [EnumMember]
    GoToPreviousPage = 1,

    [EnumMember]
    GoToFirstPage = 2,

    [EnumMember]
    GoToEnd = 3,

    [EnumMember]
    Validate = 4,

    [EnumMember]
    GoToStartPage = 5,

    [EnumMember]
    GoToFieldPage = 6,

    [EnumMember]
    SetParallel = 7,

    [EnumMember]
    SetLanguage = 8,

    [EnumMember]
    SetLayoutSetGroup = 9,

    [EnumMember]
    SetLayoutSet = 10,

    [EnumMember]
    SaveData = 11,

    [EnumMember]
    DeleteData = 12,

    [EnumMember]
    LoadData = 13,

    [EnumMember]
    Abort = 14,

    [EnumMember]
    SelectRecord = 15,

    [EnumMember]
    ReadExternalRecords = 16,

    [EnumMember]
    AssignField = 17,

    [EnumMember]
    MultiPage = 18,

    [EnumMember]
    CloseSession = 19,

    [EnumMember]
    SetStyle = 20,

    [EnumMember]
    SetDeviceFeatures = 21,

    [EnumMember]
    DeleteInstrumentSessions = 22
  }



  /// <summary>
  /// Holds the same 0 to 22 as ActionType plus two group and block navigation kinds; casting 23 or
  /// 24 to ActionType gives a value with no named member.
  /// </summary>
  [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2013/09")]
  public enum ActionType2
  {
    [EnumMember]
    GoToNextPage = 0,

    [EnumMember]
    GoToPreviousPage = 1,

    [EnumMember]
    GoToFirstPage = 2,

    [EnumMember]
    GoToEnd = 3,

    [EnumMember]
    Validate = 4,

    [EnumMember]
    GoToStartPage = 5,

    [EnumMember]
    GoToFieldPage = 6,

    [EnumMember]
    SetParallel = 7,

    [EnumMember]
    SetLanguage = 8,

    [EnumMember]
    SetLayoutSetGroup = 9,

    [EnumMember]
    SetLayoutSet = 10,

    [EnumMember]
    SaveData = 11,

    [EnumMember]
    DeleteData = 12,

    [EnumMember]
    LoadData = 13,

    [EnumMember]
    Abort = 14,

    [EnumMember]
    SelectRecord = 15,

    [EnumMember]
    ReadExternalRecords = 16,

    [EnumMember]
    AssignField = 17,

    [EnumMember]
    MultiPage = 18,

    [EnumMember]
    CloseSession = 19,

    [EnumMember]
    SetStyle = 20,

    [EnumMember]
    SetDeviceFeatures = 21,

    [EnumMember]
    DeleteInstrumentSessions = 22,

    [EnumMember]
    GotoGroup = 23,

    [EnumMember]
    GotoBlockField = 24
  }

  /// <summary>
  /// Extends ActionType2 with the dialing kinds 25 and 26; adding new kinds at the end keeps every
  /// earlier number unchanged.
  /// </summary>
  [DataContract(Namespace = "http://www.questionnaire.example/dataentry/2016/06")]
  public enum ActionType3
  {
    [EnumMember]
    GoToNextPage = 0,

    [EnumMember]
    GoToPreviousPage = 1,

    [EnumMember]
    GoToFirstPage = 2,

    [EnumMember]
    GoToEnd = 3,

    [EnumMember]
    Validate = 4,

    [EnumMember]
    GoToStartPage = 5,

    [EnumMember]
    GoToFieldPage = 6,

    [EnumMember]
    SetParallel = 7,

    [EnumMember]
    SetLanguage = 8,

    [EnumMember]
    SetLayoutSetGroup = 9,

    [EnumMember]
    SetLayoutSet = 10,

    [EnumMember]
    SaveData = 11,

    [EnumMember]
    DeleteData = 12,

    [EnumMember]
    LoadData = 13,

    [EnumMember]
    Abort = 14,

    [EnumMember]
    SelectRecord = 15,

    [EnumMember]
    ReadExternalRecords = 16,

    [EnumMember]
    AssignField = 17,

    [EnumMember]
    MultiPage = 18,

    [EnumMember]
    CloseSession = 19,

    [EnumMember]
    SetStyle = 20,

    [EnumMember]
    SetDeviceFeatures = 21,

    [EnumMember]
    DeleteInstrumentSessions = 22,

    [EnumMember]
    GotoGroup = 23,

    [EnumMember]
    GotoBlockField = 24,

    [EnumMember]
    DialNumber = 25,

    [EnumMember]
    SetDialedNumber = 26
  }
}
