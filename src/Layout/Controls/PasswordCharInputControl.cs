/*
 * Adds an optional password character to edit-mask input controls: the setting is stored as a
 * string property that starts empty, is read and written as an XML attribute through its string
 * form, and is written to XML only after it differs from that default.
 */
using System;

using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Controls
{
    public abstract class PasswordCharInputControl : EditMaskInputControl
    {

        internal const string PasswordCharName = "PasswordChar";

        #region Methods

        protected override void InitProperties()
        {
            base.InitProperties();

            // Registered after the base properties so it joins the same property table that
            // GetProperty reads; the empty default is explicitly allowed.
            AddProperty(PasswordCharName, new Property<string>(String.Empty) { IsEmptyAllowed = true });
        }

        #endregion Methods


        #region Properties

        [Description("Specify a password char to hide the text that is entered in the control")]
        public Property<string> PasswordChar { get { return GetProperty(PasswordCharName) as Property<string>; } }

        [XmlAttribute(AttributeName = PasswordCharName)]
        public string PasswordCharProperty
        {
            get { return ((Property<string>)GetProperty(PasswordCharName)).ToString(); }
            set { ((Property<string>)GetProperty(PasswordCharName)).SetValue(value); }
        }
        /// <summary>
        /// Returns false while the value is still the empty default, so the attribute is omitted.
        /// </summary>
        public virtual bool ShouldSerializePasswordCharProperty() { return !PasswordChar.HasDefaultValue; }
        
        public string GetPasswordChar()
        {
            // Returns the raw stored value cast to string, unlike PasswordCharProperty, which
            // returns the property's string form.
            return (string)((Property<string>)(GetProperty(PasswordCharName))).Value;
        }



        #endregion Properties
    }
}
