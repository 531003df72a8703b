using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Switches the interview to the style named by StyleName. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetStyleAction : Action
    {
        #region Properties

        internal const string StyleNameName = "StyleName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetStyle;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(StyleNameName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> StyleName
        {
            get
            {
                return GetProperty(StyleNameName, true) as Property<string>;
            }
        }

        /// <summary>
        /// StyleName for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = StyleNameName)]
        public string StyleNameProperty
        {
            get { return StyleName.ToString(); }
            set { StyleName.SetValue(value); }
        }

        public virtual bool ShouldSerializeStyleNameProperty()
        {
            return !StyleName.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetStyle(StyleName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = StyleName.ToString();
            if (StyleName.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetStyle({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                StyleName.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetStyleAction dest = target as SetStyleAction;
            if (dest != null)
                dest.StyleName.SetValue(StyleName.ToString());
        }
    }
}
