/*
 * Declares serializable data contracts for an interview data entry exchange: route items,
 * sections, page and stream responses, shortcuts, local rules, and the layout base of controls.
 * Nearly every type is a plain property bag marked for DataContractSerializer. Several parallel
 * families share one shape and differ only in their XML namespace and the concrete types of their
 * members. KnownType attributes on base types tell the serializer which other types may appear
 * where the base is declared. Fixed Kind properties report one value per subclass. The few methods
 * expose concrete members through interfaces, so consumers read every family the same way without
 * knowing which one arrived.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2
{
	/// <summary>
	/// Pairs a role string with rich text. Neither member is required, so an element missing from
	/// the payload leaves that property null after deserialization.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class RichRoleText2
	{
		/// <summary>
		/// No member sets Order, so DataContractSerializer writes members in ordinal alphabetical
		/// order. Here that puts RichText before Role, because 'i' sorts before 'o'.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Role { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText2 RichText { get; set; }
	}

	/// <summary>
	/// The two KnownType attributes let a Group or a RichField instance appear where RouteItem is
	/// declared. The serializer tags such an instance with its type name and restores it on read. A
	/// type not listed here cannot be read through this base unless known types are supplied some
	/// other way.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField))]
	public class RouteItem : IRouteItem
	{
		/// <summary>
		/// This is the only data member. When it is absent from the payload, it is left at its
		/// default.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}
	
	/// <summary>
	/// Same shape as RouteItem, but under another contract namespace and with its own known types,
	/// Group2 and RichField2. Each route item class pairs only with the Group and RichField types
	/// of its own family.
	/// </summary>
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField2))]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group2))]
	public class RouteItem2 : IRouteItem
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}

	/// <summary>
	/// Same pattern for the Group3 and RichField3 family. Only its namespace and known types differ
	/// from RouteItem2.
	/// </summary>
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group3))]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField3))]
	public class RouteItem3 : IRouteItem
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}
	
	/// <summary>
	/// Same pattern for the Group201511 and RichField201511 family.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField201511))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group201511))]
	public class RouteItem201511 : IRouteItem
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}

	/// <summary>
	/// Same pattern for the Group201603 and RichField201603 family.
	/// </summary>
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField201603))]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group201603))]
	public class RouteItem201603 : IRouteItem
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}

	/// <summary>
	/// Same pattern for the Group201606 and RichField201606 family.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(RichField201606))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Group201606))]
	public class RouteItem201606 : IRouteItem
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }
	}

	/// <summary>
	/// Describes one section by name, structure, routing status and two activity flags. IsActive
	/// and CanBeActive are independent members, and nothing in this class ties one to the other.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class Section
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public SectionStructure SectionStructure { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus RouteStatus { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsActive { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool CanBeActive { get; set; }
	}

	/// <summary>
	/// Adds no members. It inherits Page, Parallels and InstrumentSettings from BasePageResponse
	/// and gives them its own contract name. BasePageResponse lists it as a known type, so it can
	/// be sent where the base is declared.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public class StartResponse : PritaNor.Blaise.Runtime.DataContract.DataEntry2.BasePageResponse
	{
	}

	/// <summary>
	/// Carries a byte payload with an output file name and a success message. It also holds the
	/// action result, interview state, page, parallels and settings of a page response. The three
	/// non-serialized members at the end hand out the page, settings and result through interface
	/// types, so code written against IStreamResponse or IPageResponse never needs this concrete
	/// class.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public class StreamResponse : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings3, IHasGetInstrumentSettings, IStreamResponse
	{
		/// <summary>
		/// DataContractSerializer writes a byte array as base64 text. A null array is written as
		/// nil and comes back null.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] StreamData { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string OutputFileName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SuccessMessage { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult Result { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState InterviewState { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public InterviewPage8 Page { get; set; }

		/// <summary>
		/// Uses ParallelInfo2, while BasePageResponse.Parallels uses ParallelInfo, so stream
		/// responses and page responses carry different parallel contracts.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo2[] Parallels { get; set; }

		/// <summary>
		/// Typed as InstrumentSettings3, unlike the InstrumentSettings member of BasePageResponse.
		/// GetInstrumentSettings hides that difference behind IInstrumentSettings.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings3 InstrumentSettings { get; set; }

		/// <summary>
		/// Not a data member, so it is never written. It returns the same Page object viewed as
		/// IInterviewPage, or null when Page is null. The implicit conversion compiles only because
		/// InterviewPage8 implements IInterviewPage.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.IInterviewPage PageItf
		{
			get
			{
					return this.Page;
			}
		}

		/// <summary>
		/// A reference conversion from InstrumentSettings3 to IInstrumentSettings. The caller gets
		/// the same object, and a null setting passes through as null.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.IInstrumentSettings GetInstrumentSettings()
		{
				return this.InstrumentSettings;
		}

		/// <summary>
		/// A method rather than a property, so the serializer ignores it and Result is written only
		/// once, under its own name.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.IActionResult GetResult()
		{
				return this.Result;
		}
	}

	/// <summary>
	/// Matches StreamResponse except for its contract namespace and its page type,
	/// InterviewPage201511. The three accessors behave the same way.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class StreamResponse201511 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings3, IHasGetInstrumentSettings, IStreamResponse
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] StreamData { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string OutputFileName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SuccessMessage { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult Result { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState InterviewState { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public InterviewPage201511 Page { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo2[] Parallels { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings3 InstrumentSettings { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.IInterviewPage PageItf
		{
			get
			{
					return this.Page;
			}
		}

		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.IInstrumentSettings GetInstrumentSettings()
		{
				return this.InstrumentSettings;
		}

		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.IActionResult GetResult()
		{
				return this.Result;
		}
	}

	/// <summary>
	/// Differs from the other stream responses in two places: its page type is InterviewPage201603,
	/// and Result is ActionResult2 instead of ActionResult.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class StreamResponse201603 : IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse, IHasParallels2, IHasInstrumentSettings3, IHasGetInstrumentSettings, IStreamResponse
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] StreamData { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string OutputFileName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SuccessMessage { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.ActionResult2 Result { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.State.InterviewState InterviewState { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public InterviewPage201603 Page { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo2[] Parallels { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings3 InstrumentSettings { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.IInterviewPage PageItf
		{
			get
			{
					return this.Page;
			}
		}

		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.IInstrumentSettings GetInstrumentSettings()
		{
				return this.InstrumentSettings;
		}

		/// <summary>
		/// Returns the ActionResult2 member through IActionResult, so callers treat it like the
		/// Result of the other stream responses.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.ActionResult.IActionResult GetResult()
		{
				return this.Result;
		}
	}

	/// <summary>
	/// Adds no members to InterviewResponse. It gives a response without a page its own contract
	/// name in this namespace.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public class VoidResponse : PritaNor.Blaise.Runtime.DataContract.DataEntry2.InterviewResponse
	{
	}
	
	/// <summary>
	/// Abstract base for responses that carry a page, its parallels and instrument settings.
	/// Because it is abstract, it can never be deserialized as itself. The payload must name
	/// PageResponse or StartResponse, which the known types here permit.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(PageResponse))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(StartResponse))]
	public abstract class BasePageResponse : PritaNor.Blaise.Runtime.DataContract.DataEntry2.InterviewResponse, IPageResponse2, IPageResponse, PritaNor.Blaise.Runtime.DataContract.DataEntry.IInterviewResponse
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.InterviewPage Page { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo[] Parallels { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Instrument.InstrumentSettings InstrumentSettings { get; set; }

		/// <summary>
		/// Serves the IPageResponse consumers that work through IInterviewPage. It is not
		/// serialized, and it gives null when Page is null.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.IInterviewPage PageItf
		{
			get
			{
					return this.Page;
			}
		}
	}
}

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts
{
	/// <summary>
	/// Describes one shortcut: a key with Shift, Ctrl and Alt as three independent booleans, a
	/// gesture, a speech command, and the handler to run. Any mix of modifiers can be expressed,
	/// including none. Nothing here checks which of the trigger members are filled.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public class ShortcutDefinition : IShortcutDefinition
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public ShortcutKind Kind { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Key { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Shift { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Ctrl { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Alt { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Gesture { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SpeechCommand { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler6 OnExecute { get; set; }

		/// <summary>
		/// Returns OnExecute through IHasGetActions, so callers reach the actions without the
		/// concrete handler type. The result is null when no handler was sent.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnExecute()
		{
				return this.OnExecute;
		}
	}

	/// <summary>
	/// Same members as ShortcutDefinition. Only the contract namespace and the handler type,
	/// ActionsEventHandler201511, differ.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class ShortcutDefinition201511 : IShortcutDefinition
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public ShortcutKind Kind { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Key { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Shift { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Ctrl { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Alt { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Gesture { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SpeechCommand { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201511 OnExecute { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnExecute()
		{
				return this.OnExecute;
		}
	}

	/// <summary>
	/// Same members again, with ActionsEventHandler201603 as the handler type.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class ShortcutDefinition201603 : IShortcutDefinition
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public ShortcutKind Kind { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Key { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Shift { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Ctrl { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Alt { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Gesture { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SpeechCommand { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201603 OnExecute { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnExecute()
		{
				return this.OnExecute;
		}
	}

	/// <summary>
	/// Same members again, with ActionsEventHandler201606 as the handler type.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class ShortcutDefinition201606 : IShortcutDefinition
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public ShortcutKind Kind { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Key { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Shift { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Ctrl { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Alt { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Gesture { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SpeechCommand { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201606 OnExecute { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnExecute()
		{
				return this.OnExecute;
		}
	}
}

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules
{
	/// <summary>
	/// A rule that holds a condition expression and two rule lists. The branches are typed as the
	/// abstract Rule, whose known types include ConditionalRule itself, so a branch can nest
	/// further conditional rules to any depth.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	public class ConditionalRule : Rule, IConditionalRule, IRule
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.Expression2 Condition { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public Rule[] ThenBranch { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public Rule[] ElseBranch { get; set; }

		/// <summary>
		/// Returns the Expression2 condition as IExpression, which lets both rule families be read
		/// through IConditionalRule.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.IExpression GetCondition()
		{
				return this.Condition;
		}

		/// <summary>
		/// A null array gives null rather than an empty sequence, so callers must check before
		/// enumerating. Otherwise OfType lazily yields the elements that implement IRule and drops
		/// null entries. Rule itself does not implement IRule, so each element is kept through its
		/// own subclass. For example, the array [FieldAssignment, null, ConditionalRule] yields two
		/// rules.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IRule> GetThenBranch()
		{
				return (this.ThenBranch == null ? null : System.Linq.Enumerable.OfType<IRule>(this.ThenBranch));
		}

		/// <summary>
		/// Works like GetThenBranch. The lazy sequence reads the array captured at call time, so an
		/// element replaced in that array before enumeration is seen, but a new array assigned to
		/// ElseBranch is not.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IRule> GetElseBranch()
		{
				return (this.ElseBranch == null ? null : System.Linq.Enumerable.OfType<IRule>(this.ElseBranch));
		}
	}

	/// <summary>
	/// The conditional rule of the second rules family. It derives from Rule201606 and also reports
	/// its kind through Kind.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class ConditionalRule201606 : PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.Rule201606, IConditionalRule, IRule
	{
		/// <summary>
		/// Fixed to RuleKind.Condition and not a data member. It comes from the runtime type after
		/// deserialization instead of from the payload.
		/// </summary>
		public override PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.RuleKind Kind
		{
			get
			{
					return RuleKind.Condition;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.Expression201606 Condition { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.Rule201606[] ThenBranch { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.Rule201606[] ElseBranch { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.IExpression GetCondition()
		{
				return this.Condition;
		}

		/// <summary>
		/// Relies on array covariance: because Rule201606 implements IRule, a Rule201606[] already
		/// is an IEnumerable&lt;IRule&gt;. The same array comes back unfiltered, so unlike
		/// ConditionalRule, null elements stay in the sequence. A null array still gives null.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IRule> GetThenBranch()
		{
				return (this.ThenBranch as System.Collections.Generic.IEnumerable<IRule>);
		}

		/// <summary>
		/// Same conversion as GetThenBranch. The returned object is the ElseBranch array itself,
		/// not a copy, so writes made through a cast back to the array change this rule.
		/// </summary>
		public System.Collections.Generic.IEnumerable<IRule> GetElseBranch()
		{
				return (this.ElseBranch as System.Collections.Generic.IEnumerable<IRule>);
		}
	}

	/// <summary>
	/// Holds a target, named by FieldName and PropertyName, and the expression in RightHandSide.
	/// This class only carries the data, and no assignment happens here.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	public class FieldAssignment : Rule, IFieldAssignment, IRule
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FieldName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string PropertyName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.Expression2 RightHandSide { get; set; }

		/// <summary>
		/// Exposes the Expression2 right-hand side as IExpression, so IFieldAssignment readers need
		/// not know the expression class.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.IExpression GetRightHandSide()
		{
				return this.RightHandSide;
		}
	}

	/// <summary>
	/// The field assignment of the second rules family. It has the same three data members, but its
	/// expression is Expression201606.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class FieldAssignment201606 : PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.Rule201606, IFieldAssignment, IRule
	{
		/// <summary>
		/// Fixed to RuleKind.FieldAssignment and not serialized, like the Kind of
		/// ConditionalRule201606.
		/// </summary>
		public override PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.RuleKind Kind
		{
			get
			{
					return RuleKind.FieldAssignment;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FieldName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string PropertyName { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.Expression201606 RightHandSide { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Common.Expressions.IExpression GetRightHandSide()
		{
				return this.RightHandSide;
		}
	}

	/// <summary>
	/// Empty abstract root of the first rules family. It does not implement IRule, so IRule comes
	/// from each subclass. The known types let the Rule arrays in ConditionalRule hold
	/// FieldAssignment and ConditionalRule, and any other subclass would need its own entry here.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(FieldAssignment))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalRule))]
	public abstract class Rule
	{
	}

	/// <summary>
	/// Root of the second rules family. It implements IRule itself, which is what lets a
	/// Rule201606[] be returned as IEnumerable&lt;IRule&gt; without filtering.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(FieldAssignment201606))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ConditionalRule201606))]
	public abstract class Rule201606 : IRule
	{
		/// <summary>
		/// Abstract, read-only and not a data member. Every concrete subclass must supply the
		/// value, and it never crosses the wire.
		/// </summary>
		public abstract PritaNor.Blaise.Runtime.DataContract.DataEntry2.LocalRules.RuleKind Kind { get; }
	}
}

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// Adds no data of its own. All layout members come from BaseControl201511, and only Kind is
	/// fixed to AudioControl.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class AudioControl201511 : PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BaseControl201511, IAudioControlExplicit, IAudioControl, IBaseControl, IHasBackgroundDefined, IBaseControlExplicit, IHasGetBackground
	{
		public override PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ControlKind201511 Kind
		{
			get
			{
					return ControlKind201511.AudioControl;
			}
		}
	}

	/// <summary>
	/// Adds the Source and AutoPlay members to the audio control of this family. Its Kind override
	/// is read-only, like the one in AudioControl201511.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class AudioControl201603 : PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BaseControl201603, IAudioControlExplicit, IAudioControl, IBaseControl, IHasBackgroundDefined, IBaseControlExplicit, IHasGetBackground, IHasSource, IHasAutoPlay
	{
		public override PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ControlKind201603 Kind
		{
			get
			{
					return ControlKind201603.AudioControl;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Source { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool AutoPlay { get; set; }
	}

	/// <summary>
	/// Adds URI to the Source and AutoPlay members of the earlier audio control, and makes Kind a
	/// data member, so Kind is written to the payload.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class AudioControl201606 : PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BaseControl201606, IAudioControl, IBaseControl, IHasBackgroundDefined, IHasSource, IHasAutoPlay, IHasURI
	{
		/// <summary>
		/// DataContractSerializer needs a setter on every property marked as a data member, so an
		/// empty one is supplied. On read the incoming value is discarded, and the getter still
		/// reports AudioControl whatever the payload held.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public override PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ControlKind201606 Kind
		{
			get
			{
					return ControlKind201606.AudioControl;
			}
			set
			{						}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Source { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool AutoPlay { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string URI { get; set; }
	}

	// Abstract root of the first control family. It holds grid placement, alignment, size, margin,
	// background, visibility and an ID. The KnownType list names the control types the serializer
	// accepts where BaseControl is declared, so a new control type must be added to it to be read
	// back through this base.
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(UriControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Button))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ActionsControl))]
	[System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(HyperLink))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Panel))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryCheckBox))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressButton))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerButton))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryButton))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Rectangle))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Line))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Ellipse))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Shape))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelTabs))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageSelector))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ControlContainer))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(TextControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerRadioButton))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerCheckBox))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(StringTextBox))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberTextBox))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(DateControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(InputControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(Grid))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ErrorTextControl))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(DropDownList))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryRadioButton))]
	[System.Runtime.Serialization.KnownTypeAttribute(typeof(ResponseControl))]
	public abstract class BaseControl : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBackground
	{
		// Abstract yet marked as a data member, so each subclass must implement both accessors.
		// The serializer writes whatever value the subclass reports.
		[System.Runtime.Serialization.DataMemberAttribute()]
		public abstract PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ControlKind Kind { get; set; }

		// RowIndex, ColumnIndex, RowSpan and ColSpan are plain integers with no range check here.
		// An element absent from the payload leaves zero, so a missing span reads as 0, not 1.
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Int32 RowIndex { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Int32 ColumnIndex { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Int32 RowSpan { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Int32 ColSpan { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalAlignment { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment VerticalAlignment { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Brush Background { get; set; }

		// Height, Width, Margin and Background may be null. The Defined methods below treat null
		// as "not set".
		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Height { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness Margin { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility Visibility { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Width { get; set; }

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string ID { get; set; }

		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.IBrush GetBackground()
		{
				return this.Background;
		}

		// Follows the try pattern. The out parameter always receives the current background, and
		// the result says whether it is non-null. It goes through GetBackground, so both ways of
		// reading the background see the same member.
		public bool BackgroundDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.IBrush brush)
		{
			brush = this.GetBackground();
			return (brush != null);
		}

		// Always returns true, whatever value is stored, including the default left when the
		// element was absent. The misspelled parameter name is part of the method signature.
		public bool HorizontalAlignmentDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment aligment)
		{
			aligment = this.HorizontalAlignment;
			return true;
		}

		// The vertical counterpart of HorizontalAlignmentDefined, and it also always returns true.
		public bool VerticalAlignmentDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment aligment)
		{
			aligment = this.VerticalAlignment;
			return true;
		}

		// Returns true only when Height is non-null. A control sent without a height reports it as
		// undefined, and the out value is null.
		public bool HeightDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit height)
		{
			height = this.Height;
			return (height != null);
		}

		// Same check for Width. A null width returns false and passes null out.
		public bool WidthDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit width)
		{
			width = this.Width;
			return (width != null);
		}

		// Same check for Margin. The out value is the stored Thickness, or null, in which case the
		// result is false.
		public bool MarginDefined(out PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness margin)
		{
			margin = this.Margin;
			return (margin != null);
		}
	}
}
