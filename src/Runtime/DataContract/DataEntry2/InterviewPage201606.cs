/*
 * Describes one interview page as a serializable data contract in the 201606 runtime namespace. It
 * holds the page's root control, route items, page position, rules, shortcuts, sections and
 * property definitions. The getter methods hand the serialized arrays back through interface
 * types, so callers can work against those interfaces instead of the concrete 201606 classes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Common;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Fields;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;
using PritaNor.Blaise.Runtime.DataContract.Rules;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	[DataContract(Namespace = Constants.RuntimeNamespace201606)]
	public class InterviewPage201606 : IInterviewPage, IHasComputablePropertyDefinitions201606, IHasGetComputablePropertyDefinitions, IHasSections, IHasRouteItems201606, IHasGetRouteItems, IHasRules201606, IHasGetRules, IHasShortcuts201606, IHasGetShortcuts, IHasFieldPropertyDefinitions
	{
	[DataMember]
	public BaseControl201606 Control { get; set; }

	[DataMember]
	public RouteItem201606[] RouteItems { get; set; }

	/// <summary>
	/// Neither index property checks its value, and nothing here relates PageIndex to MaxPageIndex.
	/// </summary>
	[DataMember]
	public int PageIndex { get; set; }

	[DataMember]
	public int MaxPageIndex { get; set; }

	[DataMember]
	public IEnumerable<global::PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldPropertyDefinition201603> FieldPropertyDefinitions { get; set; }

	[DataMember]
	public string DatamodelText { get; set; }

	[DataMember]
	public ComputablePropertyDefinition201606[] ComputablePropertyDefinitions { get; set; }

	[DataMember]
	public Section[] Sections { get; set; }
	[DataMember]
	public PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.Rule201606[] Rules { get; set; }

	[DataMember]
	public PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutDefinition201606[] Shortcuts { get; set; }

	/// <summary>
	/// Returns the same array instance, viewed through array covariance as
	/// IComputablePropertyDefinition[]. Storing an element that is not a
	/// ComputablePropertyDefinition201606 into it throws ArrayTypeMismatchException, and a null
	/// property comes back as null.
	/// </summary>
	public PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.IComputablePropertyDefinition[] GetComputablePropertyDefinitions()
	{
		return ComputablePropertyDefinitions;
	}
	public global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IBaseControl GetControl()
	{
		return Control;
	}
	/// <summary>
	/// Shortcuts, RouteItems and Rules are returned unchanged as sequences of their interfaces. A
	/// null array therefore yields null rather than an empty sequence.
	/// </summary>
	public IEnumerable<IShortcutDefinition> GetShortcuts()
	{
		return Shortcuts;
	}
	public IEnumerable<IRouteItem> GetRouteItems()
	{
		return RouteItems;
	}
	public IEnumerable<global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.IRule> GetRules()
	{
		return Rules;
	}
    }
}
