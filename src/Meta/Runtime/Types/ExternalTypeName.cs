/*
 * Names a user type from another datamodel by holding the datamodel name and the inner user type
 * name. The datamodel name travels as an attribute and the inner name as element content. The type
 * structure comes from the inner name. The checksum adds the datamodel name before the inner
 * name's own part.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class ExternalTypeName : BaseTypeName, IExternalTypeName
	{
		#region ITypeName Members

		public override TypeNameStructure TypeNameStructure
		{
			get
			{
				return TypeNameStructure.External;
			}
		}

		public override TypeStructure TypeStructure
		{
			get
			{
                return this.TypeName.TypeStructure;
			}
		}

		#endregion


		#region IExternalTypeName Members

		private const String XmlDatamodelName = "DatamodelName";
		private String _datamodelName;

		public string DatamodelName
		{
			get
			{
				return this._datamodelName;
			}
			internal set
			{
				this._datamodelName = value;
			}
		}

        private UserTypeName _typeName;

        public IUserTypeName TypeName
        {
            get
            {
                return this._typeName;
            }
            internal set
            {
                // A value that is not a UserTypeName is stored as null.
                this._typeName = value as UserTypeName;
            }
        }

		#endregion

		#region Model serialization/deserialization methods
		protected override void ReadXmlAttributes(XmlReader reader)
		{
			// Only the datamodel name is read here; the base attribute reader is not called.
			this.DatamodelName = reader.GetAttribute(XmlDatamodelName);
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
			writer.WriteAttributeString(XmlDatamodelName, this.DatamodelName);
		}

	    protected override void ReadXmlElements(XmlReader reader)
	    {
	        base.ReadXmlElements(reader);
            // A type name read here that is not a UserTypeName leaves _typeName null.
            this._typeName = BaseTypeName.ReadTypeName(reader) as UserTypeName;
	    }

	    protected override void WriteXmlElements(XmlWriter writer)
	    {
	        base.WriteXmlElements(writer);
            this._typeName.WriteXml(writer);
	    }

	    #endregion

		#region IUpdateChecksum Members

		internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
		{
			base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
		    // The datamodel name goes into the checksum, so the result depends on which datamodel
		    // the type comes from as well as on the type name.
		    checksum.Next(this.DatamodelName);
			this._typeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
 		}

		#endregion
	}
}
