using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Switches the interview to the layout set group named by LayoutSetGroupName. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetLayoutSetGroupAction : Action
    {
        #region Properties

        internal const string LayoutSetGroupNameName = "LayoutSetGroupName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetLayoutSetGroup;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(LayoutSetGroupNameName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> LayoutSetGroupName
        {
            get
            {
                return GetProperty(LayoutSetGroupNameName, true) as Property<string>;
            }
        }

        /// <summary>
        /// LayoutSetGroupName for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = LayoutSetGroupNameName)]
        public string LayoutSetGroupNameProperty
        {
            get { return LayoutSetGroupName.ToString(); }
            set { LayoutSetGroupName.SetValue(value); }
        }

        public virtual bool ShouldSerializeLayoutSetGroupNameProperty()
        {
            return !LayoutSetGroupName.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetLayoutSetGroup(LayoutSetGroupName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = LayoutSetGroupName.ToString();
            if (LayoutSetGroupName.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetLayoutSetGroup({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                LayoutSetGroupName.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetLayoutSetGroupAction dest = target as SetLayoutSetGroupAction;
            if (dest != null)
                dest.LayoutSetGroupName.SetValue(LayoutSetGroupName.ToString());
        }
    }
}
