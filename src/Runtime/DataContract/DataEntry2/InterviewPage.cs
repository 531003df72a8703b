/*
 * Describes one interview page as a set of serializable classes, each marked with a contract
 * namespace that a data-contract serializer must match when reading. Every class holds a control,
 * route items, page indexes, field property definitions and datamodel text. Further down the file,
 * classes add computable property definitions and sections, then local rules, then shortcuts, and
 * swap in their own control, route-item, definition and shortcut types. The Get methods let
 * callers read any page through shared interfaces: each returns its typed property upcast or
 * viewed through array covariance, never a copy, so a null property comes back as null.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
  /// <summary>
  /// Implements none of the IHas interfaces, so its route items are reachable only through the
  /// typed RouteItems property, not through a GetRouteItems call.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
  public class InterviewPage : IInterviewPage
  {
    [DataMember]
    public BaseControl Control { get; set; }

    [DataMember]
    public RouteItem[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    /// <summary>
    /// Declared as an interface sequence rather than an array, so whatever enumerable is assigned
    /// is enumerated when the page is serialized; a lazy query would run at that point.
    /// </summary>
    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    /// <summary>
    /// Upcasts the typed control to IBaseControl without copying it.
    /// </summary>
    public IBaseControl GetControl()
    {
      return Control;
    }
  }

  /// <summary>
  /// Adds computable property definitions and sections, and exposes route items and computable
  /// definitions through the IHas interfaces, so code can read these pages without knowing the
  /// concrete class.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
  public class InterviewPage2 : IInterviewPage, IHasComputablePropertyDefinitions, IHasSections, IHasRouteItems2
  {
    [DataMember]
    public BaseControl2 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    /// <summary>
    /// Returns the concrete array as IComputablePropertyDefinition[] through array covariance, so
    /// no copy is made; storing a different implementation into the returned array throws
    /// ArrayTypeMismatchException at run time.
    /// </summary>
    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    /// <summary>
    /// Exposes the RouteItem2 array as IEnumerable&lt;IRouteItem&gt; without copying it.
    /// </summary>
    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  /// <summary>
  /// Matches InterviewPage2 member for member except for the control, which is BaseControl3. The
  /// two pages therefore differ only in the control contract and the namespace.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
  public class InterviewPage3 : IInterviewPage, IHasComputablePropertyDefinitions, IHasSections, IHasRouteItems2
  {
    [DataMember]
    public BaseControl3 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  /// <summary>
  /// Switches to ComputablePropertyDefinition2 and IHasComputablePropertyDefinitions2 while keeping
  /// RouteItem2 route items and the plain field property definitions.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
  public class InterviewPage4 : IInterviewPage, IHasComputablePropertyDefinitions2, IHasSections, IHasRouteItems2
  {
    [DataMember]
    public BaseControl4 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition2[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    /// <summary>
    /// Example: with three ComputablePropertyDefinition2 items, the caller gets the same
    /// three-element array viewed as IComputablePropertyDefinition[], and each element is still a
    /// ComputablePropertyDefinition2.
    /// </summary>
    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }
  }

  /// <summary>
  /// Shares its contract namespace with InterviewPage4; the contract name defaults to the class
  /// name, so the two still form distinct contracts. It adds local rules and implements IHasRules.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
  public class InterviewPage5 : IInterviewPage, IHasComputablePropertyDefinitions2, IHasSections, IHasRouteItems2, IHasRules
  {
    [DataMember]
    public BaseControl5 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition2[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    /// <summary>
    /// The as conversion returns the Rules array itself viewed as IEnumerable&lt;IRule&gt;. When
    /// Rules is null the result is null rather than an exception, so callers must check for null.
    /// </summary>
    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }

  /// <summary>
  /// Moves to ComputablePropertyDefinition3 and IHasComputablePropertyDefinitions3; apart from the
  /// control type, everything else matches InterviewPage5.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
  public class InterviewPage6 : IInterviewPage, IHasComputablePropertyDefinitions3, IHasSections, IHasRouteItems2, IHasRules
  {
    [DataMember]
    public BaseControl6 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition3[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }

  /// <summary>
  /// Moves to ComputablePropertyDefinition4 with IHasComputablePropertyDefinitions4; rules,
  /// sections and RouteItem2 route items carry over from InterviewPage6.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
  public class InterviewPage7 : IInterviewPage, IHasComputablePropertyDefinitions4, IHasSections, IHasRouteItems2, IHasRules
  {
    [DataMember]
    public BaseControl7 Control { get; set; }

    [DataMember]
    public RouteItem2[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition4[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }

  /// <summary>
  /// Changes route items to RouteItem3 with IHasRouteItems3 and uses ComputablePropertyDefinition8
  /// with IHasComputablePropertyDefinitions8. It also adds shortcut definitions exposed through
  /// IHasShortcuts.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
  public class InterviewPage8 : IInterviewPage, IHasComputablePropertyDefinitions8, IHasSections, IHasRouteItems3, IHasRules, IHasShortcuts
  {
    [DataMember]
    public BaseControl8 Control { get; set; }

    [DataMember]
    public RouteItem3[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition8[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    [DataMember]
    public Shortcuts.ShortcutDefinition[] Shortcuts { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    /// <summary>
    /// Returns the ShortcutDefinition array as IEnumerable&lt;IShortcutDefinition&gt; with no copy,
    /// so a null array yields null.
    /// </summary>
    public IEnumerable<Shortcuts.IShortcutDefinition> GetShortcuts()
    {
      return Shortcuts;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }

  /// <summary>
  /// Same members as InterviewPage8, except that the control is BaseControl201511 and route items
  /// are RouteItem201511, a type that Group201511 also derives from and nests.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
  public class InterviewPage201511 : IInterviewPage, IHasComputablePropertyDefinitions8, IHasSections, IHasRouteItems201511, IHasRules, IHasShortcuts
  {
    [DataMember]
    public BaseControl201511 Control { get; set; }

    [DataMember]
    public RouteItem201511[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    [DataMember]
    public IEnumerable<FieldPropertyDefinition> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition8[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    [DataMember]
    public Shortcuts.ShortcutDefinition[] Shortcuts { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    public IEnumerable<Shortcuts.IShortcutDefinition> GetShortcuts()
    {
      return Shortcuts;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }

  /// <summary>
  /// Changes field property definitions to FieldPropertyDefinition201603 and implements
  /// IHasFieldPropertyDefinitions; shortcuts become ShortcutDefinition201603 and route items
  /// RouteItem201603.
  /// </summary>
  [DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
  public class InterviewPage201603 : IInterviewPage, IHasComputablePropertyDefinitions8, IHasSections, IHasRouteItems201603, IHasRules, IHasShortcuts201603, IHasFieldPropertyDefinitions
  {
    [DataMember]
    public BaseControl201603 Control { get; set; }

    [DataMember]
    public RouteItem201603[] RouteItems { get; set; }

    [DataMember]
    public int PageIndex { get; set; }

    [DataMember]
    public int MaxPageIndex { get; set; }

    /// <summary>
    /// Typed from the DataEntry namespace rather than the BasicFieldDefinition one, so this member
    /// no longer shares its element type with the other page classes.
    /// </summary>
    [DataMember]
    public IEnumerable<DataEntry.FieldPropertyDefinition201603> FieldPropertyDefinitions { get; set; }

    [DataMember]
    public string DatamodelText { get; set; }

    [DataMember]
    public ComputablePropertyDefinitions.ComputablePropertyDefinition8[] ComputablePropertyDefinitions { get; set; }

    [DataMember]
    public Section[] Sections { get; set; }

    [DataMember]
    public LocalRules.Rule[] Rules { get; set; }

    [DataMember]
    public Shortcuts.ShortcutDefinition201603[] Shortcuts { get; set; }

    public ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
    {
      return ComputablePropertyDefinitions;
    }

    public IBaseControl GetControl()
    {
      return Control;
    }

    /// <summary>
    /// Still returns shortcuts through the IShortcutDefinition view, which relies on
    /// ShortcutDefinition201603 converting to that interface; the array is handed out as is.
    /// </summary>
    public IEnumerable<Shortcuts.IShortcutDefinition> GetShortcuts()
    {
      return Shortcuts;
    }

    public IEnumerable<IRouteItem> GetRouteItems()
    {
      return RouteItems;
    }

    /// <summary>
    /// Behaves like the other GetRules methods: a page without rules hands back null, not an empty
    /// sequence.
    /// </summary>
    public IEnumerable<LocalRules.IRule> GetRules()
    {
      return Rules as IEnumerable<LocalRules.IRule>;
    }
  }
}
