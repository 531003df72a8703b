using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Switches the interview to the data entry settings named by DataEntrySettings. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetDataEntrySettingsAction : Action
    {
        #region Properties

        internal const string DataEntrySettingsName = "DataEntrySettings";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetDataEntrySettings;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(DataEntrySettingsName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> DataEntrySettings
        {
            get
            {
                return GetProperty(DataEntrySettingsName, true) as Property<string>;
            }
        }

        /// <summary>
        /// DataEntrySettings for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = DataEntrySettingsName)]
        public string DataEntrySettingsProperty
        {
            get { return DataEntrySettings.ToString(); }
            set { DataEntrySettings.SetValue(value); }
        }

        public virtual bool ShouldSerializeDataEntrySettingsProperty()
        {
            return !DataEntrySettings.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetDataEntrySettings(DataEntrySettings)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = DataEntrySettings.ToString();
            if (DataEntrySettings.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetDataEntrySettings({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                DataEntrySettings.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetDataEntrySettingsAction dest = target as SetDataEntrySettingsAction;
            if (dest != null)
                dest.DataEntrySettings.SetValue(DataEntrySettings.ToString());
        }
    }
}
