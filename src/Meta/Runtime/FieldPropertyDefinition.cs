using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime
{
  /// <summary>
  /// Describes the definition of a field property.
  /// </summary>
  internal class FieldPropertyDefinition : ObjectDefinition, IIdentifiableObject, IFieldPropertyDefinition
  {
    /// <summary>
    /// Name of xml attribute holding the data kind for this field.
    /// </summary>
    private const string xmlDataKind = "DataKind";

    /// <summary>
    /// Name of the xml element that stores a fieldproperty definition.
    /// </summary>
    private const String xmlElementName = "FieldPropertyDefinition";

    /// <summary>
    /// Stores the DataKind of this field.
    /// </summary>
    private FieldPropertyDataKind _dataKind;

    /// <summary>
    /// Null when no type name was read or set; WriteXmlElements then writes no type element.
    /// </summary>
    private BaseTypeName _typeName;

    #region Construction & Initialization

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldPropertyDefinition"/> class.
    /// </summary>
    internal FieldPropertyDefinition()
    {
    }

  	#endregion Construction & Initialization

  	protected override string XmlStartElementName
  	{
  		get { return xmlElementName; }
  	}

  	protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      writer.WriteAttributeString(xmlDataKind, Enum.GetName(typeof (FieldPropertyDataKind), DataKind));
    }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
			// Throws when the DataKind attribute is missing or holds an unknown name.
			DataKind = (FieldPropertyDataKind)Enum.Parse(typeof(FieldPropertyDataKind), reader.GetAttribute(xmlDataKind));
    }

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			if (_typeName != null)
				_typeName.WriteXml(writer);
		}

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);
			TypeName = BaseTypeName.ReadTypeName(reader);
		}

		#region IIDCARSFieldPropertyDefinition Members

    /// <summary>
    /// Gets the DataKind.
    /// </summary>
    /// <value>The DataKind.</value>
    public FieldPropertyDataKind DataKind
    {
      get { return _dataKind; }
			internal set { _dataKind = value; }
    }

	  /// <summary>
	  /// Gets the type.
	  /// </summary>
	  /// <value>The type.</value>
	  public virtual IBaseTypeName TypeName
	  {
			// Only BaseTypeName instances are kept; any other IBaseTypeName implementation is
			// stored as null.
			internal set { _typeName = value as BaseTypeName; }
			get { return _typeName; }
	  }

  	#endregion IIDCARSFieldPropertyDefinition Members

    internal static FieldPropertyDefinition FieldPropertyDefinitionAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlElementName))
      {
        return new FieldPropertyDefinition();
      }
      return null;
    }

    internal bool IsRelevant(ChecksumKind kind)
    {
      return IsRelevant(kind, DataKind);
    }

    /// <summary>
    /// A data checksum counts only persistent field properties; every other checksum kind counts
    /// all of them.
    /// </summary>
    internal static bool IsRelevant(ChecksumKind kind, FieldPropertyDataKind fieldKind)
    {
      return kind != ChecksumKind.Data || fieldKind == FieldPropertyDataKind.Persistent;
    }

    /// <summary>
    /// A local type is looked up and adds its full definition to the checksum; a type from
    /// elsewhere adds only through its type name. The prepared meta entity passed in is preferred
    /// for the lookup over the owning one.
    /// </summary>
    public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      if (IsRelevant(kind))
      {
        checksum.Next(Name);
	      var typeName = TypeName as BaseTypeName;
				if (typeName != null && typeName.IsLocalTypeName(MetaEntity))
	      {
		      IUpdateChecksum updateChecksum = ((hasSpecialAnswers as IBasePreparedMetaEntity) ?? MetaEntity).GetType(TypeName) as IUpdateChecksum;
		      if (updateChecksum != null)
		      {
			      updateChecksum.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
		      }
	      }
	      else if (typeName != null)
	      {
		      typeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
	      }
      }
    }    

    /// <summary>
    /// Gets the object structure.
    /// </summary>
    /// <value>The object structure.</value>
    public override ObjectStructure ObjectStructure
    {
      get { return ObjectStructure.FieldProperty; }
    }
  }
}
