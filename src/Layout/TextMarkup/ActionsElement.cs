/*
 * Base for markup runs that a user can act on, giving each a name, a link to its parent control
 * and an optional click handler read from a string attribute. ID joins the parent's ID and Name
 * with an underscore. Parent is skipped by XML serialization and can only be assigned inside the
 * assembly, so ID stays empty after deserialization until Parent is set.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.TextMarkup
{
    public abstract class ActionsElement : RunElement, IControl
    {
        private IControl _parent;

        protected ActionsElement()
        {
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlIgnore]
        public IControl Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        public string ID
        {
            get
            {
                // Example: parent ID "page1" and Name "ok" give "page1_ok". A null parent, an
                // empty parent ID or an empty Name gives string.Empty, never a partial ID.
                return Parent != null && !string.IsNullOrEmpty(Parent.ID) && !string.IsNullOrEmpty(Name) ?
                       Parent.ID + "_" + Name : string.Empty;
            }
        }

        #region OnClick

        [XmlAttribute]
        public string OnClick { get; set; }

        /// <summary>
        /// The empty OnClick that subclasses set in their constructors emits no attribute.
        /// </summary>
        public bool ShouldSerializeOnClick()
        {
            return !string.IsNullOrEmpty(OnClick);
        }

        public EventHandler GetOnClick()
        {
            EventHandler result = null;

            // Conversion uses whatever TypeConverter is registered for EventHandler. If that
            // converter cannot read strings, or conversion throws for any reason, the method
            // returns null, so callers must check the result.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(EventHandler));
            if (converter.CanConvertFrom(typeof(string)))
            {
                try
                {
                    result = (EventHandler)converter.ConvertFromString(OnClick);
                }
                catch
                {
                    result = null;
                }
            }

            return result;
        }

        #endregion OnClick

    }
}
