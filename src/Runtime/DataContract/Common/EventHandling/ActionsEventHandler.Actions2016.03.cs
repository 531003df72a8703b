/*
 * Defines the 2016/03 generation of actions, each deriving from Action201603 under its own
 * namespace and returning one fixed ActionKind201603 value. Beside the navigation, finish, field,
 * group, URI and print actions, it has a parameterless GotoParallelEnd action. Parameters travel
 * only in the DataMember properties. Consumers reach them through IHasFieldName, IGotoGroupAction,
 * IGotoUriAction with IHasArguments, and IPrintAction.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  // Goto parallel end actions 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class GotoParallelEndAction201603 : Action201603
  {
    /// <summary>
    /// GotoParallelEnd names no target; its Kind is the only information it carries.
    /// </summary>
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.GotoParallelEnd; }
    }
  }

  // Empty actions 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class FirstPageAction201603 : Action201603
  {
    /// <summary>
    /// The parameterless classes that follow differ only in the ActionKind201603 value they return.
    /// </summary>
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.FirstPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class LastPageAction201603 : Action201603
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.LastPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class NextPageAction201603 : Action201603
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.NextPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class NextFieldAction201603 : Action201603
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.NextField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class PreviousPageAction201603 : Action201603
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.PreviousPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class PreviousFieldAction201603 : Action201603
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.PreviousField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class FinishAction201603 : Action201603
  {
    /// <summary>
    /// Finish has no members, so handling it depends only on the Kind.
    /// </summary>
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.Finish; }
    }
  }

  // Field name actions 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class GotoFieldAction201603 : Action201603, IHasFieldName
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.GotoField; }
    }

    /// <summary>
    /// FieldName stays null if its element is absent.
    /// </summary>
    [DataMember]
    public string FieldName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class GotoBlockFieldAction201603 : Action201603, IHasFieldName
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.GotoBlockField; }
    }

    /// <summary>
    /// GotoBlockField shares IHasFieldName with GotoField, so code reading through the interface
    /// cannot tell them apart without checking Kind.
    /// </summary>
    [DataMember]
    public string FieldName { get; set; }
  }

  // Goto group actions 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class GotoGroupAction201603 : Action201603, IGotoGroupAction
  {
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.GotoGroup; }
    }

    /// <summary>
    /// GroupName stays null if its element is absent.
    /// </summary>
    [DataMember]
    public string GroupName { get; set; }
  }

  // GotoUri action 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class GotoUriAction201603 : Action201603, IGotoUriAction, IHasArguments
  {
    /// <summary>
    /// This URI action is exposed through both IGotoUriAction and IHasArguments.
    /// </summary>
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.GotoUri; }
    }

    [DataMember]
    public string Uri { get; set; }

    /// <summary>
    /// Arguments keeps whatever array is deserialized; a missing element leaves it null.
    /// </summary>
    [DataMember]
    public string[] Arguments { get; set; }
  }

  // Print action 2016.03

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2016/03")]
  public class PrintAction201603 : Action201603, IPrintAction
  {
    /// <summary>
    /// Same print options as the other print actions, now bound to ActionKind201603.Print and the
    /// 2016/03 namespace.
    /// </summary>
    public override ActionKind201603 Kind
    {
      get { return ActionKind201603.Print; }
    }

    /// <summary>
    /// No Order is set, so the serializer writes these members alphabetically.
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
    /// OutputFileName and SuccessMessageKey are plain strings that stay null when omitted.
    /// </summary>
    [DataMember]
    public string OutputFileName { get; set; }
    [DataMember]
    public string SuccessMessageKey { get; set; }
  }
}
