/*
 * Defines the serializable navigation and print actions for two contract generations: one set
 * derives from Action5 under the 2014/12 namespace, the other from Action6 under 2015/06. Each
 * class fixes its Kind to a single enum value, so the concrete class the serializer creates
 * decides which action a consumer sees. Classes without parameters carry nothing but that Kind.
 * The goto classes add a field name, group name or URI, and the print class adds a full set of
 * print options. The shared interfaces let code read those parameters without knowing which
 * generation produced the action.
 */
using System;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
  // Empty actions 5

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class FirstPageAction5 : Action5
  {
    /// <summary>
    /// Kind is a computed override with no backing data, so its value comes from the class itself
    /// and not from any element in the serialized payload.
    /// </summary>
    public override ActionKind5 Kind
    {
      get { return ActionKind5.FirstPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class LastPageAction5 : Action5
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.LastPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class NextPageAction5 : Action5
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.NextPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class NextFieldAction5 : Action5
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.NextField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class PreviousPageAction5 : Action5
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.PreviousPage; }
    }
  }



  // Field name actions 5

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class GotoFieldAction5 : Action5, IHasFieldName
  {
    /// <summary>
    /// GotoField and GotoBlockField have the same shape, a single FieldName, and differ only in the
    /// Kind they report.
    /// </summary>
    public override ActionKind5 Kind
    {
      get { return ActionKind5.GotoField; }
    }

    /// <summary>
    /// The serializer treats FieldName as optional: if its element is absent from the input, it
    /// stays null.
    /// </summary>
    [DataMember]
    public string FieldName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class GotoBlockFieldAction5 : Action5, IHasFieldName
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.GotoBlockField; }
    }

    [DataMember]
    public string FieldName { get; set; }
  }



  // Empty actions 6

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class FirstPageAction6 : Action6
  {
    /// <summary>
    /// The 2015/06 set repeats the 2014/12 navigation kinds but reports them as ActionKind6 values,
    /// which are a separate enum type from ActionKind5.
    /// </summary>
    public override ActionKind6 Kind
    {
      get { return ActionKind6.FirstPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class LastPageAction6 : Action6
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.LastPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class NextPageAction6 : Action6
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.NextPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class NextFieldAction6 : Action6
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.NextField; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class PreviousPageAction6 : Action6
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.PreviousPage; }
    }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class PreviousFieldAction : Action6
  {
    /// <summary>
    /// PreviousFieldAction has no version suffix, yet it derives from Action6 and belongs to the
    /// 2015/06 contract; its data contract name is the bare class name.
    /// </summary>
    public override ActionKind6 Kind
    {
      get { return ActionKind6.PreviousField; }
    }
  }




  // Field name actions 6

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class GotoFieldAction6 : Action6, IHasFieldName
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.GotoField; }
    }

    [DataMember]
    public string FieldName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class GotoBlockFieldAction6 : Action6, IHasFieldName
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.GotoBlockField; }
    }

    [DataMember]
    public string FieldName { get; set; }
  }

  // Goto group actions

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class GotoGroupAction5 : Action5, IGotoGroupAction
  {
    /// <summary>
    /// The group action exists in both generations, each under its own namespace, and both expose
    /// GroupName through IGotoGroupAction.
    /// </summary>
    public override ActionKind5 Kind
    {
      get { return ActionKind5.GotoGroup; }
    }

    [DataMember]
    public string GroupName { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class GotoGroupAction6 : Action6, IGotoGroupAction
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.GotoGroup; }
    }

    [DataMember]
    public string GroupName { get; set; }
  }

  // GotoUri action

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2014/12")]
  public class GotoUriAction5 : Action5, IGotoUriAction
  {
    public override ActionKind5 Kind
    {
      get { return ActionKind5.GotoUri; }
    }

    /// <summary>
    /// Uri is kept as a plain string; nothing here parses or checks it.
    /// </summary>
    [DataMember]
    public string Uri { get; set; }
  }

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class GotoUriAction6 : Action6, IGotoUriAction
  {
    public override ActionKind6 Kind
    {
      get { return ActionKind6.GotoUri; }
    }

    [DataMember]
    public string Uri { get; set; }
  }



  // Print action

  [DataContract(Namespace = "http://www.survey-runtime.example/common/2015/06")]
  public class PrintAction : Action6, IPrintAction
  {
    /// <summary>
    /// Like PreviousFieldAction, PrintAction has no suffix but belongs to the 2015/06 contract
    /// through Action6.
    /// </summary>
    public override ActionKind6 Kind
    {
      get { return ActionKind6.Print; }
    }

    /// <summary>
    /// No Order is given, so the serializer writes these members alphabetically rather than in
    /// declaration order, and reordering the properties here does not change the output.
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
    /// The four Include switches default to false when their elements are missing from the input.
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
    /// If OutputFileName or SuccessMessageKey is missing from the input, that property is left
    /// null.
    /// </summary>
    [DataMember]
    public string OutputFileName { get; set; }
    [DataMember]
    public string SuccessMessageKey { get; set; }
  }
}
