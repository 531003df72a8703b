using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;
using DV = PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Navigation action that moves to a named field. The name may be a plain value or an
    /// expression, and an explicit value is quoted when written to script.
    /// </summary>
    public class GotoFieldAction : Action
    {
        #region Properties

        internal const string FieldNameName = "FieldName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.GotoField;
            }
        }

        #endregion

        protected override void InitProperties()
        {
           base.InitProperties();

            // The default is an empty string, so an action with no field set reports
            // HasDefaultValue and its attribute is left out of the XML.
            AddProperty(FieldNameName, new Property<string>(string.Empty)
            {
               IsStyleable = false, IsConditionalValueAllowed = true, PropertyEditor=PropertyEditor.DataField
            });
        }

        /// <summary>
        /// FieldName. Designer Property
        /// </summary>
        public Property<string> FieldName
        {
            get
            {
                return GetProperty(FieldNameName, true) as Property<string>;
            }
        }

        #region FieldName

        /// <summary>
        /// FieldName Name for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = FieldNameName)]
        public string FieldNameProperty
        {
            // The XML attribute round-trips through the property's string form, so a conditional
            // or expression value survives save and load.
            get { return FieldName.ToString(); }
            set { FieldName.SetValue(value); }
        }

        /// <summary>
        /// ShouldSerializeFieldNameProperty()
        /// </summary>
        public virtual bool ShouldSerializeFieldNameProperty()
        {
            return !FieldName.HasDefaultValue;
        }

        #endregion

        /// <summary>
        /// Get Name of field
        /// </summary>
        /// <returns>FieldName</returns>
        public string GetFieldName()
        {
            return FieldName.TypedValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: GotoField(FieldName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
           // Only an explicit value is quoted. An expression is written bare so that the script
           // evaluates it instead of reading it as a literal name.
           string fieldName=FieldName.ToString();

            {
                if (FieldName.UseExplicit)
                {
                    fieldName=ActionsEventHandler.SetQuotes(fieldName);
                }
            }

            return string.Format("GotoField({0})", fieldName);
        }

        /// <summary>
        /// Sets the Action's parameters from script
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public override void SetParameters(List<string> parameters)
        {
            // Any other parameter count leaves the current field name unchanged rather than
            // failing.
            if (parameters.Count == 1)
            {
                FieldName.SetValue(parameters[0]);
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        /// <param name="target">Target for the copy</param>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);

            GotoFieldAction dest = target as GotoFieldAction;
            if (dest != null)
            {
                // Copying goes through the string form, so the target gets the same explicit or
                // expression setting.
                dest.FieldName.SetValue(FieldName.ToString());
            }
        }
    }

}
