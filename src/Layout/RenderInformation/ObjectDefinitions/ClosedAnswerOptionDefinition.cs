/*
 * Abstract base for the answer options of a field, keyed by name. The option's text is stored in
 * the role text collection under the role that each subclass returns as DefaultRole. Reading Text
 * copies that role's elements into a new TextDefinition. Writing Text copies elements into the
 * existing role entry, or into a new entry that is then added. Text itself is never serialized;
 * role texts are serialized when at least one exists.
 */
using System;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
	public abstract class ClosedAnswerOptionDefinition : ObjectDefinition, IIdentifiableObject, IName, ITextDefinition, IHasRoleTextDefinitions
	{
        #region Private fields
        private RoleTextDefinitionCollection _roleTexts;
        #endregion

		[XmlIgnore()]
		public abstract FieldDefinition Parent { get; internal set; }

		[XmlAttribute()]
		public abstract string Name { get; set; }
		#region Constructors
		protected ClosedAnswerOptionDefinition()
		{
            this._roleTexts = new RoleTextDefinitionCollection();
		}
		#endregion

		#region ITextDefinition
		public virtual TextDefinition Text
		{
			get
			{
				// Each read returns a new object, so editing it leaves the stored role text
				// unchanged; if the default role is absent, the text is empty.
				TextDefinition text = new TextDefinition();
                int i = this.RoleTexts.IndexOf(this.DefaultRole);
				if (i >= 0)
				{
					DatamodelDefinition.CopyElements(this.RoleTexts[i].Elements, text);
				}
				return text;
			}
			set
			{
				// A null or element-free value is ignored, so setting Text can never clear the
				// default role text.
				if (value != null && value.Elements.Count > 0)
				{
					int i = RoleTexts.IndexOf(this.DefaultRole);
					RoleTextDefinition role;
					if (i >= 0)
					{
						role = RoleTexts[i];
					}
					else
					{
						role = new RoleTextDefinition();
						role.Role = this.DefaultRole;
					}
					DatamodelDefinition.CopyElements(value.Elements, role);
					// Only a newly created role needs adding, because an existing one is already
					// in the collection.
					if (i < 0)
					{
						RoleTexts.Add(role);
					}
				}
			}
		}
		public bool ShouldSerializeText()
		{
			return false;
		}

        public string FieldName
        {
            // Parent must be set before this is read.
            get { return this.Parent.Name; }
        }

		#endregion

		#region IIdentifiableObject
		[DisallowInExpression()]
		public string Key { get { return this.Name; } }
		public void SetKey(string value)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region IHasRoleTextDefinitions

		protected abstract string DefaultRole { get; }

		public virtual RoleTextDefinitionCollection RoleTexts
		{
			get { return this._roleTexts; }
		}
		public bool ShouldSerializeRoleTexts()
		{
			return this.RoleTexts.Count > 0;
		}
		[AllowInExpression()]
		public bool HasRoleText(string role)
		{
			return !string.IsNullOrEmpty(role) && this.RoleTexts.IndexOf(role) >= 0;
		}

		[AllowInExpression()]
		public BaseTextDefinition GetRoleText(string role)
		{
			int index = this.RoleTexts.IndexOf(role);
			if (index >= 0)
			{
				return this.RoleTexts[index];
			}
			return null;
		}
		#endregion
	}
}
