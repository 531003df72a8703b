/*
 * Adds an edit mask string property to bordered input controls; it is empty by default and hidden
 * from the property grid. The mask is reachable as a typed property, as an XML attribute written
 * only when it differs from its default, and through GetEditMask, and all three read the same
 * registered property by name.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System.Resources;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class EditMaskInputControl
        : BorderInputControl
    {
        #region Constructors

        protected EditMaskInputControl()
        {
        }

        #endregion

        #region Part01 Init Properties

        internal const string EditMaskName = "EditMask";

        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(EditMaskName, new Property<string>("") { IsEmptyAllowed = true });

            // The property is still registered and serialized; only its property grid entry is
            // hidden.
            this.EditMask.ShowInPropertyGrid = false;
        }

        #endregion

        #region Properties

        #region EditMask

        [Description("Specify an edit mask to limit the text that can be entered in the string text box")]
        public Property<string> EditMask
        {
            get { return this.GetProperty(EditMaskName) as Property<string>; }
        }

        [XmlAttribute(AttributeName = EditMaskName)]
        public string EditMaskProperty
        {
            get
            {
                return (this.GetProperty(EditMaskName) as Property<string>).ToString();
            }
            set
            {
                (this.GetProperty(EditMaskName) as Property<string>).SetValue(value);
            }
        }

        public virtual bool ShouldSerializeEditMaskProperty()
        {
            return !this.EditMask.HasDefaultValue;
        }

        public string GetEditMask()
        {
            // Unlike EditMaskProperty, this reads the raw Value and casts it, rather than using
            // the property's string form.
            return (string)(this.GetProperty(EditMaskName) as Property<string>).Value;
        }
        #endregion
        #endregion

    }

}
