/*
 * Defines the 2015/11 generation of actions, each deriving from Action201511 under its own data
 * contract namespace. Every class reports one fixed ActionKind201511 value, so the class that is
 * deserialized selects the action. It includes a parameterless Finish action. Its URI action also
 * carries an Arguments array exposed through IHasArguments. The field, group and print actions
 * keep their usual members and interfaces.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  // Empty actions 2015.11

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class FirstPageAction201511 : Action201511
  {
    /// <summary>
    /// Each parameterless class here is distinguished from its siblings only by this Kind value and
    /// by its contract name.
    /// </summary>
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.FirstPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class LastPageAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.LastPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class NextPageAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.NextPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class NextFieldAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.NextField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class PreviousPageAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.PreviousPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class PreviousFieldAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.PreviousField; }
    }
  }

  /// <summary>
  /// Finish carries no data, so what it does is decided entirely by the code that handles
  /// ActionKind201511.Finish.
  /// </summary>
  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class FinishAction201511 : Action201511
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.Finish; }
    }
  }

  // Field name actions 2015.11

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class GotoFieldAction201511 : Action201511, IHasFieldName
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.GotoField; }
    }

    /// <summary>
    /// FieldName is left null when its element is absent from the input.
    /// </summary>
    [DataMember]
    public string FieldName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class GotoBlockFieldAction201511 : Action201511, IHasFieldName
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.GotoBlockField; }
    }

    [DataMember]
    public string FieldName { get; set; }
  }

  // Goto group actions 2015.11

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class GotoGroupAction201511 : Action201511, IGotoGroupAction
  {
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.GotoGroup; }
    }

    /// <summary>
    /// GroupName is a plain string reached through IGotoGroupAction; an absent element leaves it
    /// null.
    /// </summary>
    [DataMember]
    public string GroupName { get; set; }
  }

  // GotoUri action 2015.11

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class GotoUriAction201511 : Action201511, IGotoUriAction, IHasArguments
  {
    /// <summary>
    /// This class implements both IGotoUriAction and IHasArguments, so it can be handled either as
    /// a URI action or as an action with arguments.
    /// </summary>
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.GotoUri; }
    }

    [DataMember]
    public string Uri { get; set; }

    /// <summary>
    /// Arguments is stored exactly as it is deserialized; an absent element leaves it null rather
    /// than an empty array.
    /// </summary>
    [DataMember]
    public string[] Arguments { get; set; }
  }

  // Print action 2015.11

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/11")]
  public class PrintAction201511 : Action201511, IPrintAction
  {
    /// <summary>
    /// This class implements IPrintAction with the same members as the print action of the 2015/06
    /// contract, but under the 2015/11 namespace.
    /// </summary>
    public override ActionKind201511 Kind
    {
      get { return ActionKind201511.Print; }
    }

    /// <summary>
    /// With no Order set, these members are serialized alphabetically, not in the order they are
    /// declared here.
    /// </summary>
    [DataMember]
    public string LayoutSetGroup { get; set; }
    [DataMember]
    public string LayoutSet { get; set; }
    [DataMember]
    public string Language { get; set; }
    [DataMember]
    public string Style { get; set; }
    [DataMember]
    public string DataEntrySettings { get; set; }

    [DataMember]
    public PaperOrientation Orientation { get; set; }
    [DataMember]
    public PaperSize PaperSize { get; set; }
    /// <summary>
    /// The Include switches become false when their elements are missing.
    /// </summary>
    [DataMember]
    public bool IncludeKeyParallel { get; set; }
    [DataMember]
    public bool IncludeMainParallel { get; set; }
    [DataMember]
    public bool IncludeParallels { get; set; }
    [DataMember]
    public bool IncludeCurrentParallel { get; set; }
    [DataMember]
    public PageRange PageRange { get; set; }

    /// <summary>
    /// A missing OutputFileName or SuccessMessageKey element leaves that property null.
    /// </summary>
    [DataMember]
    public string OutputFileName { get; set; }
    [DataMember]
    public string SuccessMessageKey { get; set; }
  }
}
