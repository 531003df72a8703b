/*
 * Keeps three settings of a toggle action, the control name, the root ID and the value used when
 * hiding, each registered once in InitProperties and reached by name through GetProperty. The XML
 * attributes, the script text from ToString and the parsing in SetParameters all read and write
 * those same stored properties, so the three paths stay in step. ShouldSerialize methods leave an
 * attribute out while it holds its default, and CopyTo moves all three values into another toggle
 * action.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Shows a hidden control or hides a shown one. The control is named within the control
    /// tree given by RootID; hiding uses InvisibleValue (Hidden keeps the control's space).
    /// </summary>
    public class ToggleVisibilityAction : Action
    {
        #region Properties

        internal const string ControlNameName = "ControlName";
        internal const string RootIDName = "RootID";
        internal const string InvisibleValueName = "InvisibleValue";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.ToggleVisibility;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ControlNameName, new Property<string>(string.Empty) { IsStyleable = false });
            AddProperty(RootIDName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = false });
            // Hidden is the default here, and ShouldSerializeInvisibleValueProperty compares
            // against Hidden, so the two must change together or a default value would be written
            // to XML.
            AddProperty(InvisibleValueName, new Property<Visibility>(Visibility.Hidden) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        public Property<string> ControlName
        {
            get { return GetProperty(ControlNameName, true) as Property<string>; }
        }

        public Property<string> RootID
        {
            get { return GetProperty(RootIDName, true) as Property<string>; }
        }

        public Property<Visibility> InvisibleValue
        {
            get { return GetProperty(InvisibleValueName, true) as Property<Visibility>; }
        }

        [XmlAttribute(AttributeName = ControlNameName)]
        public string ControlNameProperty
        {
            // The control name goes through its string form, so an expression round-trips through
            // XML as text, just as a plain value does.
            get { return ControlName.ToString(); }
            set { ControlName.SetValue(value); }
        }

        public virtual bool ShouldSerializeControlNameProperty()
        {
            return !ControlName.HasDefaultValue;
        }

        [XmlAttribute(AttributeName = RootIDName)]
        public string RootIDProperty
        {
            get { return RootID.TypedValue; }
            // The root ID is always stored as an explicit typed value, never as an expression,
            // which is why its getter can read TypedValue directly.
            set { RootID.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeRootIDProperty()
        {
            // An empty or null root ID leaves the attribute out, and on reading it back the
            // property keeps its empty default.
            return !string.IsNullOrEmpty(RootIDProperty);
        }

        [XmlAttribute(AttributeName = InvisibleValueName)]
        public Visibility InvisibleValueProperty
        {
            get { return InvisibleValue.TypedValue; }
            set { InvisibleValue.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeInvisibleValueProperty()
        {
            return InvisibleValue.TypedValue != Visibility.Hidden;
        }

        public string GetRootID()
        {
            return RootID.TypedValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form:
        /// ToggleVisibility(ControlName,RootID,InvisibleValue)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string controlName = ControlName.ToString();
            // Only an explicit name is quoted; an expression is written bare so that it is
            // evaluated.
            if (ControlName.UseExplicit)
                controlName = ActionsEventHandler.SetQuotes(controlName);
            // The root ID is quoted in every case, and the invisible value is written as its enum
            // name, which Enum.Parse in SetParameters reads back.
            return string.Format("ToggleVisibility({0},{1},{2})", controlName, ActionsEventHandler.SetQuotes(RootIDProperty), InvisibleValue.TypedValue);
        }

        /// <summary>
        /// Sets the Action's parameters from script; the root and the invisible value may be left
        /// out.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            // An empty list changes nothing; parameters after the third are ignored.
            if (parameters.Count >= 1)
            {
                ControlName.SetValue(parameters[0]);
                if (parameters.Count >= 2)
                    RootID.SetTypedExplicit(parameters[1]);
                if (parameters.Count >= 3)
                    InvisibleValue.SetTypedExplicit((Visibility)Enum.Parse(typeof(Visibility), parameters[2], true));
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            ToggleVisibilityAction dest = target as ToggleVisibilityAction;
            if (dest != null)
            {
                // As in the XML accessors, the name is copied through its string form, while the
                // root and the invisible value are copied as typed explicit values.
                dest.ControlName.SetValue(ControlName.ToString());
                dest.RootID.SetTypedExplicit(RootID.TypedValue);
                dest.InvisibleValue.SetTypedExplicit(InvisibleValue.TypedValue);
            }
        }
    }
}
