using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Base for every layout control. Most layout properties are created lazily: their names are
	/// keys of BaseControlDefaultPropertyValues, HasProperty reports them before they exist, and
	/// the Get* accessors return the dictionary default without creating them.
	/// </summary>
	public abstract class BaseControl : PropertiesAndEventsObject, IProvideContext, IProvideTypeContext, IProvideStyleElementContext, IHasCustomProperties, IControl, IProvideControlStyleContext
	{
		public const string NameName = "Name";
		public const string RowIndexName = "RowIndex";
		public const string ColumnIndexName = "ColumnIndex";
		public const string RowSpanName = "RowSpan";
		public const string ColSpanName = "ColSpan";
		public const string VisibilityName = "Visibility";
		public const string HorizontalAlignmentName = "HorizontalAlignment";
		public const string VerticalAlignmentName = "VerticalAlignment";
		public const string BackgroundName = "Background";
		public const string MarginName = "Margin";
		public const string WidthName = "Width";
		public const string HeightName = "Height";
		public const string MinWidthName = "MinWidth";
		public const string MinHeightName = "MinHeight";
		public const string MaxWidthName = "MaxWidth";
		public const string MaxHeightName = "MaxHeight";
		public const string EnabledName = "Enabled";
		public const string ScreenReaderTextName = "ScreenReaderText";
		public const string ScreenReaderTextKeyName = "ScreenReaderTextKey";
		public const string ToolTipTextName = "ToolTipText";
		public const string ToolTipFontNameName = "ToolTipFontName";
		public const string ToolTipKeyName = "ToolTipKey";
		public const string CommentName = "Comment";
		public const string ControlName = "Control";
		public const string StretchValueName = "Stretch";
		public const string AutoValueName = "Auto";
		public const string InfiniteValueName = "Infinite";
		public const string CustomPropertiesName = "CustomProperties";
		public const string ControlStyleName = "ControlStyle";

		/// <summary>
		/// In the {0} patterns, string.Format inserts searchString as raw regex text and does not
		/// escape it, so regex metacharacters in a name are read as pattern syntax. Each bracket
		/// class also accepts a literal '|' because '|' has no alternation meaning inside [].
		/// </summary>
		internal const string imageMatchRegex1 = @"(<img.*?src=[""|']?){0}([""|'| |>|/])";
		internal const string imageMatchRegex2 = @"(<img.*?source=[""|']?){0}([""|'| |>|/])";
		internal const string textMatchRegex = @"(<text.*?key=[""|']?){0}([""|'| |>|/])";
		/// <summary>
		/// Matches an opening tag whose whole name is the font definition name, e.g.
		/// "&lt;Title&gt;" for searchString "Title". Group 1 is "&lt;" and group 2 is "&gt;", so a
		/// replacement keeps the brackets.
		/// </summary>
		internal const string fontDefinitionMatchRegex1 = @"(<){0}(>)";
		internal const string fontDefinitionMatchRegex2 = @"(</){0}(>)";
		/// <summary>
		/// The patterns without {0} capture the referenced name in group 2. The lazy (.*?) stops at
		/// the first quote, space, '&gt;', '/' or '|', so src="a.png" yields "a.png".
		/// </summary>
		internal const string imageMatchRegex3 = @"(<img.*?src=[""|']?)(.*?)([""|'| |>|/])";
		internal const string imageMatchRegex4 = @"(<img.*?source=[""|']?)(.*?)([""|'| |>|/])";
		internal const string textMatchRegex2 = @"(<text.*?key=[""|']?)(.*?)([""|'| |>|/])";
		/// <summary>
		/// (\w+) captures one or more word characters: "&lt;b&gt;" yields "b" and
		/// "&lt;Title&gt;" yields "Title"; "&lt;&gt;" does not match.
		/// </summary>
		internal const string fontDefinitionMatchRegex3 = @"(<)(\w+)(>)";
		internal const string fontDefinitionMatchRegex4 = @"(</)(\w+)(>)";
		/// <summary>
		/// The lazy .*? before name= makes each font tag on a line match separately.
		/// </summary>
		internal const string fontDefinitionMatchRegex5 = @"(<font.*?name=[""|']?)(.*?)([""|'| |>|/])";

		private ControlContainer _parent;
		private int _instanceIndex;
		private string _id;
		private ExpressionReferenceCollection _expressionReferences;
		private IProvideTypeContext _typeContextProvider;
		private NamedTypedValueCollection _parameterValues;
		private CustomPropertyDefinitionCollection _customProperties;

		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Every key here must
		/// have a case in CreateProperty with the same default value, because the Get* accessors
		/// read this dictionary while the property is not yet created.
		/// </summary>
		public static Dictionary<string, object> BaseControlDefaultPropertyValues;

		public abstract ControlKind Kind
		{
			get;
		}

		/// <summary>
		/// The OnChanged subscription lets every custom property definition added later become a
		/// real property on this control, and lets a name that is already taken be rejected.
		/// </summary>
		protected BaseControl()
		{
			_expressionReferences = new ExpressionReferenceCollection();
			_parameterValues = new NamedTypedValueCollection();
			_customProperties = new CustomPropertyDefinitionCollection();
			_customProperties.OnChanged += new EventHandler<CustomPropertyDefinitionCollectionChangedEventArgs>(_customProperties_OnChanged);
			// Defaults to false so that ShouldSerializeCanVisibilityChange omits the "cvc"
			// attribute until something sets it.
			CanVisibilityChange = false;
		}

		#region GetTextReferenceCount

		/// <summary>
		/// Gets the text reference count.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// The number of text references
		/// </returns>
		protected int GetTextReferenceCount(
			string s,
			string searchString
		) {
			// An empty searchString gives a pattern that matches <text ... key=> with an empty key
			// only; it does not match every key.
			Regex regex = new Regex(
				string.Format(textMatchRegex, searchString),
				RegexOptions.IgnoreCase
			);
			return regex.Matches(s).Count;
		}
		#endregion

		#region GetTextReferences

		/// <summary>
		/// Gets the text references.
		/// </summary>
		/// <param name="resourceSetName">Name of the resource set.</param>
		/// <param name="resourceElementType">Type of the resource element.</param>
		/// <param name="resourceElementSubType">Sub type of the resource element.</param>
		/// <param name="resourceElementName">Name of the resource element.</param>
		/// <param name="controlName">The name of the control.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="eventName">Name of the event.</param>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="result">The result.</param>
		protected void GetTextReferences(
			string resourceSetName,
			ResourceElementType resourceElementType,
			string resourceElementSubType,
			string resourceElementName,
			string controlName,
			string propertyName,
			string eventName,
			string s,
			string searchString,
			List<ResourceReference> result
		) {
			// A named search records searchString as ItemName for each hit. An empty or null
			// search lists every key found, taking the name from capture group 2.
			if (!string.IsNullOrEmpty(searchString)) {
				Regex regex = new Regex(
					string.Format(textMatchRegex, searchString),
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = searchString;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					// Index is 1-based and continues from entries already in result, so callers
					// that share one list across properties get a running sequence, e.g. 3 entries
					// already there gives 4, 5, ...
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
			else {
				// The regex engine runs in the else branch too, so s must not be null here.
				Regex regex = new Regex(
					textMatchRegex2,
					RegexOptions.IgnoreCase
				);
				MatchCollection matches = regex.Matches(s);
				foreach (Match match in matches) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
		}
		#endregion

		#region ContainsText

		/// <summary>
		/// Contains text.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// true if string searchString is contained, false if not
		/// </returns>
		protected bool ContainsText(
			string s,
			string searchString
		) {
			Regex regex = new Regex(
				string.Format(textMatchRegex, searchString),
				RegexOptions.IgnoreCase
			);
			return regex.IsMatch(s);
		}
		#endregion

		#region ReplaceText

		/// <summary>
		/// Replaces the text.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="replaceString">The replace string.</param>
		/// <returns>
		/// The string replaced
		/// </returns>
		protected string ReplaceText(
			string s,
			string searchString,
			string replaceString
		) {
			Regex regex = new Regex(
				string.Format(textMatchRegex, searchString),
				RegexOptions.IgnoreCase
			);
			// $1 and $2 put back the text around the name, so only the name itself changes: <text
			// key="Old"> becomes <text key="New">.
			return regex.Replace(s, "$1" + replaceString + "$2");
		}
		#endregion

		#region GetImageReferenceCount

		/// <summary>
		/// Gets the image reference count.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// The number of referencing images
		/// </returns>
		protected int GetImageReferenceCount(
			string s,
			string searchString
		) {
			// The src= and source= forms are counted separately and added. A tag that has both
			// attributes naming the same image can therefore count twice.
			int result = 0;
			Regex regex1 = new Regex(
				string.Format(imageMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			result += regex1.Matches(s).Count;
			Regex regex2 = new Regex(
				string.Format(imageMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			result += regex2.Matches(s).Count;
			return result;
		}
		#endregion

		#region GetImageReferences

		/// <summary>
		/// Gets the image references.
		/// </summary>
		/// <param name="resourceSetName">Name of the resource set.</param>
		/// <param name="resourceElementType">Type of the resource element.</param>
		/// <param name="resourceElementSubType">Sub type of the resource element.</param>
		/// <param name="resourceElementName">Name of the resource element.</param>
		/// <param name="controlName">Name of the control.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="eventName">Name of the event.</param>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="result">The result.</param>
		protected void GetImageReferences(
			string resourceSetName,
			ResourceElementType resourceElementType,
			string resourceElementSubType,
			string resourceElementName,
			string controlName,
			string propertyName,
			string eventName,
			string s,
			string searchString,
			List<ResourceReference> result
		) {
			// The src= matches are appended before the source= matches, so Index values group by
			// attribute form rather than by position in s.
			if (!string.IsNullOrEmpty(searchString)) {
				Regex regex1 = new Regex(
					string.Format(imageMatchRegex1, searchString),
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex1.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = searchString;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
				Regex regex2 = new Regex(
					string.Format(imageMatchRegex2, searchString),
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex2.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = searchString;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
			else {
				// An empty search lists every image name from both attribute forms, taking each
				// from group 2.
				Regex regex3 = new Regex(
					imageMatchRegex3,
					RegexOptions.IgnoreCase
				);
				MatchCollection matches1 = regex3.Matches(s);
				foreach (Match match in matches1) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
				Regex regex4 = new Regex(
					imageMatchRegex4,
					RegexOptions.IgnoreCase
				);
				MatchCollection matches2 = regex4.Matches(s);
				foreach (Match match in matches2) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
		}
		#endregion

		#region ContainsImage

		/// <summary>
		/// Contains image.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// true if an image in searchString is contained, false if not
		/// </returns>
		protected bool ContainsImage(
			string s,
			string searchString
		) {
			// Returns at the first pattern that matches, so the source= pattern is built only when
			// no src= form is present.
			Regex regex1 = new Regex(
				string.Format(imageMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			if (regex1.IsMatch(s)) {
				return true;
			}
			Regex regex2 = new Regex(
				string.Format(imageMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			if (regex2.IsMatch(s)) {
				return true;
			}
			return false;
		}
		#endregion

		#region ReplaceImage

		/// <summary>
		/// Replaces the image.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="replaceString">The replace string.</param>
		/// <returns>
		/// The string replaced
		/// </returns>
		protected string ReplaceImage(
			string s,
			string searchString,
			string replaceString
		) {
			Regex regex1 = new Regex(
				string.Format(imageMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			// The src= form is replaced first and its result is fed to the source= pass, so both
			// forms end up renamed in one call.
			s = regex1.Replace(s, "$1" + replaceString + "$2");
			Regex regex2 = new Regex(
				string.Format(imageMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			return regex2.Replace(s, "$1" + replaceString + "$2");
		}
		#endregion

		#region GetFontDefinitionReferenceCount

		/// <summary>
		/// Gets the font definition reference count.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// The number of fonts referenced
		/// </returns>
		protected int GetFontDefinitionReferenceCount(
			string s,
			string searchString
		) {
			// The opening and closing tag forms are counted separately, so a balanced pair
			// "<F>...</F>" counts as 2.
			int result = 0;
			Regex regex1 = new Regex(
				string.Format(fontDefinitionMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			result += regex1.Matches(s).Count;
			Regex regex2 = new Regex(
				string.Format(fontDefinitionMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			result += regex2.Matches(s).Count;
			return result;
		}
		#endregion

		#region GetFontDefinitionReferences

		/// <summary>
		/// Gets the font definition references.
		/// </summary>
		/// <param name="resourceSetName">Name of the resource set.</param>
		/// <param name="resourceElementType">Type of the resource element.</param>
		/// <param name="resourceElementSubType">Sub type of the resource element.</param>
		/// <param name="resourceElementName">Name of the resource element.</param>
		/// <param name="controlName">Name of the control.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="eventName">Name of the event.</param>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="result">The result.</param>
		protected void GetFontDefinitionReferences(
			string resourceSetName,
			ResourceElementType resourceElementType,
			string resourceElementSubType,
			string resourceElementName,
			string controlName,
			string propertyName,
			string eventName,
			string s,
			string searchString,
			List<ResourceReference> result
		) {
			// A named search records every opening tag and then every closing tag of that name,
			// each as its own reference.
			if (!string.IsNullOrEmpty(searchString)) {
				Regex regex1 = new Regex(
					string.Format(fontDefinitionMatchRegex1, searchString),
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex1.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = searchString;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
				Regex regex2 = new Regex(
					string.Format(fontDefinitionMatchRegex2, searchString),
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex2.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = searchString;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
			else {
				// An empty search gathers three groups in turn: opening tags, closing tags, and
				// names given in <font name=...>. The Index
				// order follows those three passes, not the order of the text.
				Regex regex1 = new Regex(
					fontDefinitionMatchRegex3,
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex1.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
				Regex regex2 = new Regex(
					fontDefinitionMatchRegex4,
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex2.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
				Regex regex3 = new Regex(
					fontDefinitionMatchRegex5,
					RegexOptions.IgnoreCase
				);
				foreach (Match match in regex3.Matches(s)) {
					ResourceReference resourceReference = new ResourceReference();
					resourceReference.ItemName = match.Groups[2].Value;
					resourceReference.ResourceSet = resourceSetName;
					resourceReference.ResourceElementType = resourceElementType;
					resourceReference.ResourceElementSubType = resourceElementSubType;
					resourceReference.ResourceElementName = resourceElementName;
					resourceReference.ControlName = controlName;
					resourceReference.PropertyName = propertyName;
					resourceReference.EventName = eventName;
					resourceReference.Index = result.Count + 1;
					result.Add (resourceReference);
				}
			}
		}
		#endregion

		#region ContainsFontDefinition

		/// <summary>
		/// Contains font definition.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <returns>
		/// true if a font defintion should be contained in search string, false if not
		/// </returns>
		protected bool ContainsFontDefinition(
			string s,
			string searchString
		) {
			// Finding a closing tag alone is enough to report the font as used.
			Regex regex1 = new Regex(
				string.Format(fontDefinitionMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			if (regex1.IsMatch(s)) {
				return true;
			}
			Regex regex2 = new Regex(
				string.Format(fontDefinitionMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			if (regex2.IsMatch(s)) {
				return true;
			}
			return false;
		}
		#endregion

		#region ReplaceFontDefinition

		/// <summary>
		/// Replaces the font definition.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="searchString">The search string.</param>
		/// <param name="replaceString">The replace string.</param>
		/// <returns>
		/// The string replaced
		/// </returns>
		protected string ReplaceFontDefinition(
			string s,
			string searchString,
			string replaceString
		) {
			Regex regex1 = new Regex(
				string.Format(fontDefinitionMatchRegex1, searchString),
				RegexOptions.IgnoreCase
			);
			// Opening tags are renamed before closing tags. The second pass runs on the output of
			// the first, so a pair "<A>x</A>" becomes "<B>x</B>".
			s = regex1.Replace(s, "$1" + replaceString + "$2");
			Regex regex2 = new Regex(
				string.Format(fontDefinitionMatchRegex2, searchString),
				RegexOptions.IgnoreCase
			);
			return regex2.Replace(s, "$1" + replaceString + "$2");
		}
		#endregion

		#region GetPropertyHorizontalTextAlignment

		/// <summary>
		/// Gets the horizontal text alignment of a property.
		/// </summary>
		/// <param name="richTextProperty">The rich text property.</param>
		/// <returns>
		/// Returns the horizontal text alignment of a property.
		/// </returns>
		public virtual HorizontalAlignment GetPropertyHorizontalTextAlignment(
			RichTextProperty richTextProperty
		) {
			// Base default for rich text alignment while parsing. Parse passes it to each
			// RichTextProperty, so a subclass overrides it to align its own texts.
			return Types.HorizontalAlignment.Left;
		}
		#endregion

		#region GetControlFontName

		/// <summary>
		/// Gets the control font name.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>
		/// Returns the name of the control font.
		/// </returns>
		public string GetControlFontName(
			string propertyName
		) {
			// The concrete class name serves as the control-level font name. It is never empty, so
			// GetPropertyFontNames always includes it.
			return GetType().Name;
		}
		#endregion

		#region GetRoleTextFontName

		/// <summary>
		/// Gets the role text font name.
		/// </summary>
		/// <param name="propertyName">Propertyname to retrieve role name for</param>
		/// <returns>null if property is not derived from a role</returns>
		public virtual string GetRoleTextFontName(
			string propertyName
		) {
			// Null means no role font. GetPropertyFontNames skips null and empty values, so
			// subclasses may return either one.
			return null;
		}
		#endregion

		#region GetTextPropertyName

		/// <summary>
		/// Gets the name of the text property.
		/// </summary>
		/// <param name="propertyName">Name of the property to retrieve the text property name from.</param>
		/// <returns>
		/// The name of text property
		/// </returns>
		public virtual string GetTextPropertyName(
			string propertyName
		) {
			// Maps the tooltip font property back to the text it formats. Any other name gives an
			// empty string, never null.
			if (propertyName.Equals(BaseControl.ToolTipFontNameName, StringComparison.OrdinalIgnoreCase)) {
				return BaseControl.ToolTipTextName;
			}
			return string.Empty;
		}
		#endregion

		#region GetFontName

		/// <summary>
		/// Gets the name of the font.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="allowExpressions">if set to <c>true</c> if expressions are allowbed, false if not.</param>
		/// <param name="isDefinedByExpression">If the font name is defined by an expression (either by still or conditional).</param>
		/// <returns>
		/// Returns the name of the font.
		/// </returns>
		protected static string GetFontName(
			Property<string> property,
			bool allowExpressions,
			out bool isDefinedByExpression
		) {
			// A value other than a simple value counts as defined by an expression. When
			// expressions are not allowed such a font yields null, so callers drop it rather than
			// use an unevaluated value.
			isDefinedByExpression = !property.HasSimpleValue;
			if (allowExpressions || !isDefinedByExpression) {
				return property.TypedValue;
			}
			else {
				return null;
			}
		}
		#endregion

		#region GetCustomFontName

		/// <summary>
		/// Gets the custom font name.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="allowExpressions">if set to <c>true</c> if expressions are allowbed, false if not.</param>
		/// <param name="isDefinedByExpression">If the font name is defined by an expression (either by still or conditional).</param>
		/// <returns>
		/// The custom font name
		/// </returns>
		public virtual string GetCustomFontName(
			string propertyName,
			bool allowExpressions,
			out bool isDefinedByExpression
		) {
			// Cleared first so that the out value is false for every property other than the
			// tooltip text.
			isDefinedByExpression = false;
			if (propertyName.Equals(BaseControl.ToolTipTextName, StringComparison.OrdinalIgnoreCase)) {
				return GetFontName(ToolTipFontName, allowExpressions, out isDefinedByExpression);
			}
			return null;
		}
				
		/// <summary>
		/// Gets the custom font name property value.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>
		/// Returns custom font name property value if it exists; else null.
		/// </returns>
		public virtual PropertyValue GetCustomFontPropertyValue(
			string propertyName
		) {
			// Only the tooltip text has a custom font at this level. Any other name gives null.
			if (propertyName.Equals(BaseControl.ToolTipTextName, StringComparison.OrdinalIgnoreCase)) {
				return ToolTipFontName.PropertyValue;
			}
			return null;
		}
		#endregion

		#region GetPropertyFontNames

		/// <summary>
		/// Gets the property font names.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="allowExpressions">if set to <c>true</c> [allow expressions].</param>
		/// <param name="isDefinedByExpression">if any of the fonts are defined by an expression (either conditional or still)</param>
		/// <param name="getDefaultFontName">if set to true also gets default font names; otherwise not</param>
		/// <param name="getCustomFontName">if set to true also gets custom font names; otherwise not</param>
		/// <returns>
		/// The list with fonts
		/// </returns>
		public List<string> GetPropertyFontNames(
			string propertyName,
			bool allowExpressions,
			out bool isDefinedByExpression,
			bool getDefaultFontName = false,
			bool getCustomFontName = true
		) {
			// Names are added in a fixed order: default font, control font, role font, then custom
			// font. Empty entries are left out, so list positions are not fixed.
			List<string> result = new List<string>();
			if (getDefaultFontName) {
				result.Add(ResourceDatabase.DefaultFontName);
			}
			string controlFontName = GetControlFontName(propertyName);
			if (!string.IsNullOrEmpty(controlFontName)) {
				result.Add(controlFontName);
			}
			string roleTextFontName = GetRoleTextFontName(propertyName);
			if (!string.IsNullOrEmpty(roleTextFontName)) {
				result.Add(roleTextFontName);
			}
			// Set to false before the custom lookup. If getCustomFontName is false the out value
			// stays false whatever the property holds.
			isDefinedByExpression = false;
			if (getCustomFontName) {
				string customFontname = GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
				if (!string.IsNullOrEmpty(customFontname)) {
					result.Add(customFontname);
				}
			}
			return result;
		}
		#endregion

		#region Parse

		/// <summary>
		/// Parses the specified parser.
		/// </summary>
		/// <param name="parser">The parser.</param>
		/// <param name="allowExpressionFonts">if set to <c>true</c> [allow expression fonts].</param>
		/// <param name="parseCombinedFonts">if set to <c>true</c> [parse combined fonts].</param>
		public virtual void Parse(
			Parser parser,
			bool allowExpressionFonts,
			bool parseCombinedFonts = false
		) {
			// Each rich text property is parsed with this control's alignment and is then
			// re-parented to this control.
			foreach (Property property in Properties) {
				if (property is RichTextProperty) {
					RichTextProperty richTextProperty = property as RichTextProperty;
					richTextProperty.Parse(parser, GetPropertyHorizontalTextAlignment(richTextProperty), null);
					richTextProperty.TypedValue.Parent = this;
				}
			}
			IHasFont hasFont = this as IHasFont;
			if (hasFont != null) {
				// Fonts that already carry a combined font name are skipped unless
				// parseCombinedFonts forces them to be parsed again.
				if (parseCombinedFonts || !hasFont.FontName.HasCombinedFontName) {
					ParseFontProperty(parser, hasFont.FontName, allowExpressionFonts, "Text");
				}
			}
			// Font names set by SetControlPropertyAction inside event handlers are resolved too,
			// including both branches of conditional actions.
			foreach (Actions.EventHandler eventHandler in Events) {
				ActionsEventHandler evHandler = eventHandler as ActionsEventHandler;
				if (evHandler != null) {
					Parse(parser, allowExpressionFonts, evHandler.Actions);
				}
			}
			foreach (CustomPropertyDefinition customProperty in CustomProperties) {
				if (customProperty.Kind == CustomPropertyKind.Font) {
					FontNameProperty fontProperty = customProperty.Property as FontNameProperty;
					if (fontProperty != null) {
						if (parseCombinedFonts || !fontProperty.HasCombinedFontName) {
							ParseFontProperty(parser, fontProperty, allowExpressionFonts, string.Empty);
						}
					}
				}
			}
			if (ToolTipDefinition != null) {
				// IsParsed guards against parsing the same tooltip text twice when
				// ToolTipDefinition is shared with ToolTipText.
				if (!ToolTipDefinition.IsParsed) {
					ToolTipDefinition.Parse(parser, null, Types.HorizontalAlignment.Left);
				}
			}
			// The tooltip font is resolved only when a tooltip definition exists, because
			// UsesToolTipFont depends on ToolTipDefinition.
			if (UsesToolTipFont) {
				if (parseCombinedFonts || !ToolTipFontName.HasCombinedFontName) {
					ParseFontProperty(parser, ToolTipFontName, allowExpressionFonts, ToolTipTextName);
				}
			}
		}
				
		/// <summary>
		/// Simplifies this instance.
		/// </summary>
		public virtual void Simplify() {
			// Recurses only into rich text properties and the tooltip definition; other property
			// kinds are left unchanged.
			foreach (Property property in Properties) {
				if (property is RichTextProperty) {
					(property as RichTextProperty).Simplify();
				}
			}
			if (ToolTipDefinition != null) {
				ToolTipDefinition.Simplify();
			}
		}

		/// <summary>
		/// Gets a value indicating whether [uses tool tip font].
		/// </summary>
		/// <value>
		///   <c>true</c> if [uses tool tip font]; otherwise, <c>false</c>.
		/// </value>
		protected internal virtual bool UsesToolTipFont {
			get {
				// True only after ToolTipDefinition has been set, for example by
				// SetLiteralToolTipDefinition or SetToolTipDefinitionFromExpression.
				return ToolTipDefinition != null;
			}
		}

		/// <summary>
		/// Sets the tool tip definition from expression.
		/// </summary>
		protected void SetToolTipDefinitionFromExpression() {
			// Takes the text when it has been parsed, or when it is an expression with some text.
			// An expression with no text leaves ToolTipDefinition unchanged.
			if (ToolTipText.TypedValue.IsParsed || (ToolTipText.UseExpression && !ToolTipText.TypedValue.HasNoText)) {
				ToolTipDefinition = ToolTipText.TypedValue;
			}
		}

		internal void ParseFontProperty(
			Parser parser,
			FontNameProperty property,
			bool allowExpressionFonts,
			string propertyName
		) {
			bool isDefinedByExpression;
			// Builds the inherited font chain without the default font and without the custom
			// font; the property's own value is appended later, per branch.
			List<string> fontNames = GetPropertyFontNames(propertyName, allowExpressionFonts, out isDefinedByExpression, false, false);
			if (allowExpressionFonts || !isDefinedByExpression) {
				ParseFontPropertyValue(parser, fontNames, property.PropertyValue);
			}
		}

		internal void ParseFontPropertyValue(
			Parser parser,
			List<string> fontNames,
			PropertyValue fontValue
		) {
			// Conditional values are walked depth first, so each Then and Else leaf resolves its
			// own font from the same base chain.
			ConditionalPropertyValue conditionalValue = fontValue as ConditionalPropertyValue;
			if (conditionalValue != null) {
				ParseFontPropertyValue(parser, fontNames, conditionalValue.ThenValue);
				ParseFontPropertyValue(parser, fontNames, conditionalValue.ElseValue);
			}
			else {
				SimpleFontNamePropertyValue simpleValue = fontValue as SimpleFontNamePropertyValue;
				if (simpleValue != null) {
					// A leaf whose FontDefinition is already set is skipped. ResetIsParsed clears
					// it when the font must be resolved again.
					if (simpleValue.FontDefinition == null) {
					 	string fontName = simpleValue.TypedValue;
						// The count is saved so the leaf's own name can be removed after the
						// lookup. Without that removal, a second leaf would inherit the first
						// leaf's name, e.g. base [Ctl] + "A" would become [Ctl, A, B] for the next
						// leaf instead of [Ctl, B].
						int fontNamesCount = fontNames.Count;
						if (!string.IsNullOrEmpty(fontName)) {
							fontNames.Add(simpleValue.TypedValue);
						}
						// The leaf's own name, when present, sits last in the list passed to
						// GetFont.
						simpleValue.FontDefinition = parser.GetFont(fontNames);
						if (fontNames.Count > fontNamesCount) {
							fontNames.RemoveAt(fontNamesCount);
						}
					}
				}
			}
		}

		private void Parse(
			Parser parser,
			bool allowExpressionFonts,
			ActionCollection actions
		) {
			// A null action collection, such as an empty branch, is allowed and ignored.
			if (actions != null) {
				foreach (Actions.Action action in actions) {
					switch (action.Kind) {
						// Conditional actions are searched in both branches, however deeply they
						// are nested.
						case ActionKind.Conditional: {
							ConditionalAction conditionalAction = action as ConditionalAction;
							// The cast result is used without a null check, so every action of
							// kind Conditional must be a ConditionalAction.
							Parse(parser, allowExpressionFonts, conditionalAction.ThenBranch.TypedValue);
							Parse(parser, allowExpressionFonts, conditionalAction.ElseBranch.TypedValue);
							break;
						}
						case ActionKind.SetControlProperty: {
							SetControlPropertyAction setControlPropertyAction = action as SetControlPropertyAction;
							if (setControlPropertyAction.ValueProperty != null) {
								FontNameProperty valueProperty = setControlPropertyAction.ValueProperty as FontNameProperty;
								if (valueProperty != null) {
									ParseFontProperty(parser, valueProperty, allowExpressionFonts, string.Empty);
								}
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets the is parsed property or properties.
		/// </summary>
		public virtual void ResetIsParsed() {
			// Undoes what Parse resolves: rich text parse state, resolved font definitions
			// (including conditional branches), fonts in event actions and the tooltip definition.
			// Custom font properties are covered because they are entries in Properties.
			foreach (Property property in Properties) {
				if (property is RichTextProperty) {
					(property as RichTextProperty).ResetIsParsed();
				}
				else if (property is FontNameProperty) {
					ResetIsParsed(property.PropertyValue);
				}
			}
			foreach (Actions.EventHandler eventHandler in Events) {
				ActionsEventHandler evHandler = eventHandler as ActionsEventHandler;
				if (evHandler != null) {
					ResetIsParsed(evHandler.Actions);
				}
			}
			if (ToolTipDefinition != null) {
				ToolTipDefinition.ResetIsParsed();
			}
		}

		internal void ResetIsParsed(
			PropertyValue fontValue
		) {
			// Walks conditional branches the same way as ParseFontPropertyValue so that every leaf
			// it resolved is reset.
			ConditionalPropertyValue conditionalValue = fontValue as ConditionalPropertyValue;
			if (conditionalValue != null) {
				ResetIsParsed(conditionalValue.ThenValue);
				ResetIsParsed(conditionalValue.ElseValue);
			}
			else {
				SimpleFontNamePropertyValue simpleValue = fontValue as SimpleFontNamePropertyValue;
				if (simpleValue != null) {
					simpleValue.ResetIsParsed();
				}
			}
		}

		private void ResetIsParsed(
			ActionCollection actions
		) {
			if (actions != null) {
				foreach (Actions.Action action in actions) {
					switch (action.Kind) {
						case ActionKind.Conditional: {
							ConditionalAction conditionalAction = action as ConditionalAction;
							ResetIsParsed(conditionalAction.ThenBranch.TypedValue);
							ResetIsParsed(conditionalAction.ElseBranch.TypedValue);
							break;
						}
						case ActionKind.SetControlProperty: {
							SetControlPropertyAction setControlPropertyAction = action as SetControlPropertyAction;
							if (setControlPropertyAction.ValueProperty != null) {
								FontNameProperty valueProperty = setControlPropertyAction.ValueProperty as FontNameProperty;
								if (valueProperty != null) {
									ResetIsParsed(valueProperty.PropertyValue);
								}
							}
							break;
						}
					}
				}
			}
		}
		#endregion
		#region InitializeDefinition

		/// <summary>
		/// Initializes the definition.
		/// </summary>
		public virtual void InitializeDefinition() {
		}

		/// <summary>
		/// Finalizes the definition.
		/// </summary>
		public virtual void FinalizeDefinition() {
		}
		#endregion
		#region AddSystemtexts

		/// <summary>
		/// Adds the system texts of this specifications
		/// </summary>
		/// <param name="texts">The texts.</param>
		public virtual void AddSystemtexts(
			IList<ISystemText> texts
		) {
			foreach (Property property in Properties) {
				if (property is RichTextProperty) {
					(property as RichTextProperty).AddSystemtexts (texts);
				}
			}

			// Only string custom properties that have no system text of their own are added, so a
			// text that is already assigned is not listed twice.
			foreach (CustomPropertyDefinition customProperty in this.CustomProperties) {
				if ((customProperty.Kind == CustomPropertyKind.String)
				    && string.IsNullOrEmpty(customProperty.SystemText)) {
					texts.Add(customProperty);
				}
			}
			// Screen reader text is listed before tooltip text. Either one is left out when it is
			// null.
			if (ScreenReaderSystemText != null) {
				texts.Add(ScreenReaderSystemText);
			}
			if (ToolTipSystemText != null) {
				texts.Add(ToolTipSystemText);
			}
		}
		#endregion

		internal void SetCurrentable(Property property) {
			// Marked currentable before SetCurrent is called.
			property.IsCurrentable = true;
			property.SetCurrent();
		}

		#region ExpressionReferences

		/// <summary>
		/// Gets the expression references.
		/// </summary>
		/// <value>
		/// The expression references.
		/// </value>
		[XmlArrayItem(typeof(FieldPropertyExpressionReference))]
		[XmlArrayItem(typeof(StateExpressionReference))]
		[XmlArrayItem(typeof(OtherSpecifyGroupExpressionReference))]
		[XmlArrayItem(typeof(RowGroupExpressionReference))]
		[XmlArrayItem(typeof(TableGroupExpressionReference))]
		[XmlArrayItem(typeof(FieldExpressionReference))]
		[XmlArrayItem(typeof(CategoryExpressionReference))]
		[XmlArrayItem(typeof(SpecialAnswerExpressionReference))]
		[XmlArrayItem(typeof(SectionExpressionReference))]
		[XmlArrayItem(typeof(FieldPropertyCategoryExpressionReference))]
		[XmlArrayItem("UnknownReference", typeof(ExpressionReference))]
		[XmlArrayItem(typeof(DatamodelExpressionReference))]
		[XmlArrayItem(typeof(SectionGroupExpressionReference))]
		[XmlArrayItem(typeof(ServerVariablesExpressionReference))]
		[XmlArrayItem(typeof(LanguageExpressionReference))]
		[XmlArrayItem(typeof(ParallelExpressionReference))]
		[XmlArrayItem(typeof(MappedFieldExpressionReference))]
		[XmlArrayItem(typeof(PageExpressionReference))]
		public ExpressionReferenceCollection ExpressionReferences {
			get {
				return _expressionReferences;
			}
		}

		public bool ShouldSerializeExpressionReferences() {
			// References created by a template are not written out. The collection is omitted when
			// those are its only entries.
			return ExpressionReferences.Count(r => !r.IsCreatedByTemplate) > 0;
		}
		#endregion
		#region ContextProvider

		internal IProvideStyleElementContext ContextProvider {
			get {
				// Null when the type context provider does not also provide style element
				// contexts.
				return TypeContextProvider as IProvideStyleElementContext;
			}
		}
		#endregion
		#region TypeContextProvider

		/// <summary>
		/// Gets or sets the type context provider.
		/// </summary>
		/// <value>
		/// The type context provider.
		/// </value>
		[XmlIgnore()]
		public IProvideTypeContext TypeContextProvider {
			get {
				// An explicitly set provider takes precedence over the parent container. Setting
				// it to null falls back to the parent again.
				if (_typeContextProvider != null) {
					return _typeContextProvider;
				}
				else {
					return _parent;
				}
			}
			set {
				_typeContextProvider = value;
			}
		}
		#endregion
		#region ParameterValues

		/// <summary>
		/// Gets the parameter values.
		/// </summary>
		/// <value>
		/// The parameter values.
		/// </value>
		public NamedTypedValueCollection ParameterValues {
			get {
				return _parameterValues;
			}
		}

		public bool ShouldSerializeParameterValues() {
			return ParameterValues.Count > 0;
		}
		#endregion
		#region GetHelp

		/// <summary>
		/// GetHelpTopic();
		/// </summary>
		/// <returns>
		/// Returns help topic value;
		/// </returns>
		public static string GetHelpTopic(ControlKind kind) {
			// Kinds that are not listed, and FieldColumnHeaderArea, fall back to the general
			// design surface topic.
			switch (kind) {
				case ControlKind.Button:
					return "TDUsingButtonLayoutObject.htm";
				case ControlKind.CategoryArea:
					return "TDUsingCategoryArea.htm";
				case ControlKind.CategoryCheckBox:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.CategoryRadioButton:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.Grid:
					return "TDUsingGridLayoutPanel.htm";
				case ControlKind.GridCell:
					return "TDUsingGridLayoutPanel.htm";
				case ControlKind.ClassificationControl:
					return "TDUsingClassificationControl.htm";
				case ControlKind.DateControl:
					return "TDUsingDateControl.htm";
				case ControlKind.DropDownList:
					return "TDUsingDropDownList.htm";
				case ControlKind.FieldArea:
					return "TDUsingFieldArea.htm";
				case ControlKind.LookupControl:
					return "TDUsingLookupControl.htm";
				case ControlKind.NumberTextBox:
					return "TDUsingNumberTextControl.htm";
				case ControlKind.StringTextBox:
					return "TDUsingStringTextControl.htm";
				case ControlKind.TimeControl:
					return "TDUsingTimeControl.htm";
				case ControlKind.Panel:
					return "TDUsingPanelObject.htm";
				case ControlKind.SpecialAnswerCheckBox:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.SpecialAnswerRadioButton:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.SpecialAnswerButton:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.SuppressButton:
					return "TDUsingSuppressButton.htm";
				case ControlKind.Label:
					return "TDUsingLabelObject.htm";
				case ControlKind.ImageControl:
					return "TDUsingImageLayoutObject.htm";
				case ControlKind.AudioControl:
					return "TDUsingImageLayoutObject.htm";
				case ControlKind.VideoControl:
					return "TDUsingImageLayoutObject.htm";
				case ControlKind.Hyperlink:
					return "TDUsingHyperlinkControl.htm";
				case ControlKind.Ellipse:
					return "TDUsingEllipseLayoutObject.htm";
				case ControlKind.Rectangle:
					return "TDUsingRectangleLayoutObject.htm";
				case ControlKind.ParallelTabs:
					return "TDUsingParallelTab.htm";
				case ControlKind.LanguageSelector:
					return "TDUsingLanguageSelector.htm";
				case ControlKind.DataValueArea:
					return "TDUsingDataValueArea.htm";
				case ControlKind.ContentArea:
					return "TDUsingContentAreaObject.htm";
				case ControlKind.ResponseValueArea:
					return "TDUsingResponseValueArea.htm";
				case ControlKind.AnswerListArea:
					return "TDUsingAnswerListArea.htm";
				case ControlKind.SpecialAnswersArea:
					return "TDUsingSpecialAnswerArea.htm";
				case ControlKind.TableRowsArea:
					return "TDUsingTableRowsArea.htm";
				case ControlKind.ColumnHeadersArea:
					return "TDUsingColumnHeadersArea.htm";
				case ControlKind.RowHeadersArea:
					return "TDUsingRowHeadersArea.htm";
				case ControlKind.Menu:
					return "TDUsingMenuControl.htm";
				case ControlKind.DatamodelText:
					return "TDUsingDatamodelText.htm";
				case ControlKind.PageIndex:
					return "TDUsingPageNumberObject.htm";
				case ControlKind.FieldText:
					return "TDUsingFieldTextControl.htm";
				case ControlKind.ErrorText:
					return "TDUsingErrorTextControl.htm";
				case ControlKind.GroupText:
					return "TDUsingGroupTextControl.htm";
				case ControlKind.CategoryText:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.CategoryButton:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.SpecialAnswerText:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.ResponseRadioButton:
					return "TDUsingAnswerListParts.htm";
				case ControlKind.TableCellsArea:
					return "TDUsingTableCellsArea.htm";
				case ControlKind.AnswerListColumnHeaderArea:
					return "TDUsingAnswerListColumnHeaderArea.htm";
				case ControlKind.CategoryColumnHeaderArea:
					return "TDUsingCategoryColumnHeaderArea.htm";
				case ControlKind.FieldColumnHeaderArea:
					return "TDDesignSurface.htm";
				default:
					return "TDDesignSurface.htm";
			}
		}
		#endregion
		#region GetHeader

		/// <summary>
		/// Gets the header.
		/// </summary>
		/// <param name="kind">The kind.</param>
		/// <returns>
		/// The header
		/// </returns>
		public static string GetHeader(ControlKind kind) {
			switch (kind) {
				case ControlKind.Button:
					return "Button";
				case ControlKind.CategoryArea:
					return "Category Area";
				case ControlKind.CategoryButton:
					return "Category Button";
				case ControlKind.CategoryCheckBox:
					return "Category Checkbox";
				case ControlKind.CategoryRadioButton:
					return "Category Radiobutton";
				case ControlKind.Grid:
					return "Grid";
				case ControlKind.GridCell:
					return "Grid Cell";
				case ControlKind.ClassificationControl:
					return "Classification Control";
				case ControlKind.DateControl:
					return "Date Control";
				case ControlKind.DropDownList:
					return "Dropdown List";
				case ControlKind.FieldArea:
					return "Field Area";
				case ControlKind.LookupControl:
					return "Lookup Control";
				case ControlKind.LookupTextBox:
					return "Lookup Textbox";
				case ControlKind.NumberSlider:
					return "Number Slider";
				case ControlKind.NumberTextBox:
					return "Number Textbox";
				case ControlKind.StringTextBox:
					return "String Textbox";
				case ControlKind.EnumerationTextBox:
					return "Enumeration Textbox";
				case ControlKind.SetTextBox:
					return "Set Textbox";
				case ControlKind.TimeControl:
					return "Time Control";
				case ControlKind.Panel:
					return "Panel";
				case ControlKind.SpecialAnswerCheckBox:
					return "Special Answer Checkbox";
				case ControlKind.SpecialAnswerRadioButton:
					return "Special Answer Radiobutton";
				case ControlKind.SpecialAnswerButton:
					return "Special Answer Button";
				case ControlKind.SuppressButton:
					return "Suppress Button";
				case ControlKind.Label:
					return "Label";
				case ControlKind.ImageControl:
					return "Image Control";
				case ControlKind.AudioControl:
					return "Audio Control";
				case ControlKind.VideoControl:
					return "Video Control";
				case ControlKind.Hyperlink:
					return "Hyperlink";
				case ControlKind.Popup:
					return "Popup";
				case ControlKind.Layer:
					return "Layer";
				case ControlKind.Ellipse:
					return "Ellipse";
				case ControlKind.Rectangle:
					return "Rectangle";
				case ControlKind.Line:
					return "Line";
				case ControlKind.ParallelTabs:
					return "Parallel Tabs";
				case ControlKind.LanguageSelector:
					return "Language Selector";
				case ControlKind.DataValueArea:
					return "Data Value Area";
				case ControlKind.ContentArea:
					return "Content Area";
				case ControlKind.ResponseValueArea:
					return "Response Value Area";
				case ControlKind.AnswerListArea:
					return "Answer List Area";
				case ControlKind.SpecialAnswersArea:
					return "Special Answers Area";
				case ControlKind.TableRowsArea:
					return "Table Rows Area";
				case ControlKind.ColumnHeadersArea:
					return "Column Headers Area";
				case ControlKind.RowHeadersArea:
					return "Row Headers Area";
				case ControlKind.Menu:
					return "Menu";
				case ControlKind.CrumbBar:
					return "Crumb Bar";
				case ControlKind.DatamodelText:
					return "Data Model Text";
				case ControlKind.PageIndex:
					return "Page Index";
				case ControlKind.FieldText:
					return "Field Text";
				case ControlKind.ErrorText:
					return "Error Text";
				case ControlKind.GroupText:
					return "Group Text";
				case ControlKind.CategoryText:
					return "Category Text";
				case ControlKind.SpecialAnswerText:
					return "Special Answer Text";
				case ControlKind.ResponseRadioButton:
					return "Response Radiobutton";
				case ControlKind.TableCellsArea:
					return "Table Cells Area";
				case ControlKind.AnswerListColumnHeaderArea:
					return "Answerlist Column Header Area";
				case ControlKind.CategoryColumnHeaderArea:
					return "Category Column Header Area";
				case ControlKind.FieldColumnHeaderArea:
					return "Field Column Header Area";
				case ControlKind.LanguageButton:
					return "Language Button";
				case ControlKind.ParallelButton:
					return "Parallel Button";
				case ControlKind.IndexItemButton:
					return "Index Item Button";
				case ControlKind.IndexArea:
					return "Index Area";
				case ControlKind.IndexControl:
					return "Index Control";
				case ControlKind.IndexItemsArea:
					return "Index Items Area";
				case ControlKind.LanguagesArea:
					return "Languages Area";
				case ControlKind.ParallelsArea:
					return "Parallels Area";
				case ControlKind.RouteItemsArea:
					return "Route Items Area";
				case ControlKind.FieldPropertiesArea:
					return "Field Properties Area";
				case ControlKind.TableControl:
					return "Table Control";
				case ControlKind.TableRowControl:
					return "Table Row Control";
				default:
					// Unlisted kinds show their raw enum member name.
					return Enum.GetName(typeof(ControlKind), kind);
			}
		}
		#endregion
		#region Create

		/// <summary>
		/// Creates the specified type of BaseControl instance based on the indicated ControlType.
		/// </summary>
		/// <param name="kind">The type.</param>
		/// <returns>Returns the created control.</returns>
		public static BaseControl Create(
			ControlKind kind
		) {
			// Kinds without a case, such as Popup, return null. Clone then returns null as well.
			switch (kind) {
				case ControlKind.Button:
					return new Button();
				case ControlKind.CategoryCheckBox:
					return new CategoryCheckBox();
				case ControlKind.CategoryRadioButton:
					return new CategoryRadioButton();
				case ControlKind.Grid:
					return new Grid();
				case ControlKind.ClassificationControl:
					return new ClassificationControl();
				case ControlKind.DateControl:
					return new DateControl();
				case ControlKind.DropDownList:
					return new DropDownList();
				case ControlKind.LookupControl:
					return new LookupControl();
				case ControlKind.NumberTextBox:
					return new NumberTextBox();
				case ControlKind.StringTextBox:
					return new StringTextBox();
				case ControlKind.TimeControl:
					return new TimeControl();
				case ControlKind.Panel:
					return new Panel();
				case ControlKind.SpecialAnswerCheckBox:
					return new SpecialAnswerCheckBox();
				case ControlKind.SpecialAnswerRadioButton:
					return new SpecialAnswerRadioButton();
				case ControlKind.SpecialAnswerButton:
					return new SpecialAnswerButton();
				case ControlKind.SuppressButton:
					return new SuppressButton();
				case ControlKind.Label:
					return new Label();
				case ControlKind.ImageControl:
					return new ImageControl();
				case ControlKind.AudioControl:
					return new AudioControl();
				case ControlKind.VideoControl:
					return new VideoControl();
				case ControlKind.Hyperlink:
					return new Hyperlink();
				case ControlKind.Layer:
					return new Layer();
				case ControlKind.Ellipse:
					return new Ellipse();
				case ControlKind.Rectangle:
					return new Rectangle();
				case ControlKind.Line:
					return new Line();
				case ControlKind.ParallelTabs:
					return new ParallelTabs();
				case ControlKind.LanguageSelector:
					return new LanguageSelector();
				case ControlKind.DataValueArea:
					return new DataValueArea();
				case ControlKind.ContentArea:
					return new ContentArea();
				case ControlKind.FieldArea:
					return new FieldArea();
				case ControlKind.FieldColumnHeaderArea:
					return new FieldColumnHeaderArea();
				case ControlKind.ResponseValueArea:
					return new ResponseValueArea();
				case ControlKind.AnswerListArea:
					return new AnswerListArea();
				case ControlKind.AnswerListColumnHeaderArea:
					return new AnswerListColumnHeaderArea();
				case ControlKind.CategoryArea:
					return new CategoryArea();
				case ControlKind.CategoryColumnHeaderArea:
					return new CategoryColumnHeaderArea();
				case ControlKind.SpecialAnswersArea:
					return new SpecialAnswersArea();
				case ControlKind.TableRowsArea:
					return new TableRowsArea();
				case ControlKind.ColumnHeadersArea:
					return new ColumnHeadersArea();
				case ControlKind.RowHeadersArea:
					return new RowHeadersArea();
				case ControlKind.TableCellsArea:
					return new TableCellsArea();
				case ControlKind.Menu:
					return new Menu();
				case ControlKind.CrumbBar:
					return new CrumbBar();
				case ControlKind.DatamodelText:
					return new DatamodelText();
				case ControlKind.PageIndex:
					return new PageIndex();
				case ControlKind.FieldText:
					return new FieldText();
				case ControlKind.ErrorText:
					return new ErrorText();
				case ControlKind.GroupText:
					return new GroupText();
				case ControlKind.CategoryText:
					return new CategoryText();
				case ControlKind.CategoryButton:
					return new CategoryButton();
				case ControlKind.SpecialAnswerText:
					return new SpecialAnswerText();
				case ControlKind.SystemErrorText:
					return new SystemErrorText();
				case ControlKind.ResponseRadioButton:
					return new ResponseRadioButton();
				case ControlKind.RuntimeItem:
					return new RuntimeItem();
				case ControlKind.RuntimeGrid:
					return new RuntimeGrid();
				case ControlKind.RuntimeChoice:
					return new RuntimeChoice();
				case ControlKind.RouteItemsArea:
					return new RouteItemsArea();
				case ControlKind.RowCellsArea:
					return new RowCellsArea();
				case ControlKind.IndexControl:
					return new IndexControl();
				case ControlKind.SetTextBox:
					return new SetTextBox();
				case ControlKind.EnumerationTextBox:
					return new EnumerationTextBox();
				case ControlKind.NumberSlider:
					return new NumberSlider();
				case ControlKind.LookupTextBox:
					return new LookupTextBox();
				case ControlKind.LanguageButton:
					return new LanguageButton();
				case ControlKind.LanguagesArea:
					return new LanguagesArea();
				case ControlKind.ParallelButton:
					return new ParallelButton();
				case ControlKind.ParallelsArea:
					return new ParallelsArea();
				case ControlKind.IndexArea:
					return new IndexArea();
				case ControlKind.IndexItemButton:
					return new IndexItemButton();
				case ControlKind.IndexItemsArea:
					return new IndexItemsArea();
				case ControlKind.GroupErrorText:
					return new GroupErrorText();
				case ControlKind.PageErrorText:
					return new PageErrorText();
				case ControlKind.GroupSuppressButton:
					return new GroupSuppressButton();
				case ControlKind.PageSuppressButton:
					return new PageSuppressButton();
				case ControlKind.FieldPropertiesArea:
					return new FieldPropertiesArea();
				case ControlKind.FieldPropertiesAnswerListArea:
					return new FieldPropertiesAnswerListArea();
				case ControlKind.TableControl:
					return new TableControl();
				case ControlKind.TableRowControl:
					return new TableRowControl();
				case ControlKind.InvolvedFieldsControl:
					return new InvolvedFieldsControl();
				case ControlKind.GroupInvolvedFieldsControl:
					return new GroupInvolvedFieldsControl();
				case ControlKind.PageInvolvedFieldsControl:
					return new PageInvolvedFieldsControl();
			}
			return null;
		}
		#endregion
		#region ApplyStyle

		/// <summary>
		/// Applies the specified style.
		/// </summary>
		/// <param name="style">The style.</param>
		public virtual void ApplyStyle(
			Style style
		) {
			// Applies the style to every property first and then to every event handler.
			foreach (var property in Properties) {
				property.ApplyStyle(style);
			}
			foreach (var eventHandler in Events) {
				eventHandler. ApplyStyle(style);
			}
		}
		#endregion
        #region ToString

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// Returns string containing the controlName
        /// </returns>
		public override string ToString() {
			// Unlisted kinds, such as TableControl, give "Unknown control kind" followed by the
			// kind.
			switch (Kind) {
			case ControlKind.Button:
				return "Button";
			case ControlKind.CategoryCheckBox:
				return "CategoryCheckBox";
			case ControlKind.CategoryRadioButton:
				return "CategoryRadioButton";
			case ControlKind.Grid:
				return "Grid";
			case ControlKind.ClassificationControl:
				return "ClassificationControl";
			case ControlKind.DateControl:
				return "DateControl";
			case ControlKind.DropDownList:
				return "DropDownList";
			case ControlKind.LookupControl:
				return "LookupControl";
			case ControlKind.NumberTextBox:
				return "NumberTextBox";
			case ControlKind.StringTextBox:
				return "StringTextBox";
			case ControlKind.TimeControl:
				return "TimeControl";
			case ControlKind.Panel:
				return "Panel";
			case ControlKind.SpecialAnswerCheckBox:
				return "SpecialAnswerCheckBox";
			case ControlKind.SpecialAnswerRadioButton:
				return "SpecialAnswerRadioButton";
			case ControlKind.SpecialAnswerButton:
				return "SpecialAnswerButton";
			case ControlKind.SuppressButton:
				return "SuppressButton";
			case ControlKind.Label:
				return "Label";
			case ControlKind.ImageControl:
				return "ImageControl";
			case ControlKind.AudioControl:
				return "AudioControl";
			case ControlKind.VideoControl:
				return "VideoControl";
			case ControlKind.Hyperlink:
				return "Hyperlink";
			case ControlKind.Layer:
				return "Layer";
			case ControlKind.Ellipse:
				return "Ellipse";
			case ControlKind.Rectangle:
				return "Rectangle";
			case ControlKind.Line:
				return "Line";
			case ControlKind.ParallelTabs:
				return "ParallelTabs";
			case ControlKind.LanguageSelector:
				return "LanguageSelector";
			case ControlKind.DataValueArea:
				return "DataValueArea";
			case ControlKind.ContentArea:
				return "ContentArea";
			case ControlKind.FieldArea:
				return "FieldArea";
			case ControlKind.FieldColumnHeaderArea:
				return "FieldColumnHeaderArea";
			case ControlKind.ResponseValueArea:
				return "ResponseValueArea";
			case ControlKind.AnswerListArea:
				return "AnswerListArea";
			case ControlKind.AnswerListColumnHeaderArea:
				return "AnswerListColumnHeaderArea";
			case ControlKind.CategoryArea:
				return "CategoryArea";
			case ControlKind.CategoryColumnHeaderArea:
				return "CategoryColumnHeaderArea";
			case ControlKind.SpecialAnswersArea:
				return "SpecialAnswersArea";
			case ControlKind.TableRowsArea:
				return "TableRowsArea";
			case ControlKind.ColumnHeadersArea:
				return "ColumnHeadersArea";
			case ControlKind.RowHeadersArea:
				return "RowHeadersArea";
			case ControlKind.TableCellsArea:
				return "TableCellsArea";
			case ControlKind.Menu:
				return "Menu";
			case ControlKind.CrumbBar:
				return "CrumbBar";
			case ControlKind.DatamodelText:
				return "DatamodelText";
			case ControlKind.PageIndex:
				return "PageIndex";
			case ControlKind.FieldText:
				return "FieldText";
			case ControlKind.ErrorText:
				return "ErrorText";
			case ControlKind.GroupText:
				return "GroupText";
			case ControlKind.CategoryText:
				return "CategoryText";
			case ControlKind.CategoryButton:
				return "CategoryButton";
			case ControlKind.SpecialAnswerText:
				return "SpecialAnswerText";
			case ControlKind.SystemErrorText:
				return "SystemErrorText";
			case ControlKind.ResponseRadioButton:
				return "ResponseRadioButton";
			case ControlKind.RuntimeItem:
				return "RuntimeItem";
			case ControlKind.RuntimeGrid:
				return "RuntimeGrid";
			case ControlKind.RuntimeChoice:
				return "RuntimeChoice";
			case ControlKind.RouteItemsArea:
				return "RouteItemsArea";
			case ControlKind.RowCellsArea:
				return "RowCellsArea";
			case ControlKind.IndexControl:
				return "IndexControl";
			case ControlKind.SetTextBox:
				return "SetTextBox";
			case ControlKind.EnumerationTextBox:
				return "EnumerationTextBox";
			case ControlKind.NumberSlider:
				return "NumberSlider";
			case ControlKind.LookupTextBox:
				return "LookupTextBox";
			case ControlKind.LanguageButton:
				return "LanguageButton";
			case ControlKind.LanguagesArea:
				return "LanguagesArea";
			case ControlKind.ParallelButton:
				return "ParallelButton";
			case ControlKind.ParallelsArea:
				return "ParallelsArea";
			case ControlKind.IndexArea:
				return "IndexArea";
			case ControlKind.IndexItemButton:
				return "IndexItemButton";
			case ControlKind.IndexItemsArea:
				return "IndexItemsArea";
			case ControlKind.GroupErrorText:
				return "GroupErrorText";
			case ControlKind.PageErrorText:
				return "PageErrorText";
			case ControlKind.GroupSuppressButton:
				return "GroupSuppressButton";
			case ControlKind.PageSuppressButton:
				return "PageSuppressButton";
			case ControlKind.FieldPropertiesArea:
				return "FieldPropertiesArea";
			case ControlKind.FieldPropertiesAnswerListArea:
				return "FieldPropertiesAnswerListArea";
			default:
				return string.Format("Unknown control kind {0}", Kind);
			}
		}
		#endregion
		#region Clone

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>
		/// The cloned control
		/// </returns>
		public BaseControl Clone(
			bool insideTemplate = false
		) {
			// A new instance of the same Kind receives a copy. Subclasses that add state must copy
			// it in CopyTo, because the clone is built from the kind alone.
			BaseControl result = BaseControl.Create(Kind);
			this.CopyTo(result, insideTemplate);
			return result;
		}
		#endregion
		#region CopyTo

		/// <summary>
		/// Copies this instance to the indicated target.
		/// </summary>
		/// <param name="target">The target.</param>
		public virtual void CopyTo(
			BaseControl target,
			bool insideTemplate = false
		) {
			// A null target is ignored silently, so Clone of a kind that Create does not know
			// returns null without an exception.
			if (target != null) {
				// Only properties the target also has are copied. Because HasProperty is true for
				// the lazy layout names, GetProperty may create them on the target.
				foreach (Property property in this.Properties) {
					if (target.HasProperty(property.Name)) {
						property.CopyTo(target.GetProperty(property.Name), true);
					}
				}
				// The foreach casts every event to ActionsEventHandler, so any other handler type
				// in Events throws InvalidCastException.
				foreach (ActionsEventHandler eventHandler in this.Events) {
					if (target.HasEvent(eventHandler.Name)) {
						eventHandler.CopyTo(target.GetEvent(eventHandler.Name));
					}
				}
				this.CustomProperties.CopyTo(target.CustomProperties);
				target.Tag = this.Tag;
				target.RouteItemName = this.RouteItemName;
				target.TemplateName = this.TemplateName;
				target.TemplateTarget = this.TemplateTarget;
				target.PlaceHolderKind = this.PlaceHolderKind;
				// insideTemplate is passed on to the expression reference copy only.
				this.ExpressionReferences.CopyTo(target.ExpressionReferences, insideTemplate);
				this.ParameterValues.CopyTo(target.ParameterValues);
				target.CanVisibilityChange = this.CanVisibilityChange;
			}
		}
		#endregion
		#region GetTypeContext

		/// <summary>
		/// Returns a nested type context for the expression references defined for this control.
		/// </summary>
		/// <returns>Returns type context</returns>
		public ITypeContext GetTypeContext() {
			// The nested context puts this control's variables on top of the provider's context.
			NestedTypeContext typeContext = new NestedTypeContext();
			typeContext.Parent = this.TypeContextProvider;
			this.AddVariables(typeContext);
			return typeContext;
		}
		internal virtual void AddVariables(
			NestedTypeContext typecontext
		) {
			// Declares each reference and each parameter, then "Control". A later AddVariable with
			// an existing name depends on NestedTypeContext.
			foreach (ExpressionReference expressionReference in ExpressionReferences) {
				typecontext.AddVariable(expressionReference.Name, NamedDataObject.GetDataObjectType(expressionReference.DataKind));
			}
			foreach (NamedTypedValue parameterValue in ParameterValues) {
				typecontext.AddVariable(parameterValue.Name, parameterValue.GetParameterType());
			}
			typecontext.AddVariable(BaseControl.ControlName, this.GetType());
		}
		#endregion
		#region GetContext

		/// <summary>
		/// Returns an nested context with the values of the expression references.
		/// </summary>
		/// <returns>Returns a context</returns>
		public IContext GetContext() {
			// The value-side twin of GetTypeContext. It must declare the same names, otherwise
			// expressions typed against one fail against the other.
			NestedContext context = new NestedContext();
			context.Parent = this.TypeContextProvider;
			this.AddVariables(context);
			// Null is returned instead of an empty context.
			if (context.IsEmpty) {
				return null;
			}
			return context;
		}

		internal virtual void AddVariables(
			NestedContext context
		) {
			foreach (ExpressionReference expressionReference in ExpressionReferences) {
				context.AddVariable(expressionReference.Name, expressionReference.DataObject);
			}
			foreach (NamedTypedValue parameterValue in ParameterValues) {
				context.AddVariable(parameterValue.Name, parameterValue.GetValue());
			}
			context.AddVariable(BaseControl.ControlName, this);
		}
		#endregion
		#region SerializeToString

		/// <summary>
		/// Serializes to string.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>
		/// The string with the created serialization
		/// </returns>
		public string SerializeToString(
			Type type
		) {
			XmlSerializer serializer = new XmlSerializer(type);
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			// An empty prefix and namespace stop the serializer from adding the default xsi and
			// xsd declarations to the root element.
			namespaces.Add("", "");
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UnicodeEncoding(false, false);
			settings.Indent = true;
			// No XML declaration is written, so the result can be embedded in other XML.
			settings.OmitXmlDeclaration = true;
			using (StringWriter target = new StringWriter()) {
				using (XmlWriter writer = XmlWriter.Create (target, settings)) {
					serializer.Serialize (writer, this, namespaces);
				}
				return target.ToString ();
			}
		}
		#endregion
		#region DeserializeFromString

		/// <summary>
		/// Deserializes from string.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <param name="type">The type.</param>
		/// <returns>
		/// The deserialized object
		/// </returns>
		public static BaseControl DeserializeFromString(
			string s,
			Type type
		) {
			BaseControl result = null;
			XmlSerializer serializer = new XmlSerializer(type);
			using (StringReader source = new StringReader(s))
			using (XmlReader reader = XmlReader.Create (source)) {
				// The cast throws InvalidCastException when type does not derive from BaseControl.
				// Malformed XML throws InvalidOperationException from the serializer.
				result = (BaseControl)serializer.Deserialize(reader);
			}
			return result;
		}
		#endregion
		#region InitProperties

		/// <summary>
		/// Lists the lazily created layout properties with their defaults. RowSpan and ColSpan
		/// default to 1, indexes and minimums to 0, and maximums to infinite.
		/// </summary>
		static BaseControl() {
			Dictionary<string, object> baseControlDefaultPropertyValues = new Dictionary<string, object>();
			baseControlDefaultPropertyValues.Add(BaseControl.ScreenReaderTextName, string.Empty);
			baseControlDefaultPropertyValues.Add(BaseControl.VisibilityName, Types.Visibility.Visible);
			baseControlDefaultPropertyValues.Add(BaseControl.RowIndexName, new Cardinal(0));
			baseControlDefaultPropertyValues.Add(BaseControl.ColumnIndexName, new Cardinal(0));
			baseControlDefaultPropertyValues.Add(BaseControl.RowSpanName, new Cardinal(1));
			baseControlDefaultPropertyValues.Add(BaseControl.ColSpanName, new Cardinal(1));
			baseControlDefaultPropertyValues.Add(BaseControl.HorizontalAlignmentName, Types.HorizontalAlignment.Left);
			baseControlDefaultPropertyValues.Add(BaseControl.VerticalAlignmentName, Types.VerticalAlignment.Top);
			baseControlDefaultPropertyValues.Add(BaseControl.BackgroundName, SolidColorBrush.TransparentBrush);
			baseControlDefaultPropertyValues.Add(BaseControl.MarginName, new Thickness(0));
			baseControlDefaultPropertyValues.Add(BaseControl.MinWidthName, new Cardinal(0));
			baseControlDefaultPropertyValues.Add(BaseControl.MinHeightName, new Cardinal(0));
			baseControlDefaultPropertyValues.Add(BaseControl.MaxWidthName, Cardinal.Infinite());
			baseControlDefaultPropertyValues.Add(BaseControl.MaxHeightName, Cardinal.Infinite());
			baseControlDefaultPropertyValues.Add(BaseControl.ControlStyleName, string.Empty);
			BaseControl.BaseControlDefaultPropertyValues = baseControlDefaultPropertyValues;
		}

		/// <summary>
		/// Initializes the properties.
		/// </summary>
		protected override void InitProperties() {
			// Only properties that are always present are created here. Width, Height and Enabled
			// are among them, so their accessors read the property directly.
			base.InitProperties();
			base.AddProperty(NameName, new Property<string>("") { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false});
			base.AddProperty(WidthName, new Property<Unit>(Unit.Auto()) {IsExpressionAllowed = true});
			base.AddProperty(HeightName, new Property<Unit>(Unit.Auto()) { IsExpressionAllowed = true });
			base.AddProperty(EnabledName, new Property<bool>(true) { IsExpressionAllowed = true });

			base.AddProperty(ScreenReaderTextKeyName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.ResourceStringEditor });

			base.AddProperty(ToolTipTextName, new RichTextProperty());
			base.AddProperty(ToolTipFontNameName, new FontNameProperty(string.Empty));
			base.AddProperty(ToolTipKeyName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = false, IsEmptyAllowed = true, PropertyEditor = PropertyEditor.ResourceStringEditor });

			base.AddProperty(CommentName, new Property<string>("") { IsEmptyAllowed = true, IsParameterizable = false, IsExpressionAllowed = false, IsConditionalValueAllowed = false, IsStyleable = false, PropertyEditor = PropertyEditor.RichTextEditor });
			// -1 marks a control that is not an instance root. ShouldSerializeInstanceIndex then
			// omits it, GetId adds no suffix and Root keeps walking up to the parent.
			_instanceIndex = -1;
			InstanceTabIndex = -1;
		}
		#endregion
		#region Parent

		/// <summary>
		/// Gets or sets the parent CCB control.
		/// </summary>
		/// <value>
		/// The parent.
		/// </value>
		[XmlIgnore()]
		public ControlContainer Parent {
			get {
				return _parent;
			}
			set {
				// A new parent changes the ID prefix, so the cached ID is dropped.
				_parent = value;
				_id = null;
			}
		}
		#endregion
		#region Name

		/// <summary>
		/// Gets the name of the control.
		/// </summary>
		/// <value>
		/// Returns the name of the control used in code.
		/// </value>
		[DescriptionAttribute("Indicates the name used in code to identify the control")]
		public Property<string> Name {
			get {
				return GetProperty(NameName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=NameName)]
		public string NameProperty {
			get {
				return Name.TypedValue;
			}
			set {
				// Explicit setting marks the name as set by the user rather than left at its
				// default.
				Name.SetTypedExplicit(value);
			}
		}

		public bool ShouldSerializeNameProperty() {
			// An empty name is not written out.
			return !string.IsNullOrEmpty(GetName());
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>Returns the name of the control</returns>
		public string GetName() {
			return this.NameProperty;
		}
		#endregion
		#region ColumnIndex

		/// <summary>
		/// Gets the grid column effective column index.
		/// </summary>
		/// <value>
		/// The column index.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("A value that indicates in which column of the parent grid this control should appear")]
		public Property<Cardinal> ColumnIndex {
			get {
				return GetProperty(ColumnIndexName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=ColumnIndexName)]
		public string ColumnIndexProperty {
			get {
				return ColumnIndex.ToString();
			}
			set {
				ColumnIndex.SetValue(value);
			}
		}

		public bool ShouldSerializeColumnIndexProperty() {
			// Not written when the property was never created, which avoids creating it just to
			// test for the default.
			return IsPropertyCreated(BaseControl.ColumnIndexName) && !ColumnIndex.HasDefaultValue;
		}

		/// <summary>
		/// Gets the grid column base column index.
		/// </summary>
		/// <returns>
		/// Returns base column index
		/// </returns>
		public Cardinal GetColumnIndex() {
			// Reads the shared default without creating the property. The same pattern is used by
			// the other lazy getters below.
			if (!IsPropertyCreated(BaseControl.ColumnIndexName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.ColumnIndexName];
			}
			return ColumnIndex.TypedValue;
		}

		public virtual bool IsColumnIndexReadOnly() {
			return false;
		}
		#endregion
		#region RowIndex

		/// <summary>
		/// Gets the grid row base row index.
		/// </summary>
		/// <value>
		/// The row index.
		/// </value>
		[DescriptionAttribute("A value that indicates in which row of the parent grid this control should appear")]
		[SizeProperty()]
		public Property<Cardinal> RowIndex {
			get {
				return GetProperty(RowIndexName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=RowIndexName)]
		public string RowIndexProperty {
			get {
				return RowIndex.ToString();
			}
			set {
				RowIndex.SetValue(value);
			}
		}

		public bool ShouldSerializeRowIndexProperty() {
			return IsPropertyCreated(BaseControl.RowIndexName) && !RowIndex.HasDefaultValue;
		}

		/// <summary>
		/// Gets the grid row.
		/// </summary>
		/// <returns>
		/// Returns base row index
		/// </returns>
		public Cardinal GetRowIndex() {
			if (!IsPropertyCreated(BaseControl.RowIndexName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.RowIndexName];
			}
			return RowIndex.TypedValue;
		}

		public virtual bool IsRowIndexReadOnly() {
			return false;
		}
		#endregion
		#region RowSpan

		/// <summary>
		/// Gets the grid row effective row span.
		/// </summary>
		/// <value>
		/// The row span.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("A value that indicates the total number of rows that this control spans within a parent grid")]
		public Property<Cardinal> RowSpan {
			get {
				return GetProperty(RowSpanName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=RowSpanName)]
		public string RowSpanProperty {
			get {
				return RowSpan.ToString();
			}
			set {
				RowSpan.SetValue(value);
			}
		}

		public bool ShouldSerializeRowSpanProperty() {
			return IsPropertyCreated(BaseControl.RowSpanName) && !RowSpan.HasDefaultValue;
		}

		/// <summary>
		/// Gets the grid row span.
		/// </summary>
		/// <returns>
		/// Returns base grid row span.
		/// </returns>
		public  Cardinal GetRowSpan() {
			if (!IsPropertyCreated(BaseControl.RowSpanName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.RowSpanName];
			}
			return RowSpan.TypedValue;
		}
		#endregion
		#region ColSpan

		/// <summary>
		/// Gets the grid column effective column span.
		/// </summary>
		/// <value>
		/// The col span.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("A value that indicates the total number of columns that this control spans within a parent grid")]
		public Property<Cardinal> ColSpan {
			get {
				return GetProperty(ColSpanName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=ColSpanName)]
		public string ColSpanProperty {
			get {
				return ColSpan.ToString();
			}
			set {
				ColSpan.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeColSpanProperty() {
			return IsPropertyCreated(BaseControl.ColSpanName) && !ColSpan.HasDefaultValue;
		}

		/// <summary>
		/// Gets the grid column span.
		/// </summary>
		/// <returns>
		/// Returns base grrid column span.
		/// </returns>
		public Cardinal GetColSpan() {
			if (!IsPropertyCreated(BaseControl.ColSpanName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.ColSpanName];
			}
			return ColSpan.TypedValue;
		}
		#endregion
		#region Visibility

		/// <summary>
		/// Gets the visibility.
		/// </summary>
		/// <value>
		/// The visibility.
		/// </value>
		[DescriptionAttribute("The user interface (UI) visibility of this element")]
		public Property<Visibility> Visibility {
			get {
				return GetProperty(VisibilityName) as Property<Visibility>;
			}
		}

		[XmlAttribute(AttributeName=VisibilityName)]
		public string VisibilityProperty {
			get {
				return Visibility.ToString();
			}
			set {
				Visibility.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeVisibilityProperty() {
			return IsPropertyCreated(BaseControl.VisibilityName) && !Visibility.HasDefaultValue;
		}

		/// <summary>
		/// Gets the visibility.
		/// </summary>
		/// <returns>
		/// Returns visibility
		/// </returns>
		public Visibility GetVisibility() {
			if (!IsPropertyCreated(BaseControl.VisibilityName)) {
				return (Visibility)BaseControl.BaseControlDefaultPropertyValues[BaseControl.VisibilityName];
			}
			return Visibility.TypedValue;
		}

		[XmlAttribute("cvc")]
		public bool CanVisibilityChange {
			get;
			set;
		}

		public bool ShouldSerializeCanVisibilityChange() {
			return CanVisibilityChange;
		}
		#endregion
		#region HorizontalAlignment

		/// <summary>
		/// Gets the requested horizontal alignment.
		/// </summary>
		/// <value>
		/// The horizontal alignment.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The horizontal alignment characteristics applied to this control when it is composed within a parent control, such as a panel or a grid")]
		public Property<HorizontalAlignment> HorizontalAlignment {
			get {
				return GetProperty(HorizontalAlignmentName) as Property<HorizontalAlignment>;
			}
		}

		[XmlAttribute(AttributeName=HorizontalAlignmentName)]
		public string HorizontalAlignmentProperty {
			get {
				return HorizontalAlignment.ToString();
			}
			set {
				HorizontalAlignment.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeHorizontalAlignmentProperty() {
			return IsPropertyCreated(BaseControl.HorizontalAlignmentName) && !HorizontalAlignment.HasDefaultValue;
		}

		/// <summary>
		/// Gets the horizontal alignment.
		/// </summary>
		/// <returns>
		/// Returns horizonta alignment
		/// </returns>
		public HorizontalAlignment GetHorizontalAlignment() {
			if (!IsPropertyCreated(BaseControl.HorizontalAlignmentName)) {
				return (HorizontalAlignment)BaseControl.BaseControlDefaultPropertyValues[BaseControl.HorizontalAlignmentName];
			}
			return HorizontalAlignment.TypedValue;
		}
		#endregion
		#region VerticalAlignment

		/// <summary>
		/// Gets the requested vertical alignment.
		/// </summary>
		/// <value>
		/// The vertical alignment.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The vertical alignment characteristics applied to this control when it is composed within a parent control, such as a panel or a grid")]
		public Property<VerticalAlignment> VerticalAlignment {
			get {
				return GetProperty(VerticalAlignmentName) as Property<VerticalAlignment>;
			}
		}

		[XmlAttribute(AttributeName=VerticalAlignmentName)]
		public string VerticalAlignmentProperty {
			get {
				return VerticalAlignment.ToString();
			}
			set {
				VerticalAlignment.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeVerticalAlignmentProperty() {
			return IsPropertyCreated(BaseControl.VerticalAlignmentName) && !VerticalAlignment.HasDefaultValue;
		}

		/// <summary>
		/// Gets the vertical alignment.
		/// </summary>
		/// <returns>
		/// Returns vertical alignment
		/// </returns>
		public VerticalAlignment GetVerticalAlignment() {
			if (!IsPropertyCreated(BaseControl.VerticalAlignmentName)) {
				return (VerticalAlignment)BaseControl.BaseControlDefaultPropertyValues[BaseControl.VerticalAlignmentName];
			}
			return VerticalAlignment.TypedValue;
		}
		#endregion
		#region Background

		/// <summary>
		/// Gets the background colors
		/// </summary>
		/// <value>
		/// The background.
		/// </value>
		[DescriptionAttribute("The background brush of the control")]
		[DisallowInExpressionAttribute()]
		public Property<Brush> Background {
			get {
				return GetProperty(BackgroundName) as Property<Brush>;
			}
		}

		[XmlAttribute(AttributeName=BackgroundName)]
		public string BackgroundProperty {
			get {
				return Background.ToString ();
			}
			set {
				Background.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeBackgroundProperty() {
			return IsPropertyCreated(BaseControl.BackgroundName) && !Background.HasDefaultValue;
		}

		/// <summary>
		/// Gets the background.
		/// </summary>
		/// <returns>
		/// The background.
		/// </returns>
		public Brush GetBackground() {
			if (!IsPropertyCreated(BaseControl.BackgroundName)) {
				return (Brush)BaseControl.BaseControlDefaultPropertyValues[BaseControl.BackgroundName];
			}
			return Background.TypedValue;
		}
		#endregion
		#region Margin

		/// <summary>
		/// Gets the space between this element and another element's margin.
		/// </summary>
		/// <value>
		/// The margin.
		/// </value>
		[SizeProperty()]
		[DisallowInExpressionAttribute()]
		[DescriptionAttribute("Specifies space between this control and another control's margin")]
		public Property<Thickness> Margin {
			get {
				return GetProperty(MarginName) as Property<Thickness>;
			}
		}

		[XmlAttribute(AttributeName=MarginName)]
		public string MarginProperty {
			get {
				return Margin.ToString ();
			}
			set {
				Margin.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeMarginProperty() {
			return IsPropertyCreated(BaseControl.MarginName) && !Margin.HasDefaultValue;
		}

		/// <summary>
		/// Gets the margin.
		/// </summary>
		/// <returns>
		/// Returns the margin
		/// </returns>
		public Thickness GetMargin() {
			if (!IsPropertyCreated(BaseControl.MarginName)) {
				return (Thickness)BaseControl.BaseControlDefaultPropertyValues[BaseControl.MarginName];
			}
			return Margin.TypedValue;
		}
		#endregion
		#region Width

		/// <summary>
		/// Gets the requested width of the control.
		/// </summary>
		/// <value>
		/// The width.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("A calculation method or a value in pixels to determine the width of the control")]
		public Property<Unit> Width {
			// Width is created in InitProperties, so it can be read without checking
			// IsPropertyCreated.
			get {
				return GetProperty(WidthName) as Property<Unit>;
			}
		}

		[XmlAttribute(AttributeName=WidthName)]
		public string WidthProperty {
			get {
				return (GetProperty(WidthName) as Property<Unit>).ToString();
			}
			set {
				(GetProperty(WidthName) as Property<Unit>).SetValue(value);
			}
		}

		public virtual bool ShouldSerializeWidthProperty() {
			// A read-only width is never written, even when it differs from the default.
			return !Width.HasDefaultValue && !IsWidthReadOnly();
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		/// <returns>
		/// Returns the width
		/// </returns>
		public Unit GetWidth() {
			// Uses the untyped Value and casts it to Unit, so a value of another type throws
			// InvalidCastException.
			return (Unit)(GetProperty(WidthName) as Property<Unit>).Value;
		}

		public virtual bool IsWidthReadOnly() {
			return false;
		}
		#endregion
		#region Height
		/// <summary>
		/// Gets the requested height of a control.
		/// </summary>
		/// <value>
		/// The height.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("A calculation method or a value in pixels to determine the height of the control")]
		public Property<Unit> Height {
			get {
				return GetProperty(HeightName) as Property<Unit>;
			}
		}

		[XmlAttribute(AttributeName=HeightName)]
		public string HeightProperty {
			get {
				return (GetProperty(HeightName) as Property<Unit>).ToString();
			}
			set {
				(GetProperty(HeightName) as Property<Unit>).SetValue(value);
			}
		}

		public virtual bool ShouldSerializeHeightProperty() {
			return !Height.HasDefaultValue && !IsHeightReadOnly();
		}

		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <returns>
		/// Returns the height
		/// </returns>
		public Unit GetHeight() {
			return (Unit)(GetProperty(HeightName) as Property<Unit>).Value;
		}

		public virtual bool IsHeightReadOnly() {
			return false;
		}
		#endregion
		#region MinWidth

		/// <summary>
		/// Gets the requested minimum width of the control.
		/// </summary>
		/// <value>
		/// The min width.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The minimum width constraint of the control")]
		public Property<Cardinal> MinWidth {
			get {
				return GetProperty(MinWidthName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=MinWidthName)]
		public string MinWidthProperty {
			get {
				return MinWidth.ToString();
			}
			set {
				MinWidth.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeMinWidthProperty() {
			return IsPropertyCreated(BaseControl.MinWidthName) && !MinWidth.HasDefaultValue;
		}

		/// <summary>
		/// Gets the minimum width.
		/// </summary>
		/// <returns>
		/// Returns the minimum width
		/// </returns>
		public Cardinal GetMinWidth() {
			if (!IsPropertyCreated(BaseControl.MinWidthName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.MinWidthName];
			}
			return MinWidth.TypedValue;
		}

		public virtual bool IsMinWidthReadOnly() {
			return false;
		}
		#endregion
		#region MinHeight
		/// <summary>
		/// Gets the requested minimum height of a control.
		/// </summary>
		/// <value>
		/// The min height.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The minimum height constraint of the control")]
		public Property<Cardinal> MinHeight {
			get {
				return GetProperty(MinHeightName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=MinHeightName)]
		public string MinHeightProperty {
			get {
				return MinHeight.ToString();
			}
			set {
				MinHeight.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeMinHeightProperty() {
			return IsPropertyCreated(BaseControl.MinHeightName) && !MinHeight.HasDefaultValue;
		}

		/// <summary>
		/// Gets the minimum height.
		/// </summary>
		/// <returns>
		/// Returns the minimum height
		/// </returns>
		public Cardinal GetMinHeight() {
			if (!IsPropertyCreated(BaseControl.MinHeightName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.MinHeightName];
			}
			return MinHeight.TypedValue;
		}

		public virtual bool IsMinHeightReadOnly() {
			return false;
		}
		#endregion
		#region MaxWidth

		/// <summary>
		/// Gets the requested maximum width of the control.
		/// </summary>
		/// <value>
		/// The max width.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The maximum width constraint of the control")]
		public Property<Cardinal> MaxWidth {
			get {
				return GetProperty(MaxWidthName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=MaxWidthName)]
		public string MaxWidthProperty {
			get {
				return MaxWidth.ToString();
			}
			set {
				MaxWidth.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeMaxWidthProperty() {
			return IsPropertyCreated(BaseControl.MaxWidthName) && !MaxWidth.HasDefaultValue;
		}

		/// <summary>
		/// Gets the maximum width.
		/// </summary>
		/// <returns>
		/// Returns the maximum width
		/// </returns>
		public Cardinal GetMaxWidth() {
			if (!IsPropertyCreated(BaseControl.MaxWidthName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.MaxWidthName];
			}
			return MaxWidth.TypedValue;
		}

		public virtual bool IsMaxWidthReadOnly() {
			return false;
		}
		#endregion
		#region MaxHeight

		/// <summary>
		/// Gets the requested maximum height of a control.
		/// </summary>
		/// <value>
		/// The max height.
		/// </value>
		[SizeProperty()]
		[DescriptionAttribute("The maximum height constraint of the control")]
		public Property<Cardinal> MaxHeight {
			get {
				return GetProperty(MaxHeightName) as Property<Cardinal>;
			}
		}

		[XmlAttribute(AttributeName=MaxHeightName)]
		public string MaxHeightProperty {
			get {
				return 	MaxHeight.ToString ();
			}
			set {
				MaxHeight.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeMaxHeightProperty() {
			return IsPropertyCreated(BaseControl.MaxHeightName) && !MaxHeight.HasDefaultValue;
		}

		/// <summary>
		/// Gets the maximum height.
		/// </summary>
		/// <returns>
		/// Returns the maximum height
		/// </returns>
		public Cardinal GetMaxHeight() {
			if (!IsPropertyCreated(BaseControl.MaxHeightName)) {
				return (Cardinal)BaseControl.BaseControlDefaultPropertyValues[BaseControl.MaxHeightName];
			}
			return MaxHeight.TypedValue;
		}

		public virtual bool IsMaxHeightReadOnly() {
			return false;
		}
		#endregion
		#region Enabled

		/// <summary>
		/// Gets a value indicating whether communications with the user are blocked to indicate that an element can't be used in the current application state.
		/// </summary>
		/// <value>
		/// <c>true</c> if enabled; otherwise, <c>false</c>.
		/// </value>
		[DescriptionAttribute("A value indicating whether this element is enabled in the user interface (UI)")]
		public Property<bool> Enabled {
			get {
				return GetProperty(EnabledName) as Property<bool>;
			}
		}

		[XmlAttribute(AttributeName=EnabledName)]
		public string EnabledProperty {
			get {
				return (GetProperty(EnabledName) as Property<bool>).ToString();
			}
			set {
				(GetProperty(EnabledName) as Property<bool>).SetValue(value);
			}
		}

		public virtual bool ShouldSerializeEnabledProperty() {
			return !this.Enabled.HasDefaultValue;
		}

		/// <summary>
		/// Gets whether the control is enabled.
		/// </summary>
		/// <returns>
		/// True is enabled else false
		/// </returns>
		public bool GetEnabled() {
			return (bool)(GetProperty(EnabledName) as Property<bool>).Value;
		}
		#endregion



		#region ScreenReaderText

		/// <summary>
		/// Gets the screen reader text.
		/// </summary>
		/// <value>
		/// The screen reader text.
		/// </value>
		[DisallowInExpressionAttribute()]
		[DescriptionAttribute("The literal text that is used for screen readers")]
		public Property<string> ScreenReaderText {
			get {
				return GetProperty(ScreenReaderTextName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=ScreenReaderTextName)]
		public string ScreenReaderTextProperty {
			get {
				return ScreenReaderText.ToString();
			}
			set {
				ScreenReaderText.SetValue(value);
			}
		}

		public bool ShouldSerializeScreenReaderTextProperty() {
			// Read-only screen reader text is never written.
			if (IsScreenReaderTextReadOnly()) {
				return false;
			}
			return IsPropertyCreated(BaseControl.ScreenReaderTextName) && !ScreenReaderText.HasDefaultValue;
		}

		public virtual bool IsScreenReaderTextReadOnly() {
			return false;
		}
		
		/// <summary>
		/// Gets the screen reader text.
		/// </summary>
		/// <returns>screen reader text</returns>
		public string GetScreenReaderText() {
			if (!IsPropertyCreated(BaseControl.ScreenReaderTextName)) {
				return (string)BaseControl.BaseControlDefaultPropertyValues[BaseControl.ScreenReaderTextName];
			}
			return ScreenReaderText.TypedValue;
		}
		#endregion
		#region ControlStyle

		/// <summary>
		/// Gets the Control Style.
		/// </summary>
		/// <value>
		/// The Control Style.
		/// </value>
		[DisallowInExpression()]
		[DescriptionAttribute("The Control Style for this control")]
		public Property<string> ControlStyle {
			get {
				return GetProperty(ControlStyleName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=ControlStyleName)]
		public string ControlStyleProperty {
			get {
				return ControlStyle.ToString();
			}
			set {
				ControlStyle.SetValue(value);
			}
		}

		public bool ShouldSerializeControlStyleProperty() {
			return IsPropertyCreated(BaseControl.ControlStyleName) && !ControlStyle.HasDefaultValue;
		}

		/// <summary>
		/// Gets the control style.
		/// </summary>
		/// <returns>control style</returns>
		public string GetControlStyle() {
			if (!IsPropertyCreated(BaseControl.ControlStyleName)) {
				return (string)BaseControl.BaseControlDefaultPropertyValues[BaseControl.ControlStyleName];
			}
			return ControlStyle.TypedValue;
		}

		public bool IsValidControlStyle(
			string controlStyleKey
		) {
			// Null is invalid. An empty key means no style and is valid. A non-empty key is
			// accepted without a check when no style context is available.
			if (controlStyleKey == null) {
				return false;
			}
			bool result = string.IsNullOrEmpty(controlStyleKey);
			if (!result) {
				IControlStyleContext controlStyleContext = GetControlStyleContext();
				if (controlStyleContext != null) {
					result = controlStyleContext.Exists(controlStyleKey);
				}
				else {
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Sets control style property and alls property control values to control styles.
		/// </summary>
		/// <param name="controlStyleKey">The control style key.</param>
		public void SetControlStyle(
			string controlStyleKey
		) {
			string oldControlStyle = GetControlStyle();
			// The comparison ignores case, so "Main" to "main" changes nothing.
			// IsValidControlStyle has already rejected null, so the Equals call cannot fail on
			// null.
			if (IsValidControlStyle(controlStyleKey) && !controlStyleKey.Equals(oldControlStyle, StringComparison.OrdinalIgnoreCase)) {
				// The new key is stored first. Properties styled by the old style are then cleared
				// before the new style's properties are marked.
				ControlStyle.SetTypedExplicit(controlStyleKey);
				// With no previous style there is nothing to clear.
				if (!string.IsNullOrEmpty(oldControlStyle)) {
					foreach (Property property in Properties) {
						property.ClearControlStyle(false);
					}
				}
				// An empty key only clears the old style; no property is marked.
				if (!string.IsNullOrEmpty(controlStyleKey)) {
					IControlStyleContext controlStyleContext = GetControlStyleContext();
					if (controlStyleContext != null && controlStyleContext.Exists(controlStyleKey)) {
						var controlStyle = controlStyleContext[controlStyleKey];
						if (controlStyle != null) {
							var propertyNames = controlStyle.PropertyNames;
							if (propertyNames != null) {
								foreach (var propertyName in propertyNames) {
									Property property = GetProperty(propertyName);
									if (property != null) {
										property.SetControlStyle();
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies the control style
		/// </summary>
		/// <param name="clearControlStyle">if set to <c>true</c> [clear control style]; otherwise, <c>false</c>.</param>
		public virtual void ApplyControlStyle(
			bool clearControlStyle = false
		) {
			// The style's property values are applied onto this control's properties.
			if (!string.IsNullOrEmpty(ControlStyle.TypedValue)) {
				IControlStyleContext controlStyleContext = GetControlStyleContext();
				if (controlStyleContext != null && controlStyleContext.Exists(ControlStyle.TypedValue)) {
					ControlStyle controlStyle = controlStyleContext[ControlStyle.TypedValue];
					if (controlStyle != null) {
						foreach (PropertyStyle propertyStyle in controlStyle) {
							Property property = GetProperty(propertyStyle.Name);
							if (property != null) {
								property.ApplyPropertyStyle(propertyStyle, clearControlStyle);
							}
						}
					}
				}
				// With clearControlStyle the key is emptied after the values are applied, so the
				// control keeps the values but no longer refers to the style.
				if (clearControlStyle) {
					ControlStyle.TypedValue = string.Empty;
				}
			}
		}
		#endregion
		#region DeleteCombinedFonts

		/// <summary>
		/// Deletes the combined fonts.
		/// </summary>
		public virtual void DeleteCombinedFonts() {
			foreach (Property property in Properties) {
				if (property is FontNameProperty) {
					(property as FontNameProperty).DeleteCombinedFonts();
				}
			}
		}
		#endregion

		#region ScreenReaderTextKey

		/// <summary>
		/// Gets the screen reader text key.
		/// </summary>
		/// <value>
		/// The screen reader text key.
		/// </value>
		[DescriptionAttribute("The screen reader text key refers to a text identifier of a user defined translatable text")]
		public Property<string> ScreenReaderTextKey {
			get {
				return GetProperty(ScreenReaderTextKeyName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=ScreenReaderTextKeyName)]
		public string ScreenReaderTextKeyProperty {
			get {
				return ScreenReaderTextKey.TypedValue;
			}
			set {
				ScreenReaderTextKey.SetTypedExplicit(value);
			}
		}

		public bool ShouldSerializeScreenReaderTextKeyProperty() {
			// An empty key or a read-only key is not written.
			return !IsScreenReaderTextKeyReadOnly() && !string.IsNullOrEmpty(ScreenReaderTextKey.TypedValue);
		}

		/// <summary>
		/// Gets the screen reader text key.
		/// </summary>
		/// <returns>screen reader text key</returns>
		public string GetScreenReaderTextKey() {
			return (GetProperty(ScreenReaderTextKeyName) as Property<string>).TypedValue;
		}

		public virtual bool IsScreenReaderTextKeyReadOnly() {
			return false;
		}
		#endregion
		#region ScreenReaderTextDefinition

		/// <summary>
		/// Gets or sets the screen reader text definition.
		/// </summary>
		/// <value>
		/// The screen reader text definition.
		/// </value>
		[XmlAttribute()]
		public string ScreenReaderTextDefinition {
			get;
			set;
		}

		/// <summary>
		/// Sets the literal screen reader text definition.
		/// </summary>
		protected void SetLiteralScreenReaderTextDefinition() {
			// Set only for a literal value. A conditional or expression value leaves the previous
			// definition in place.
			if (!IsPropertyConditionalValueOrExpression(ScreenReaderTextName)) {
				ScreenReaderTextDefinition = GetScreenReaderText();
			}
		}
		#endregion
		#region ScreenReaderSystemText

		/// <summary>
		/// Gets or sets the screen reader system text.
		/// </summary>
		/// <value>
		/// The screen reader system text.
		/// </value>
		[XmlElement()]
		public SystemText ScreenReaderSystemText {
			get;
			set;
		}

		public bool ShouldSerializeScreenReaderSystemText() {
			return ScreenReaderSystemText != null;
		}
		#endregion

		#region ToolTipText

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		/// <value>
		/// The tool tip text.
		/// </value>
		[DescriptionAttribute("The Tooltip text that is shown for this control")]
		[DisallowInExpressionAttribute()]
		public RichTextProperty ToolTipText {
			get {
				return GetProperty (ToolTipTextName) as RichTextProperty;
			}
		}

		[XmlAttribute(AttributeName=ToolTipTextName)]
		public string ToolTipTextProperty {
			get {
				return ToolTipText.ToString();
			}
			set {
				ToolTipText.SetValue (value);
			}
		}

		public bool ShouldSerializeToolTipTextProperty() {
			if (IsToolTipTextReadOnly()) {
				return false;
			}
			// Written as an attribute only while the text is unparsed or is an expression. Parsed
			// text is written as an element by RichToolTipTextProperty instead.
			return ToolTipText.HasOnlyUnparsedText || ToolTipText.UseExpression;
		}

		public virtual bool IsToolTipTextReadOnly() {
			return false;
		}
		#endregion
		#region GetToolTipText

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		/// <returns>tool tip text</returns>
		public RichText GetToolTipText() {
			return ToolTipText.TypedValue;
		}
		#endregion
		#region RichToolTipTextProperty

		/// <summary>
		/// Gets or sets the rich tool tip text property.
		/// </summary>
		/// <value>
		/// The rich tool tip text property.
		/// </value>
		[XmlElement(ElementName=ToolTipTextName)]
		public RichText RichToolTipTextProperty {
			get {
				return ToolTipText.TypedValue;
			}
			set {
				ToolTipText.TypedValue = value;
			}
		}

		public virtual bool ShouldSerializeRichToolTipTextProperty() {
			// Excludes the conditional and expression forms, so at most one of the attribute,
			// element and conditional forms applies to a given state.
			return !ToolTipText.UseConditionalValue && !ToolTipText.UseExpression && ToolTipText.HasParsedText;
		}
		#endregion
		#region ConditionalToolTipTextProperty

		/// <summary>
		/// Gets or sets the conditional tool tip text property.
		/// </summary>
		/// <value>
		/// The conditional tool tip text property.
		/// </value>
		[XmlElement(ElementName="ConditionalToolTipText")]
		public ConditionalRichText ConditionalToolTipTextProperty {
			get {
				if (ToolTipText.UseConditionalValue) {
					// Builds the XML form on each read. Null is returned when the value is not
					// conditional.
					return XmlRichText.Create(ToolTipText.PropertyValue) as ConditionalRichText;
				}
				return null;
			}
			set {
				ToolTipText.SetXmlRichText(value);
			}
		}

		public virtual bool ShouldSerializeConditionalToolTipTextProperty() {
			return ToolTipText.UseConditionalValue;
		}
		#endregion
		#region ToolTipFontName

		/// <summary>
		/// Gets the tool tip font name.
		/// </summary>
		/// <value>
		/// The tool tip font name.
		/// </value>
		[DescriptionAttribute("The ToolTip font name refers to a user defined Font Definition. When cleared, the ToolTip font is derived from the system font")]
		public FontNameProperty ToolTipFontName {
			get {
				return GetProperty(ToolTipFontNameName) as FontNameProperty;
			}
		}

		[XmlAttribute(AttributeName=ToolTipFontNameName)]
		public string ToolTipFontNameProperty {
			get {
				return ToolTipFontName.ToString();
			}
			set {
				ToolTipFontName.SetValue(value);
			}
		}

		public virtual bool ShouldSerializeToolTipFontNameProperty() {
			// A conditional font is written even when its string form is empty.
			return ToolTipFontName.UseConditionalValue || !string.IsNullOrEmpty(this.ToolTipFontNameProperty);
		}

		/// <summary>
		/// Gets the tool tip font name.
		/// </summary>
		/// <returns>tool tip font name</returns>
		public string GetToolTipFontName() {
			return ToolTipFontName.TypedValue;
		}
		#endregion
		#region ToolTipKey

		/// <summary>
		/// Gets the tool tip key.
		/// </summary>
		/// <value>
		/// The tool tip key.
		/// </value>
		[DescriptionAttribute("The ToolTip key refers to a text identifier of a user defined translatable text")]
		public Property<string> ToolTipKey {
			get {
				return GetProperty(ToolTipKeyName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=ToolTipKeyName)]
		public string ToolTipKeyProperty {
			get {
				return ToolTipKey.TypedValue;
			}
			set {
				ToolTipKey.SetTypedExplicit(value);
			}
		}

		public bool ShouldSerializeToolTipKeyProperty() {
			return !IsToolTipKeyReadOnly() && !string.IsNullOrEmpty(ToolTipKey.TypedValue);
		}

		/// <summary>
		/// Gets the tool tip key.
		/// </summary>
		/// <returns>tool tip key</returns>
		public string GetToolTipKey() {
			return (GetProperty(ToolTipKeyName) as Property<string>).TypedValue;
		}

		public virtual bool IsToolTipKeyReadOnly() {
			return false;
		}
		#endregion
		#region ToolTipDefinition

		/// <summary>
		/// Gets or sets the ToolTipDefinition.
		/// </summary>
		/// <value>
		/// The tool tip definition.
		/// </value>
		[XmlElement()]
		public RichText ToolTipDefinition {
			get;
			set;
		}

		/// <summary>
		/// Sets the literal tool tip definition.
		/// </summary>
		protected void SetLiteralToolTipDefinition() {
			// Only a literal, already parsed tooltip is used. Otherwise the previous definition
			// stays.
			if (!ToolTipText.UseConditionalValue && !ToolTipText.UseExpression && ToolTipText.TypedValue.IsParsed) {
				ToolTipDefinition = ToolTipText.TypedValue;
			}
		}
		#endregion
		#region ToolTipFontDefinition

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		/// <value>
		/// The font name.
		/// </value>
		[XmlElement()]
		[Obsolete("Use ToolTipFont.FontDefinition in stead")]
		public StyleableFontDefinition ToolTipFontDefinition {
			// Always reads null, and the setter discards the value, so old documents that contain
			// this element still deserialize.
			get {
				return null;
			}
			set {
			}
		}
		#endregion
		#region ToolTipSystemText

		/// <summary>
		/// Gets or sets the tool tip system text.
		/// </summary>
		/// <value>
		/// The tool tip system text.
		/// </value>
		[XmlElement()]
		public SystemText ToolTipSystemText {
			get;
			set;
		}

		public bool ShouldSerializeToolTipSystemText() {
			return ToolTipSystemText != null;
		}
		#endregion

		#region Comment

		/// <summary>
		/// Gets the free comment.
		/// </summary>
		/// <value>
		/// The free comment.
		/// </value>
		[DescriptionAttribute("Enter your comments here")]
		public Property<string> Comment {
			get {
				return GetProperty(CommentName) as Property<string>;
			}
		}

		[XmlAttribute(AttributeName=CommentName)]
		public string CommentProperty {
			get {
				return (GetProperty(CommentName) as Property<string>).ToString();
			}
			set {
				(GetProperty(CommentName) as Property<string>).SetValue(value);
			}
		}

		public virtual bool ShouldSerializeCommentProperty() {
			// An empty comment is not written.
			return !string.IsNullOrEmpty(this.GetComment());
		}

		/// <summary>
		/// Gets the free comment.
		/// </summary>
		/// <returns>The free comment.</returns>
		public string GetComment() {
			return (string)(GetProperty(CommentName) as Property<string>).Value;
		}
		#endregion

		#region CustomProperties

		/// <summary>
		/// Gets the custom properties.
		/// </summary>
		/// <value>
		/// The custom properties.
		/// </value>
		[XmlArrayItem("CustomProperty", typeof(CustomPropertyDefinition))]
		[XmlArray(ElementName=CustomPropertiesName)]
		public CustomPropertyDefinitionCollection CustomProperties {
			get {
				return _customProperties;
			}
		}

		public bool ShouldSerializeCustomProperties() {
			return CustomProperties.Count > 0;
		}

		private void _customProperties_OnChanged(
			object sender,
			CustomPropertyDefinitionCollectionChangedEventArgs e
		) {
			// A rejected Add sets Cancel, which the collection can use to reject the addition. A
			// Remove drops the matching property by name.
			switch (e.Action) {
				case CustomPropertyDefinitionCollectionAction.Add:
					if (AddCustomProperty(e.Item)) {
						return;
					}
					e.Cancel = true;
					break;
				case CustomPropertyDefinitionCollectionAction.Remove:
					RemoveCustomProperty(e.Item);
					break;
			}
		}

		/// <summary>
		/// Adds the custom property.
		/// </summary>
		/// <param name="def">The def.</param>
		/// <returns>
		/// true if property is added
		/// </returns>
		internal bool AddCustomProperty(CustomPropertyDefinition def) {
			// A name that is already a property, including a lazy layout name that has not been
			// created yet, is rejected.
			bool result = !HasProperty(def.Name);
			if (result) {
				Property property = def.CreateProperty();
				// The property is registered before InitProperty runs, so initialization sees it
				// on the control.
				this.AddProperty(def.Name, property);
				def.InitProperty(property);
			}
			return result;
		}

		internal void RemoveCustomProperty(CustomPropertyDefinition def) {
			// A null definition is ignored.
			if (def != null) {
				this.RemoveProperty(def.Name);
			}
		}
		#endregion
		#region RouteItemName

		/// <summary>
		/// Gets or sets the name of the route item. 
		/// </summary>
		/// <value>
		/// The name of the route item.
		/// </value>
		[XmlIgnore()]
		public string RouteItemName {
			get;
			set;
		}
		#endregion
		#region TemplateName

		/// <summary>
		/// Gets or sets the name of the template. 
		/// </summary>
		/// <value>
		/// The name of the template.
		/// </value>
		[XmlIgnore()]
		public string TemplateName {
			get;
			set;
		}
		#endregion
		#region TemplateTarget

		/// <summary>
		/// Gets or sets the template target. 
		/// </summary>
		/// <value>
		/// The template target.
		/// </value>
		[XmlIgnore()]
		public TemplateTarget? TemplateTarget {
			get;
			set;
		}

		[XmlAttribute("TemplateTarget")]
		public string TemplateTargetProperty {
			get {
				if (TemplateTarget.HasValue) {
					return Enum.GetName(typeof(Shared.TemplateTarget), TemplateTarget.Value);
				}
				else {
					return null;
				}
			}
			set {
				// A null or empty value leaves the current target unchanged. An unknown name makes
				// Enum.Parse throw ArgumentException.
				if (!string.IsNullOrEmpty(value)) {
					TemplateTarget = (Shared.TemplateTarget)Enum.Parse(typeof(Shared.TemplateTarget), value);
				}
			}
		}

		public bool ShouldSerializeTemplateTargetProperty() {
			return TemplateTarget.HasValue;
		}
		#endregion
		#region PlaceHolderKind

		/// <summary>
		/// Gets or sets the kind of the place holder.
		/// </summary>
		/// <value>
		/// The kind of the place holder.
		/// </value>
		[XmlIgnore()]
		public ControlKind? PlaceHolderKind {
			get;
			set;
		}

		[XmlAttribute("PlaceHolderKind")]
		public string PlaceHolderKindProperty {
			get {
				if (PlaceHolderKind.HasValue) {
					return Enum.GetName(typeof(ControlKind), PlaceHolderKind.Value);
				}
				else {
					return null;
				}
			}
			set {
				// A null or empty value leaves the current kind unchanged. An unknown name makes
				// Enum.Parse throw ArgumentException.
				if (!string.IsNullOrEmpty(value)) {
					PlaceHolderKind = (ControlKind)Enum.Parse(typeof(ControlKind), value);
				}
			}
		}

		public bool ShouldSerializePlaceHolderKindProperty() {
			return PlaceHolderKind.HasValue;
		}
		#endregion

		#region InstanceIndex

		/// <summary>
		/// Gets or sets index of the internal instance that determines whether the control is the "root" of its text container and
		/// identifier generator.
		/// </summary>
		/// <value>
		/// The index of the instance.
		/// </value>
		[XmlAttribute()]
		public int InstanceIndex {
			get {
				return _instanceIndex;
			}
			set {
				_instanceIndex = value;
			}
		}

		public bool ShouldSerializeInstanceIndex() {
			// Only roots (index 0 or above) write the attribute. On read, a missing attribute
			// keeps the -1 set by InitProperties.
			return InstanceIndex >= 0;
		}
		#endregion
		#region GetId

		internal void GetId(StringBuilder builder, bool requireInstanceIndex) {
			// Appends the cached ID and returns, so the ancestor walk runs once per root.
			if (_id != null) {
				builder.Append(_id);
				return;
			}
			// Ancestors are added first, but only those with InstanceIndex >= 0, because they are
			// called with requireInstanceIndex true.
			if (Parent != null) {
				Parent.GetId(builder, true);
			}
			// A top-level call (requireInstanceIndex false) always appends the name. During the
			// ancestor walk, non-root ancestors add nothing.
			if (!requireInstanceIndex || InstanceIndex >= 0) {
				builder.Append(Name.TypedValue);
				// Index 0 adds no suffix and index 2 adds "_2". For example, a root parent named
				// "Page" with index 0 and this control named "Btn" with index 2 give "PageBtn_2".
				if (InstanceIndex > 0) {
					builder.Append('_');
					builder.Append(InstanceIndex);
				}
				// Only roots cache. The cache holds the whole builder text, so it must be called
				// with an empty builder or with one that holds only ancestor IDs.
				if (InstanceIndex >= 0) {
					_id = builder.ToString();
				}
			}
		}
		#endregion
		#region ID

		/// <summary>
		/// Gets the globally unique identifier of this instance.
		/// </summary>
		/// <value>
		/// The ID.
		/// </value>
		public string ID {
			get {
				if (_id != null) {
					return _id;
				}
				// A control with a negative InstanceIndex is rebuilt on each read, since GetId
				// does not cache it.
				StringBuilder result = new StringBuilder();
				GetId(result, false);
				return result.ToString();
			}
		}

		public virtual void ResetId() {
			// Only this control's cache is cleared; cached IDs of descendants are not affected.
			_id = null;
		}
		#endregion
		#region RootPrefix

		/// <summary>
		/// Gets the root prefix.
		/// </summary>
		/// <value>
		/// The root prefix.
		/// </value>
		public string RootPrefix {
			get {
				// The prefix is made of root ancestors only; this control's own name is left out.
				if (Parent != null) {
					StringBuilder builder = new StringBuilder();
					Parent.GetId(builder, true);
					return builder.ToString();
				}
				return string.Empty;
			}
		}
		#endregion
		#region Root

		/// <summary>
		/// Gets the index of the root.
		/// </summary>
		/// <value>
		/// The index of the root.
		/// </value>
		public BaseControl Root {
			get {
				// Climbs until it reaches a control with InstanceIndex >= 0, or one without a
				// parent.
				if (Parent != null && InstanceIndex < 0) {
					return Parent.Root;
				}
				return this;
			}
		}
		#endregion
		#region InstanceTabIndex

		/// <summary>
		/// Gets or sets the index of the template instance tab. Used by an Index Item Button
		/// </summary>
		/// <value>
		/// The index of the instance tab.
		/// </value>
		[XmlIgnore()]
		public int InstanceTabIndex {
			get;
			set;
		}

		/// <summary>
		/// Does nothing here. Subclasses that take part in tab order override it and advance
		/// tabIndex.
		/// </summary>
		internal virtual void SetTabIndex(ref int tabIndex) {
		}

		internal virtual int GetTabIndex() {
			return this.InstanceTabIndex;
		}
		#endregion
		#region GetStyleElementContext

		/// <summary>
		/// Gets the style element context.
		/// </summary>
		/// <returns>
		/// Returns the style element context.
		/// </returns>
		public IStyleElementContext GetStyleElementContext() {
			if (ContextProvider != null) {
				return ContextProvider.GetStyleElementContext();
			}
			return null;
		}
		#endregion
		#region GetControlStyleContext

		/// <summary>
		/// Gets the control style context.
		/// </summary>
		/// <returns>
		/// Returns the control style context.
		/// </returns>
		public IControlStyleContext GetControlStyleContext() {
			IProvideControlStyleContext controlStyleContextProvider = TypeContextProvider as IProvideControlStyleContext;
			if (controlStyleContextProvider != null) {
				return controlStyleContextProvider.GetControlStyleContext();
			}
			return null;
		}
		#endregion


		#region CreateProperty

		protected override Property CreateProperty(string name) {
			// Builds a lazy layout property on first access. Its initial value must match the one
			// in the static dictionary, otherwise HasDefaultValue and the Get* fallbacks would
			// disagree.
			if (BaseControlDefaultPropertyValues.ContainsKey(name)) {
				switch (name) {
					case ScreenReaderTextName:
						return new Property<string>("") { IsStyleable = false, IsEmptyAllowed = true };
					case VisibilityName:
						return new Property<Visibility>(Types.Visibility.Visible);
					case RowIndexName:
						return new Property<Cardinal>(new Cardinal(0)) { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false };
					case ColumnIndexName:
						return new Property<Cardinal>(new Cardinal(0)) { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false };
					case RowSpanName:
						return new Property<Cardinal>(new Cardinal(1)) { IsStyleable = false, IsConditionalValueAllowed = false };
					case ColSpanName:
						return new Property<Cardinal>(new Cardinal(1)) { IsStyleable = false, IsConditionalValueAllowed = false };
					case HorizontalAlignmentName:
						return new Property<HorizontalAlignment>(Types.HorizontalAlignment.Left);
					case VerticalAlignmentName:
						return new Property<VerticalAlignment>(Types.VerticalAlignment.Top);
					case BackgroundName:
						return new Property<Brush>(SolidColorBrush.TransparentBrush);
					case MarginName:
						return new Property<Thickness>(new Thickness(0));
					case MinWidthName:
						return new Property<Cardinal>(new Cardinal(0)) { ShowInPropertyGrid = false };
					case MinHeightName:
						return new Property<Cardinal>(new Cardinal(0)) { ShowInPropertyGrid = false };
					case MaxWidthName:
						return new Property<Cardinal>(Cardinal.Infinite()) { ShowInPropertyGrid = false };
					case MaxHeightName:
						return new Property<Cardinal>(Cardinal.Infinite()) { ShowInPropertyGrid = false };
					case ControlStyleName:
						// Only keys that IsValidControlStyle accepts can be set. Because the
						// predicate is checked against the current style context, validity can
						// change as styles are added.
						return new PredicateProperty<string>(s => IsValidControlStyle(s), string.Empty) { IsConditionalValueAllowed = false, IsStyleable = false, IsEmptyAllowed = true, ShowInPropertyGrid = false};
				}
			}
			// A name that is not a lazy layout property gives null.
			return null;
		}

		public override bool HasProperty(string name) {
			// Also true for lazy names that have not been created, so CopyTo and AddCustomProperty
			// treat them as existing.
			return base.HasProperty(name) || BaseControlDefaultPropertyValues.ContainsKey(name);
		}

		public override void ExplicitInitProperties() {
			// Creates every lazy property at once, for example before code that walks Properties
			// and must see all of them.
			foreach (string propertyName in BaseControlDefaultPropertyValues.Keys) {
				AddProperty(propertyName);
			}
		}
		#endregion
		#region GetProperties

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="predicate">Predicate to select the properties</param>
		/// <param name="recursively">If true then child and nested properties are also selected</param>
		/// <returns>
		/// List O fproperties to select
		/// </returns>
		public List<Property> GetProperties(
			Predicate<Property> predicate,
			bool recursively
		) {
			return BaseControl.GetProperties(predicate, recursively, this.Properties);
		}

		public static List<Property> GetProperties(
			Predicate<Property> predicate,
			bool recursively,
			IEnumerable<Property> properties
		) {
			List<Property> result = new List<Property>();
			AddProperties(predicate, recursively, properties, result);
			return result;
		}

		internal static void AddProperties(
			Predicate<Property> predicate,
			bool recursively,
			IEnumerable<Property> properties,
			IList<Property> result
		) {
			// The recursively flag is accepted but not used here, so only top-level properties are
			// checked.
			foreach (Property property in properties) {
				if (predicate(property)) {
					result.Add(property);
				}
			}
		}
		#endregion
		#region IsAllowedInside

		/// <summary>
		/// Determines whether this control is allowed inside control with the indicated kind.
		/// </summary>
		/// <param name="parentControlKind">Kind of the parent control.</param>
		/// <param name="errorMessage">The error message is the control is not allowed inside indicated control kind</param>
		/// <returns>
		/// Returns true if indicated indicated Control Kind is allowed, else false
		/// </returns>
		public virtual bool IsAllowedInside(
			ControlKind parentControlKind,
			out string errorMessage
		) {
			errorMessage = string.Empty;
			switch (parentControlKind) {
				case ControlKind.TableControl:
					// A Table Control rejects every child kind at this level.
					errorMessage = string.Format("{0} control not allowed in Table Control", Kind);
					return false;
				case ControlKind.TableRowControl:
					// Reading RowIndex and RowSpan here creates those properties if they did not
					// exist yet. A child of a Table Row Control must have row index 0 and row span
					// 1.
					if (RowIndex.TypedValue.Value > 0) {
						errorMessage = "RowIndex must be 0 for child of Table Row Control";
						return false;
					} 
					if (RowSpan.TypedValue.Value > 1) {
						errorMessage = "RowSpan may not exceed 1 for child of Table Row Control";
						return false;
					} 
					return true;
			}
			// Any other parent kind is allowed, and errorMessage stays empty.
			return true;
		}

		/// <summary>
		/// Determines whether this control is allowed inside control with the indicated kind.
		/// </summary>
		/// <param name="parentControlKind">Kind of the parent control.</param>
		/// <returns>
		/// Returns true if indicated indicated Control Kind is allowed, else false
		/// </returns>
		public bool IsAllowedInside(
			ControlKind parentControlKind
		) {
			string errorMessage;
			return IsAllowedInside(parentControlKind, out errorMessage);
		}
		#endregion
	}
}
