using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Switches the interview to the language named by Language. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class SetLanguageAction : Action
    {
        #region Properties

        internal const string LanguageName = "Language";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetLanguage;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(LanguageName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> Language
        {
            get
            {
                return GetProperty(LanguageName, true) as Property<string>;
            }
        }

        /// <summary>
        /// Language for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = LanguageName)]
        public string LanguageProperty
        {
            get { return Language.ToString(); }
            set { Language.SetValue(value); }
        }

        public virtual bool ShouldSerializeLanguageProperty()
        {
            return !Language.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetLanguage(Language)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = Language.ToString();
            if (Language.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetLanguage({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                Language.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetLanguageAction dest = target as SetLanguageAction;
            if (dest != null)
                dest.Language.SetValue(Language.ToString());
        }
    }
}
