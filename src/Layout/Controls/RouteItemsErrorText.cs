/*
 * Serves as the base for text controls that show the first relevant error from a route item
 * collection, filtered by error kind. It registers an error kind filter and an IncludeGroupErrors
 * flag as properties, each exposed as a string XML attribute. Its three role names default to
 * "Message" and are written only when changed. SetRouteItems picks the error, may replace a route
 * error's message with RouteErrorText, and fills Text from a role text or through SetText.
 * CreateSystemTexts must run for RouteErrorText to come from a system text, which AddSystemtexts
 * then reports.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System.Globalization;
using System;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class RouteItemsErrorText : TextRoleTextControl, IHasCultureInfo
    {
        internal const string ErrorKindFilterName = "ErrorKindFilter";
        public const string IncludeGroupErrorsName = "IncludeGroupErrors";

        /// <summary>
        /// Set only by CreateSystemTexts, and only when route errors pass the filter. When present,
        /// its text takes precedence over _routeErrorText.
        /// </summary>
        private SystemText _routeErrorSystemText;
        private string _routeErrorText;

        protected RouteItemsErrorText() { }
        
        [XmlIgnore]
        public CultureInfo CultureInfo { get; set; }

        protected override void InitProperties()
        {
            base.InitProperties();

            this.RoleName.SetTypedExplicit("Message");
            this.ScreenReaderRoleName.SetTypedExplicit("Message");
            this.ToolTipRoleName.SetTypedExplicit("Message");


            // The filter starts empty, and an empty filter admits every error kind.
            this.AddProperty(ErrorKindFilterName, new Property<ErrorKindFilter> (new ErrorKindFilter()) { IsStyleable = false, IsEmptyAllowed = true});
            this.AddProperty(IncludeGroupErrorsName, new Property<bool>(true) { IsStyleable = false });
        }

        [System.ComponentModel.Description("The ErrorKindFilter determines which type of errors should be displayed")]
        public Property<ErrorKindFilter> ErrorKindFilter
        {
            get { return this.GetProperty(ErrorKindFilterName, true) as Property<ErrorKindFilter>; }
        }

        public bool ShouldSerializeErrorKindFilterProperty()
        {
            // The filter is written when it is not a simple value (for example conditional), or
            // when it lists at least one kind.
            return (this.ErrorKindFilter.HasSimpleValue == false || this.GetErrorKindFilter().Count > 0);
        }

        [XmlAttribute("ErrorKindFilter")]
        public string ErrorKindFilterProperty
        {
            get { return this.ErrorKindFilter.ToString(); }
            set { this.ErrorKindFilter.SetValue(value); }
        }

        public ErrorKindFilter GetErrorKindFilter()
        {
            return this.ErrorKindFilter.TypedValue;
        }

        [System.ComponentModel.Description("A value indicating whether this element is IncludeGroupErrors in the user interface (UI)")]
        public Property<bool> IncludeGroupErrors
        {
            get { return this.GetProperty(IncludeGroupErrorsName, true) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = "IncludeGroupErrors")]
        public string IncludeGroupErrorsProperty
        {
            get { return this.IncludeGroupErrors.ToString(); }
            set { this.IncludeGroupErrors.SetValue(value); }
        }

        public virtual bool ShouldSerializeIncludeGroupErrorsProperty()
        {
            return this.IncludeGroupErrors.HasDefaultValue == false;
        }

        public bool GetIncludeGroupErrors()
        {
            return this.IncludeGroupErrors.TypedValue;
        }

        public override bool ShouldSerializeRoleNameProperty()
        {
            // Written unless the role name is explicitly set to "Message" in any letter case. For
            // example, an explicit "message" is not written.
            return !this.RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.RoleNameProperty, "Message");
        }

        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            return !this.ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.ScreenReaderRoleNameProperty, "Message");
        }

        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            return !this.ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.ToolTipRoleNameProperty, "Message");
        }

        public override bool ShouldSerializeRichTextProperty()
        {
            // The control's text is filled from errors at run time, so it is never serialized.
            return false;
        }

        protected void SetRouteItems(RouteItemCollection routeItems)
        {
            // Group errors are included according to IncludeGroupErrors. When there is no relevant
            // error, or its kind is filtered out, Text is left as it was, not cleared.
            Error firstRelevantError = routeItems.GetErrors(GetIncludeGroupErrors()).FirstRelevant;
            if (firstRelevantError == null || IsAllowedErrorKind(firstRelevantError.ErrorKind))
            {
                if (firstRelevantError != null && firstRelevantError.ErrorKind == ErrorKind.Route && !string.IsNullOrEmpty(RouteErrorText))
                {
                    // This changes the message on the error object itself, so other readers of the
                    // collection see it too.
                    firstRelevantError.Message = RouteErrorText;
                }

                // A text registered for the current role name takes precedence over the default
                // formatting in SetText.
                if (firstRelevantError != null && firstRelevantError.RoleTexts.ContainsKey(RoleName.TypedValue))
                {
                    Text.TypedValue.Text = firstRelevantError.RoleTexts[RoleName.TypedValue];
                }
                else if (firstRelevantError != null)
                {
                    SetText(firstRelevantError);
                }
            }
        }

        protected void CreateSystemTexts()
        {
            if (this.IsAllowedErrorKind(ErrorKind.Route))
            {
                this._routeErrorSystemText = CreateRouteText();
            }
        }

        private static SystemText CreateRouteText()
        {
            // The text is looked up later by this key.
            return new SystemText()
            {
                Key = "txtAnswerRequired",
            };
        }

        protected bool IsAllowedErrorKind(ErrorKind errorkind)
        {
            // Example: with filter [Route], ErrorKind.Route gives true and every other kind gives
            // false. With an empty filter every kind gives true.
            if (this.GetErrorKindFilter().Count == 0)
            {
                return true;
            }
            else
            {
                foreach (ErrorKind item in this.GetErrorKindFilter())
                {
                    if (errorkind == item)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // XML SERIALIZATION BEGIN

        [XmlAttribute()]
        public string RouteErrorText
        {
            get
            {
                if (this._routeErrorSystemText != null)
                {
                    return this._routeErrorSystemText.Text;
                }

                // Falls back to the attribute value only when no route system text was created.
                return this._routeErrorText;
            }

            set
            {
                // The setter stores only the plain text, which the getter ignores while a system
                // text exists.
                this._routeErrorText = value;
            }
        }

        public bool ShouldSerializeRouteErrorText()
        {
            return !string.IsNullOrEmpty(RouteErrorText);
        }

        // XML SERIALIZATION END

        public override void AddSystemtexts(IList<ISystemText> texts)
        {
            // The route error system text is added after the base texts, and only if
            // CreateSystemTexts created it.
            base.AddSystemtexts(texts);

            if (this._routeErrorSystemText != null)
            {
                texts.Add(this._routeErrorSystemText);
            }
        }
    }
}
