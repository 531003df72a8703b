/*
 * Abstract text control for route items that sets its three role names to "Question" and adds a
 * SelectedName property that cannot be styled and defaults to FullName. The ShouldSerialize
 * methods leave a role name or SelectedName out of the XML while it still holds that default, so
 * only changed values are written. Subclasses call GetName with a RouteItem or RouteItemDefinition
 * to get either the local or the full name, as SelectedName chooses. ExtractVisibility turns a
 * route item's status into a visibility.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;
    using PritaNor.Blaise.Data.DataValues;

    #endregion

    public abstract class RouteItemText : TextRoleTextControl
    {
        public const string SelectedNameName = "SelectedName";

        protected RouteItemText()
        {
        }

        protected override void InitProperties()
        {
            // The base setup runs first, so the "Question" values set below replace the role names
            // it set.
            base.InitProperties();

            // override the default roleName.
            RoleName.SetTypedExplicit("Question");
            ScreenReaderRoleName.SetTypedExplicit("Question");
            ToolTipRoleName.SetTypedExplicit("Question");

            // The FullName default here must match the one that
            // ShouldSerializeSelectedNameProperty compares against.
            this.AddProperty(SelectedNameName, new Property<DisplayName>(DisplayName.FullName) { IsStyleable = false });
        }

        public override bool ShouldSerializeDataKind()
        {
            return false;
        }

        public override bool ShouldSerializeRoleNameProperty()
        {
            // The comparison ignores case, so an explicit "question" also counts as the default
            // and is not written. Any value that is not explicit is always written.
            return !RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.RoleNameProperty, "Question");
        }

        public override bool ShouldSerializeScreenReaderRoleNameProperty()
        {
            return !ScreenReaderRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.ScreenReaderRoleNameProperty, "Question");
        }

        public override bool ShouldSerializeToolTipRoleNameProperty()
        {
            return !ToolTipRoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(this.ToolTipRoleNameProperty, "Question");
        }

        [Description("This value determines whether the local name or, to eliminate ambiguity, the fully qualified name of the bound element should be displayed")]
        public Property<DisplayName> SelectedName
        {
            get { return this.GetProperty(SelectedNameName, true) as Property<DisplayName>; }
        }

        [XmlAttribute("SelectedName")]
        public string SelectedNameProperty
        {
            get { return SelectedName.ToString(); }
            set { SelectedName.SetValue(value); }
        }

        public bool ShouldSerializeSelectedNameProperty()
        {
            // The attribute is written unless it holds a simple value equal to the FullName
            // default.
            return !SelectedName.HasSimpleValue || SelectedName.TypedValue != DisplayName.FullName;
        }

        public DisplayName GetSelectedName()
        {
            return this.SelectedName.TypedValue;
        }

        public virtual bool IsSelectedNameReadOnly()
        {
            return false;
        }

        internal static Visibility ExtractVisibility(RouteItem routeItem)
        {
            // A null route item gives Collapsed.
            if (routeItem != null)
            {
                RouteStatus status = routeItem.RouteStatus;
                // Only the Ask and Show statuses give Visible. Every other status falls through to
                // Collapsed.
                if (status == RouteStatus.Ask || status == RouteStatus.Show)
                {
                    return Types.Visibility.Visible;
                }
            }

            return Types.Visibility.Collapsed;
        }

        protected string GetName(RouteItem item)
        {
            DisplayName selectedName = GetSelectedName();
            // Any SelectedName other than LocalName, FullName included, returns the full Name.
            if (selectedName == DisplayName.LocalName)
            {
                return item.LocalName;
            }

            return item.Name;
        }

        protected string GetName(RouteItemDefinition item)
        {
            DisplayName selectedName = GetSelectedName();
            if (selectedName == DisplayName.LocalName)
            {
                return item.LocalName;
            }

            return item.Name;
        }
    }
}
