/*
 * Defines versioned serialization contracts for several data-entry controls: a special-answer
 * radio button, a language selector, abstract bases for clickable action and URI controls, and
 * hyperlinks. Each schema revision has its own class, with its own DataContract namespace, derived
 * from the matching revision of the base control. DataContractSerializer therefore reads and
 * writes each revision as a separate type. Every concrete class reports a fixed Kind value from
 * its revision's control-kind enum instead of storing one. The action bases expose their OnClick
 * handler through GetOnClick as IHasGetActions, so callers can read actions without knowing the
 * handler revision. The URI and hyperlink classes add URI, text and font data on top of that
 * chain.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
	/// <summary>
	/// Adds no data of its own; it only pins Kind so that a control read under this namespace
	/// identifies itself as a special-answer radio button.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public class SpecialAnswerRadioButton8 : SpecialAnswerControl8, ISpecialAnswerRadioButtonExplicit
	{
		/// <summary>
		/// Computed from the type and read-only, with no DataMember attribute on this override, so
		/// the value comes from the class and not from the serialized stream.
		/// </summary>
		public override ControlKind8 Kind
		  {
			 get { return ControlKind8.SpecialAnswerRadioButton; }
		  }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class SpecialAnswerRadioButton201511 : SpecialAnswerControl201511, ISpecialAnswerRadioButtonExplicit
	{
		public override ControlKind201511 Kind
		  {
			 get { return ControlKind201511.SpecialAnswerRadioButton; }
		  }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class SpecialAnswerRadioButton201603 : SpecialAnswerControl201603, ISpecialAnswerRadioButtonExplicit
	{
		public override ControlKind201603 Kind
		  {
			 get { return ControlKind201603.SpecialAnswerRadioButton; }
		  }
	 }

	/// <summary>
	/// Unlike the earlier revisions, this one implements ISpecialAnswerRadioButton instead of the
	/// explicit interface variant.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class SpecialAnswerRadioButton201606 : SpecialAnswerControl201606, ISpecialAnswerRadioButton
	{
		/// <summary>
		/// Marked as a DataMember so the kind is written out with the control.
		/// DataContractSerializer needs a setter on a DataMember property to read it back, so an
		/// empty one is present; whatever value arrives is dropped and the getter keeps returning
		/// the fixed kind.
		/// </summary>
		[DataMember]
		public override ControlKind201606 Kind
		{
		get { return ControlKind201606.SpecialAnswerRadioButton; }
		 set { }
		}
	 }

	/// <summary>
	/// The earliest language selector contract; apart from the pinned Kind it carries only a font.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public class LanguageSelector : BaseControl, ILanguageSelectorExplicit
	{
		[DataMember]
		public override ControlKind Kind
		{
		get { return ControlKind.LanguageSelector; }
		 // Incoming values are discarded, so a round trip always yields
		 // ControlKind.LanguageSelector whatever the stream held.
		 set { }
		}
		/// <summary>
		/// Nothing in this class supplies a default font, so Font stays null unless it is set or
		/// deserialized.
		/// </summary>
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class LanguageSelector2 : BaseControl2, ILanguageSelectorExplicit
	{
		public override ControlKind2 Kind
		  {
			 get { return ControlKind2.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
	public class LanguageSelector3 : BaseControl3, ILanguageSelectorExplicit
	{
		public override ControlKind3 Kind
		  {
			 get { return ControlKind3.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
	public class LanguageSelector4 : BaseControl4, ILanguageSelectorExplicit
	{
		public override ControlKind4 Kind
		  {
			 get { return ControlKind4.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	public class LanguageSelector5 : BaseControl5, ILanguageSelectorExplicit
	{
		/// <summary>
		/// An override must have the same type as the base property, so BaseControl5 and
		/// BaseControl6 also declare Kind as ControlKind4. Changing that enum on either base
		/// requires changing these overrides to match.
		/// </summary>
		public override ControlKind4 Kind
		  {
			 get { return ControlKind4.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	public class LanguageSelector6 : BaseControl6, ILanguageSelectorExplicit
	{
		public override ControlKind4 Kind
		  {
			 get { return ControlKind4.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
	public class LanguageSelector7 : BaseControl7, ILanguageSelectorExplicit
	{
		public override ControlKind5 Kind
		  {
			 get { return ControlKind5.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public class LanguageSelector8 : BaseControl8, ILanguageSelectorExplicit
	{
		public override ControlKind8 Kind
		  {
			 get { return ControlKind8.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public class LanguageSelector201511 : BaseControl201511, ILanguageSelectorExplicit
	{
		public override ControlKind201511 Kind
		  {
			 get { return ControlKind201511.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public class LanguageSelector201603 : BaseControl201603, ILanguageSelectorExplicit
	{
		public override ControlKind201603 Kind
		  {
			 get { return ControlKind201603.LanguageSelector; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
	 }

	/// <summary>
	/// The newest revision adds tab order and a font name next to Font, backed by IHasTabIndex and
	/// IHasFontName. It uses the non-explicit ILanguageSelector interface.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public class LanguageSelector201606 : BaseControl201606, ILanguageSelector, IHasTabIndex, IHasFontName
	{
		[DataMember]
		public override ControlKind201606 Kind
		{
		get { return ControlKind201606.LanguageSelector; }
		 set { }
		}
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
		/// <summary>
		/// A plain int with no range check; it is zero when nothing sets it.
		/// </summary>
		[DataMember]
		public int TabIndex { get; set; }
		/// <summary>
		/// Stored independently of Font; nothing here keeps the two consistent.
		/// </summary>
		[DataMember]
		public string FontName { get; set; }
	 }

	/// <summary>
	/// Root of the action-control chain for the first revision; it holds the click handler and
	/// exposes it through IHasOnClick.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public abstract class ActionsControl : BaseControl, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.EventHandler OnClick { get; set; }
		
		/// <summary>
		/// Returns the handler viewed as IHasGetActions. The result is null when OnClick is null or
		/// its runtime type does not implement that interface.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			// The as-conversion is checked at run time, so a handler that is not an IHasGetActions
			// yields null instead of throwing.
			return (object)OnClick as PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions;
		}
	 }

	/// <summary>
	/// From this revision on, OnClick has a revision-specific handler type that GetOnClick returns
	/// without a cast, so that type must convert implicitly to IHasGetActions.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public abstract class ActionsControl2 : BaseControl2, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick2
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler2 OnClick { get; set; }
		
		/// <summary>
		/// Returns OnClick directly; the result is null when no handler was set or deserialized.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
	public abstract class ActionsControl3 : BaseControl3, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick3
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler3 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
	public abstract class ActionsControl4 : BaseControl4, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick4
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler4 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	/// <summary>
	/// ActionsControl5 and ActionsControl6 reuse ActionsEventHandler4 and IHasOnClick4 from the
	/// previous revision, so the click payload has the same shape across those three revisions.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	public abstract class ActionsControl5 : BaseControl5, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick4
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler4 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	public abstract class ActionsControl6 : BaseControl6, IActionsControlExplicit, PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasOnClick4
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler4 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	/// <summary>
	/// This revision no longer implements an IHasOnClick interface; callers reach the handler only
	/// through GetOnClick or the OnClick property.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
	public abstract class ActionsControl7 : BaseControl7, IActionsControlExplicit
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler5 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public abstract class ActionsControl8 : BaseControl8, IActionsControlExplicit
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler6 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	public abstract class ActionsControl201511 : BaseControl201511, IActionsControlExplicit
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201511 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	public abstract class ActionsControl201603 : BaseControl201603, IActionsControlExplicit
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201603 OnClick { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	/// <summary>
	/// Adds a serialized TabIndex to the action base, so every control derived from this revision
	/// carries one.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	public abstract class ActionsControl201606 : BaseControl201606, IActionsControl, IHasTabIndex
	{
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201606 OnClick { get; set; }
		[DataMember]
		public int TabIndex { get; set; }
		
		public PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnClick()
		{
			return OnClick;
		}
	 }

	/// <summary>
	/// The first-revision URI base stores an alternate text alongside the address; the later
	/// UriControl revisions carry only URI.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public abstract class UriControl : ActionsControl, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText AltText { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public abstract class UriControl2 : ActionsControl2, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/12")]
	public abstract class UriControl3 : ActionsControl3, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/03")]
	public abstract class UriControl4 : ActionsControl4, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/06")]
	public abstract class UriControl5 : ActionsControl5, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/09")]
	public abstract class UriControl6 : ActionsControl6, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2014/12")]
	public abstract class UriControl7 : ActionsControl7, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/06")]
	public abstract class UriControl8 : ActionsControl8, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	/// <summary>
	/// KnownType lets DataContractSerializer accept ImageControl201511 and HyperLink201511
	/// instances where this abstract type is the declared type. Without it, serializing or
	/// deserializing those subtypes through the base fails.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2015/11")]
	[KnownType(typeof(ImageControl201511))]
	[KnownType(typeof(HyperLink201511))]
	public abstract class UriControl201511 : ActionsControl201511, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	/// <summary>
	/// The same known-type registration for this revision; the order of the attributes has no
	/// effect.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/03")]
	[KnownType(typeof(HyperLink201603))]
	[KnownType(typeof(ImageControl201603))]
	public abstract class UriControl201603 : ActionsControl201603, IUriControlExplicit
	{
		[DataMember]
		public string URI { get; set; }
	 }

	[DataContract(Namespace = "http://www.blaise.com/dataentry/2016/06")]
	[KnownType(typeof(ImageControl201606))]
	[KnownType(typeof(HyperLink201606))]
	public abstract class UriControl201606 : ActionsControl201606, IUriControl
	{
		[DataMember]
		public string URI { get; set; }
	 }

	/// <summary>
	/// Hyperlink for the first revision; it keeps its display text in DescriptionText and exposes
	/// that text through GetText.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/03")]
	public class HyperLink : UriControl, IHyperLinkExplicit, IHasDescriptionText
	{
		[DataMember]
		public override ControlKind Kind
		{
		get { return ControlKind.HyperLink; }
		 set { }
		}
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText DescriptionText { get; set; }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
		
		/// <summary>
		/// Supplies DescriptionText as this link's text, so callers that read text through GetText
		/// see the description.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetText()
		{
			return DescriptionText;
		}
	}

	/// <summary>
	/// Second-revision hyperlink: its text is named Text and typed RichText2, and it adds
	/// horizontal text alignment with accessor methods.
	/// </summary>
	[DataContract(Namespace = "http://www.blaise.com/dataentry/2013/09")]
	public class HyperLink2 : UriControl2, IHyperLinkExplicit, IHasRichText2, IHasHorizontalTextAlignment, IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment
	{
		public override ControlKind2 Kind
		  {
			 get { return ControlKind2.HyperLink; }
		  }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText2 Text { get; set; }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font { get; set; }
		[DataMember]
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalTextAlignment { get; set; }
		
		/// <summary>
		/// Wraps the stored, non-nullable alignment in a nullable, so this class never returns
		/// null; if the value was never set, it reports the enum's default value.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment()
		{
			return HorizontalTextAlignment;
		}
		
		/// <summary>
		/// Assigns straight to the serialized property, with no check of the enum value.
		/// </summary>
		public void SetHorizontalTextAlignment(PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment value)
		{
			HorizontalTextAlignment = value;
		}
		/// <summary>
		/// Returns Text as IRichText; the result is null if the text was never set.
		/// </summary>
		public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetText()
		{
			return Text;
		}
	 }

}

#pragma warning restore 1591
