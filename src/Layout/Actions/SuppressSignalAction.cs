using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Suppresses the signal of one check, named by CheckName. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SuppressSignalAction : Action
    {
        #region Properties

        internal const string CheckNameName = "CheckName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SuppressSignal;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(CheckNameName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> CheckName
        {
            get
            {
                return GetProperty(CheckNameName, true) as Property<string>;
            }
        }

        /// <summary>
        /// CheckName for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = CheckNameName)]
        public string CheckNameProperty
        {
            get { return CheckName.ToString(); }
            set { CheckName.SetValue(value); }
        }

        public virtual bool ShouldSerializeCheckNameProperty()
        {
            return !CheckName.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SuppressSignal(CheckName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = CheckName.ToString();
            if (CheckName.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SuppressSignal({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                CheckName.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SuppressSignalAction dest = target as SuppressSignalAction;
            if (dest != null)
                dest.CheckName.SetValue(CheckName.ToString());
        }
    }
}
