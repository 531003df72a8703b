using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Switches the interview to the layout set named by LayoutSetName. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetLayoutSetAction : Action
    {
        #region Properties

        internal const string LayoutSetNameName = "LayoutSetName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetLayoutSet;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(LayoutSetNameName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> LayoutSetName
        {
            get
            {
                return GetProperty(LayoutSetNameName, true) as Property<string>;
            }
        }

        /// <summary>
        /// LayoutSetName for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = LayoutSetNameName)]
        public string LayoutSetNameProperty
        {
            get { return LayoutSetName.ToString(); }
            set { LayoutSetName.SetValue(value); }
        }

        public virtual bool ShouldSerializeLayoutSetNameProperty()
        {
            return !LayoutSetName.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetLayoutSet(LayoutSetName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = LayoutSetName.ToString();
            if (LayoutSetName.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetLayoutSet({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                LayoutSetName.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetLayoutSetAction dest = target as SetLayoutSetAction;
            if (dest != null)
                dest.LayoutSetName.SetValue(LayoutSetName.ToString());
        }
    }
}
