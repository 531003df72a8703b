/*
 * Defines the 2016/06 generation of actions, each deriving from Action201606 under its own
 * namespace. Alongside the navigation, finish, parallel-end, field, group and URI actions, it adds
 * a dial-number action that carries a number, an interviewer and additional info. Each class pins
 * Kind to one ActionKind201606 value, so the class the serializer creates decides the action, and
 * parameters are the DataMember properties.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  /// <summary>
  /// Among the shown classes, only this one implements IHasNumber, IHasInterviewer and
  /// IHasSettings.
  /// </summary>
  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class DialNumberAction201606 : Action201606, IHasNumber, IHasInterviewer, IHasSettings
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.DialNumber; }
    }

    /// <summary>
    /// Number is a string, so characters such as leading zeros or separators are kept exactly as
    /// given; nothing here checks the format.
    /// </summary>
    [DataMember]
    public string Number { get; set; }

    [DataMember]
    public string Interviewer { get; set; }

    /// <summary>
    /// With no Order set, the three members are written alphabetically: AdditionalInfo,
    /// Interviewer, then Number.
    /// </summary>
    [DataMember]
    public string AdditionalInfo { get; set; }
  }

  // Goto parallel end actions 2016.06

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class GotoParallelEndAction201606 : Action201606
  {
    /// <summary>
    /// GotoParallelEnd carries no target; only its Kind identifies it.
    /// </summary>
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.GotoParallelEnd; }
    }
  }

  // Empty actions 2016.06

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class FirstPageAction201606 : Action201606
  {
    /// <summary>
    /// The parameterless classes below differ only in the ActionKind201606 value they return.
    /// </summary>
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.FirstPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class LastPageAction201606 : Action201606
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.LastPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class NextPageAction201606 : Action201606
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.NextPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class NextFieldAction201606 : Action201606
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.NextField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class PreviousPageAction201606 : Action201606
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.PreviousPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class PreviousFieldAction201606 : Action201606
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.PreviousField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class FinishAction201606 : Action201606
  {
    /// <summary>
    /// Finish has no members, so what it does is decided by whatever handles
    /// ActionKind201606.Finish.
    /// </summary>
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.Finish; }
    }
  }

  // Field name actions

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class GotoFieldAction201606 : Action201606, IHasFieldName
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.GotoField; }
    }

    /// <summary>
    /// FieldName stays null when its element is absent.
    /// </summary>
    [DataMember]
    public string FieldName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class GotoBlockFieldAction201606 : Action201606, IHasFieldName
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.GotoBlockField; }
    }

    [DataMember]
    public string FieldName { get; set; }
  }

  // Goto group actions

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class GotoGroupAction201606 : Action201606, IGotoGroupAction
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.GotoGroup; }
    }

    /// <summary>
    /// GroupName stays null when its element is absent.
    /// </summary>
    [DataMember]
    public string GroupName { get; set; }
  }

  // GotoUri action

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/06")]
  public class GotoUriAction201606 : Action201606, IGotoUriAction, IHasArguments
  {
    public override ActionKind201606 Kind
    {
      get { return ActionKind201606.GotoUri; }
    }

    /// <summary>
    /// Uri is not parsed or checked here.
    /// </summary>
    [DataMember]
    public string Uri { get; set; }

    /// <summary>
    /// Arguments is null when its element is missing from the input.
    /// </summary>
    [DataMember]
    public string[] Arguments { get; set; }
  }
}
