/*
 * Holds the outcome of a single check: its kind, its boolean value and a suppression flag that
 * only takes effect for failed signals. The property setters keep the flag consistent with the
 * kind, and a change to the effective suppression raises the Changed event. ReadXmlAttributes and
 * WriteXmlAttributes map these three values to and from attributes on whatever element the reader
 * or writer is positioned on, so the caller owns the surrounding element.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Meta.Runtime.Expressions;
    using PritaNor.Blaise.Meta.Runtime;

    public class CheckValue : ICheckValue, INotifyChange
    {

        #region xml format
        private const string xmlIsSuppressed = "IsSuppressed";
        private const string xmlKind = "Kind";
        private const string xmlValue = "Value";
        #endregion

        protected internal CheckValue()
        {
        }

        /// <param name="kind">The kind of check.</param>
        /// <param name="value">The value of the check.</param>
        /// <param name="isSuppressed">Only relevant if the kind is checkrule.</param>
        protected internal CheckValue(CheckKind kind, bool value, bool isSuppressed)
        {
            _kind = kind;
            _value = value;
            _isSuppressed = isSuppressed;
        }

        #region properties and fields
        private bool _value;
        public bool Value
        {
            get { return _value; }
            protected internal set { _value = value; }
        }

        /// <summary>
        /// The kind of check.
        /// </summary>
        CheckKind _kind;
        public CheckKind Kind
        {
            get { return _kind; }
            // Setting the kind to Check clears the stored suppression flag, so a later switch back
            // to Signal does not bring back an old suppression.
            protected internal set
            {
                _kind = value;
                // this check has no suppression functionality
                if (value == CheckKind.Check)
                {
                    _isSuppressed = false;
                }

            }
        }

        /// <summary>
        /// Only valid if the kind is check rule.
        /// </summary>
        private bool _isSuppressed;
        public bool IsSuppressed
        {
            // This returns the effective flag, not the stored one: for example a stored true with
            // Kind Signal and Value true reads as false.
            get { return _isSuppressed && Kind == CheckKind.Signal && !Value; }
            set
            {
                // Because the effective value is compared before and after the change, Changed
                // fires only when the visible result flips; setting true on a passed or Check-kind
                // value stores it without raising the event.
                bool oldValue = IsSuppressed;
                _isSuppressed = value;
                if (oldValue != IsSuppressed)
                {
                    NotifyChange(xmlIsSuppressed);
                }
            }
        }

        #endregion

        #region XML
        internal static bool IsValueAhead(XmlReader reader)
        {
            // Only tests whether the current element has a Kind attribute; the reader's position
            // does not change.
            return reader.GetAttribute(xmlKind) != null;
        }

        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            // Kind is assigned through its setter so that a Check kind clears suppression; parsing
            // ignores case, and a missing Kind or Value attribute makes the parse or conversion
            // throw.
            Kind = (CheckKind)Enum.Parse(typeof(CheckKind), reader.GetAttribute(xmlKind), true);
            Value = XmlConvert.ToBoolean(reader.GetAttribute(xmlValue));
            if (Kind == CheckKind.Signal)
            {
                string suppressionValue = reader.GetAttribute(xmlIsSuppressed);
                // An absent or empty suppression attribute is read as not suppressed.
                if (string.IsNullOrEmpty(suppressionValue))
                {
                    _isSuppressed = false;
                }
                else
                {
                    _isSuppressed = XmlConvert.ToBoolean(suppressionValue);
                }
            }
        }

        protected internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(CheckKind), Kind));
            writer.WriteAttributeString(xmlValue, XmlConvert.ToString(Value));
            // The effective IsSuppressed is written, so a signal whose stored flag is true but
            // whose Value is true is written as not suppressed.
            if (Kind == CheckKind.Signal)
            {
                // suppression only pertains to soft checks
                writer.WriteAttributeString(xmlIsSuppressed, XmlConvert.ToString(IsSuppressed));
            }
        }
        #endregion
        #region INotifyChange Members

        public event EventHandler<PropertyChangedEventArgs> Changed;

        protected internal void NotifyChange(string propertyName)
        {
            NotifyChange(new PropertyChangedEventArgs(propertyName));
        }

        protected internal void NotifyChange(PropertyChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        #endregion
    }
}
