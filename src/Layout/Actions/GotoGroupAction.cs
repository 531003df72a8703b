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
    /// Navigation action that moves to a named group. It writes, reads and copies its single name
    /// the same way as the field action.
    /// </summary>
    public class GotoGroupAction : Action
    {
        #region Properties

        internal const string GroupNameName = "GroupName";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.GotoGroup;
            }
        }

        #endregion

        protected override void InitProperties()
        {
           base.InitProperties();

            // An empty default keeps an unset group name out of the XML through HasDefaultValue.
            AddProperty(GroupNameName, new Property<string>(string.Empty)
            {
               IsStyleable = false, IsConditionalValueAllowed = true, PropertyEditor=PropertyEditor.DataGroup
            });
        }

        /// <summary>
        /// GroupName. Designer Property
        /// </summary>
        public Property<string> GroupName
        {
            get
            {
                return GetProperty(GroupNameName, true) as Property<string>;
            }
        }

        #region GroupName

        /// <summary>
        /// GroupName Name for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = GroupNameName)]
        public string GroupNameProperty
        {
            // Uses the string form, so an expression value survives an XML round trip.
            get { return GroupName.ToString(); }
            set { GroupName.SetValue(value); }
        }

        /// <summary>
        /// Indicates whether the GroupName has to be serialized
        /// </summary>
        public virtual bool ShouldSerializeFieldNameProperty()
        {
            return !GroupName.HasDefaultValue;
        }

        #endregion

        /// <summary>
        /// Get Name of group
        /// </summary>
        /// <returns>GroupName</returns>
        public string GetGroupName()
        {
            return GroupName.TypedValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: GotoGroup(GroupName)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
           string groupName=GroupName.ToString();

            {
                // Only an explicit name is quoted. An expression stays bare so the script
                // evaluates it.
                if (GroupName.UseExplicit)
                {
                    groupName=ActionsEventHandler.SetQuotes(groupName);
                }
            }

            return string.Format("GotoGroup({0})", groupName);
        }

        /// <summary>
        /// Sets the Action's parameters from script
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public override void SetParameters(List<string> parameters)
        {
            // A call with any count other than one keeps the existing group name.
            if (parameters.Count == 1)
            {
                GroupName.SetValue(parameters[0]);
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        /// <param name="target">Target for the copy</param>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);

            GotoGroupAction dest = target as GotoGroupAction;
            if (dest != null)
            {
                // Copying via the string form carries over whether the value is explicit or an
                // expression.
                dest.GroupName.SetValue(GroupName.ToString());
            }
        }
    }

}
