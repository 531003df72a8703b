using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Shows the custom page of the kind named by PageKindName. The name may be a plain value or an expression; an
    /// explicit value is quoted when written to script.
    /// </summary>
    public class ShowCustomPageAction : Action
    {
        #region Properties

        internal const string PageKindNameName = "PageKindName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.ShowCustomPage;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(PageKindNameName, new Property<string>(string.Empty)
            {
                IsStyleable = false
            });
        }

        public Property<string> PageKindName
        {
            get
            {
                return GetProperty(PageKindNameName, true) as Property<string>;
            }
        }

        /// <summary>
        /// PageKindName for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = PageKindNameName)]
        public string PageKindNameProperty
        {
            get { return PageKindName.ToString(); }
            set { PageKindName.SetValue(value); }
        }

        public virtual bool ShouldSerializePageKindNameProperty()
        {
            return !PageKindName.HasDefaultValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: ShowCustomPage(PageKindName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string value = PageKindName.ToString();
            if (PageKindName.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("ShowCustomPage({0})", value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; any other count than one changes nothing.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                PageKindName.SetValue(parameters[0]);
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            ShowCustomPageAction dest = target as ShowCustomPageAction;
            if (dest != null)
                dest.PageKindName.SetValue(PageKindName.ToString());
        }
    }
}
