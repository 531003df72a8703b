/*
 * Serves as the base for suppress buttons that hand the errors of a route item collection to
 * SetErrors. It adds an IncludeGroupErrors flag, default true, that decides whether group errors
 * are part of that set. The flag is exposed as a string XML attribute, written only when it
 * differs from the default.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class RouteItemsSuppressButton : BaseSuppressButton
    {
        internal const string IncludeGroupErrorsName = "IncludeGroupErrors";

        protected override void InitProperties()
        {
            base.InitProperties();

            // InitProperties must register the flag before the IncludeGroupErrors getter or
            // SetRouteItems can read it.
            this.AddProperty(IncludeGroupErrorsName, new Property<bool>(true) { IsStyleable = false });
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

        protected void SetRouteItems(RouteItemCollection routeItems)
        {
            // The current flag value is read at each call, so changing it affects the next
            // SetRouteItems call.
            this.SetErrors(routeItems.GetErrors(GetIncludeGroupErrors()));
        }
    }
}
