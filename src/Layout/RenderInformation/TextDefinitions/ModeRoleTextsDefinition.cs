/*
 * Groups the role text definitions that apply to one mode. Mode is serialized as an XML attribute
 * and also serves as the identity key in identifiable collections, and SetKey throws
 * NotSupportedException, so the key can change only by setting Mode.
 */
using PritaNor.Blaise.Shared.Collections;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderInformation.TextDefinitions
{
    public class ModeRoleTextsDefinition : IIdentifiableObject
    {
        private RoleTextDefinitionCollection  _roleTexts;

        public ModeRoleTextsDefinition()
        {
            _roleTexts = new RoleTextDefinitionCollection();
        }

        /// <summary>
        /// Gets or sets the mode the role texts apply to
        /// </summary>
        [XmlAttribute()]
        public string Mode
        {
            get;
            set;
        }

        public string Key
        {
            // The key follows Mode, so changing Mode also changes the key.
            get { return this.Mode; }
        }

        public void SetKey(string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Role texts for the mode
        /// </summary>
        public RoleTextDefinitionCollection RoleTexts
        {
            get
            {
                return _roleTexts;
            }
        }

    }
}
