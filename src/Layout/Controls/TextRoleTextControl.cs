/*
 * Defines an abstract text control whose main text, screen-reader text and tool tip are tied to
 * named text roles. Text-source and role-name properties live in the property bag with XML
 * attribute mirrors. The read-only checks use the chosen source to decide whether a role name, a
 * literal text or a system-text key applies. SetDatamodelRoleName keeps the previous role name as
 * a font role, which RoleFontName and GetRoleTextFontName then report for the main text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	public abstract class TextRoleTextControl : BindableTextControl
	{
		internal const string RoleNameName = "RoleName";
		internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
		internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";
		internal const string ToolTipTextSourceName = "ToolTipTextSource";
		internal const string ToolTipRoleNameName = "ToolTipRoleName";

        /// <summary>
        /// Role name saved by SetDatamodelRoleName for font lookup; when null or empty, the current
        /// RoleName also serves as the font role.
        /// </summary>
        String _roleFontName;


        /// <summary>
        /// Same set as the role-name read-only checks below: true only for Role1, SystemRole1,
        /// ImageRole1 and Text.
        /// </summary>
        protected bool IsBindable(TextRoleTextSource textRoleTextSource)
        {
            switch (textRoleTextSource)
            {
                case TextRoleTextSource.Role1:
                case TextRoleTextSource.SystemRole1:
                case TextRoleTextSource.ImageRole1:
                    return true;
                default:
                    return (textRoleTextSource == TextRoleTextSource.Text);
            }
        }

		protected override void InitProperties()
		{
			base.InitProperties();

			//add properties to the property bag		
			AddProperty(RoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  IsConditionalValueAllowed = false,
												  PropertyEditor = PropertyEditor.Text
											  });
			// Both text sources default to None, meaning there is no screen-reader text or tool
			// tip until a source is chosen.
			AddProperty(ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
			AddProperty(ScreenReaderRoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  IsConditionalValueAllowed = false,
												  PropertyEditor = PropertyEditor.Text
											  });
			AddProperty(ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.None) { IsStyleable = false, IsConditionalValueAllowed = false });
			AddProperty(ToolTipRoleNameName, new Property<string>(String.Empty)
											  {
												  IsStyleable = false,
												  IsEmptyAllowed = true,
												  IsConditionalValueAllowed = false,
												  PropertyEditor = PropertyEditor.Text
											  });
		}

		/// <summary>
		/// The RoleName property gets or sets the RoleName that must be used by the control to get the text to display.
		/// </summary>
		[Description("The value indicates which text role of the control should be used to determine the text to display")]
		public Property<string> RoleName
		{
			get { return GetProperty(RoleNameName, true) as Property<string>; }
		}

		[XmlAttribute(AttributeName = RoleNameName)]
		public string RoleNameProperty
		{
			get { return RoleName.TypedValue; }
			set { RoleName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Always true, so RoleName is written even when empty, unlike the role-name checks that
		/// skip empty values.
		/// </summary>
		public virtual bool ShouldSerializeRoleNameProperty()
		{
			return true;
		}

        /// <summary>
        /// Saves the current role name as the font role before replacing RoleName. For example,
        /// with RoleName "Caption", SetDatamodelRoleName("Question") leaves RoleFontName "Caption"
        /// and RoleName "Question"; a second call would save "Question" instead.
        /// </summary>
        public void SetDatamodelRoleName(String role)
        {
            _roleFontName = GetRoleName();
            RoleNameProperty = role;
        }

        [XmlAttribute]
        public String RoleFontName
        {
            // Falls back to the current role name when no font role was saved, so the getter never
            // returns the empty saved value while a role name is set.
            get
            {
                if (!String.IsNullOrEmpty(_roleFontName))
                    return _roleFontName;
                return GetRoleName();
            }
            set { _roleFontName = value; }
        }

        /// <summary>
        /// With a saved "caption" and RoleName "Caption", the case-insensitive match means no
        /// attribute is written, and reading back yields the role name instead.
        /// </summary>
        public virtual bool ShouldSerializeRoleFontName()
        {
            //if roleFontName is null, no serialization of RoleFontName
            if (String.IsNullOrEmpty(_roleFontName))
                return false;
            //if rolefontname and rolename are identical, no serialization needed
            if (StringComparer.OrdinalIgnoreCase.Equals(_roleFontName, GetRoleName()))
                return false;
            return true;
        }

		public String GetRoleName()
		{
		    return RoleName.TypedValue;
		}

		public virtual bool IsRoleNameReadOnly()
		{
			return false;
		}

		/// <summary>
		/// The ScreenReaderTextSource property gets or sets the source of the screen reader text
		/// </summary>
		[Description("With the ScreenReaderTexSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
		[SizeProperty]
		public Property<TextRoleTextSource> ScreenReaderTextSource
		{
			get { return GetProperty(ScreenReaderTextSourceName, true) as Property<TextRoleTextSource>; }
		}

		[XmlAttribute(AttributeName = ScreenReaderTextSourceName)]
		public TextRoleTextSource ScreenReaderTextSourceProperty
		{
			get { return ScreenReaderTextSource.TypedValue; }
			set { ScreenReaderTextSource.SetTypedExplicit(value); }
		}

		/// <summary>
		/// None is the default, so only an explicitly chosen source is written.
		/// </summary>
		public virtual bool ShouldSerializeScreenReaderTextSourceProperty()
		{
		    return ScreenReaderTextSource.TypedValue != TextRoleTextSource.None;
		}

		public Property<string> ScreenReaderRoleName
		{
			get { return GetProperty(ScreenReaderRoleNameName, true) as Property<string>; }
		}

		[XmlAttribute(AttributeName = ScreenReaderRoleNameName)]
		public string ScreenReaderRoleNameProperty
		{
			get { return ScreenReaderRoleName.TypedValue; }
			set { ScreenReaderRoleName.SetTypedExplicit(value); }
		}

		/// <summary>
		/// Written only while the source uses a role name and that name is non-empty.
		/// </summary>
		public virtual bool ShouldSerializeScreenReaderRoleNameProperty()
		{
			return !IsScreenReaderRoleNameReadOnly() && !String.IsNullOrEmpty(GetScreenReaderRoleName());
		}

		public String GetScreenReaderRoleName()
		{
			return (GetProperty(ScreenReaderRoleNameName, true) as Property<string>).TypedValue;
		}

		/// <summary>
		/// The role name is editable only for Role1, SystemRole1, ImageRole1 and Text, matching
		/// IsBindable.
		/// </summary>
		public virtual bool IsScreenReaderRoleNameReadOnly()
		{
			return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Role1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.SystemRole1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.ImageRole1
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.Text;
		}

		/// <summary>
		/// Literal text is editable for Literal and ImageRole1, so ImageRole1 leaves both the role
		/// name and the literal text editable.
		/// </summary>
		public override bool IsScreenReaderTextReadOnly()
		{
			return ScreenReaderTextSource.TypedValue != TextRoleTextSource.Literal
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.ImageRole1;
		}

		/// <summary>
		/// The system-text key is editable for SystemText and SystemRole1, so SystemRole1 leaves
		/// both the role name and the key editable.
		/// </summary>
		public override bool IsScreenReaderTextKeyReadOnly()
		{
			return ScreenReaderTextSource.TypedValue != TextRoleTextSource.SystemText
			       && ScreenReaderTextSource.TypedValue != TextRoleTextSource.SystemRole1;
		}

		[Description("With the ToolTipTextSource property you can set whether there should be a tool tip and if so which bound element should be its source")]
		[SizeProperty]
		public Property<TextRoleTextSource> ToolTipTextSource
		{
			get { return GetProperty(ToolTipTextSourceName, true) as Property<TextRoleTextSource>; }
		}

		[XmlAttribute(AttributeName = ToolTipTextSourceName)]
		public TextRoleTextSource ToolTipTextSourceProperty
		{
			get { return ToolTipTextSource.TypedValue; }
			set { ToolTipTextSource.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeToolTipTextSourceProperty()
		{
		    return ToolTipTextSource.TypedValue != TextRoleTextSource.None;
		}

		public Property<string> ToolTipRoleName
		{
			get { return GetProperty(ToolTipRoleNameName, true) as Property<string>; }
		}

		[XmlAttribute(AttributeName = ToolTipRoleNameName)]
		public string ToolTipRoleNameProperty
		{
			get { return ToolTipRoleName.TypedValue; }
			set { ToolTipRoleName.SetTypedExplicit(value); }
		}

		public virtual bool ShouldSerializeToolTipRoleNameProperty()
		{
			return !IsToolTipRoleNameReadOnly() && !String.IsNullOrEmpty(GetToolTipRoleName());
		}

		public String GetToolTipRoleName()
		{
			return (GetProperty(ToolTipRoleNameName, true) as Property<string>).TypedValue;
		}

		public virtual bool IsToolTipRoleNameReadOnly()
		{
			return ToolTipTextSource.TypedValue != TextRoleTextSource.Role1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.SystemRole1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.ImageRole1
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.Text;
		}

		/// <summary>
		/// Same split as the screen-reader checks, applied to the tool-tip source.
		/// </summary>
		public override bool IsToolTipTextReadOnly()
		{
			return ToolTipTextSource.TypedValue != TextRoleTextSource.Literal
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.ImageRole1;
		}

		public override bool IsToolTipKeyReadOnly()
		{
			return ToolTipTextSource.TypedValue != TextRoleTextSource.SystemText
			       && ToolTipTextSource.TypedValue != TextRoleTextSource.SystemRole1;
		}

        /// <summary>
        /// Matches propertyName ignoring case, so it must not be null. The main text reports
        /// RoleFontName. The tool tip reports GetFontName on ToolTipRoleName only while that role
        /// name is editable, and null otherwise. Every other property goes to the base.
        /// </summary>
        public override String GetRoleTextFontName(string propertyName)
        {
            if ((propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase)))
            {
                return RoleFontName;
            }
            if (propertyName.Equals(ToolTipTextName, StringComparison.OrdinalIgnoreCase))
            {
                if (!IsToolTipRoleNameReadOnly())
                {
                    // The data-model flag from GetFontName is not needed here and is discarded.
                    bool isDataModelRole;
                    return GetFontName(ToolTipRoleName, false, out isDataModelRole);
                }
                return null;
            }
            return base.GetRoleTextFontName(propertyName);
        }
	}
}
