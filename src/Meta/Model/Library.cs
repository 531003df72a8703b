/*
 * Represents a library entity whose texts, definitions and roles sit at slots 0, 2 and 3 of the
 * inherited children list, reached through private properties that read and write those slots. The
 * constructor fills the slots and links the texts to the definitions. Validate, WriteXmlElements
 * and ReadXmlElements let the base class go first, then visit the children in slot order.
 */
using System.Xml;

using PritaNor.Blaise.Meta.Identification;


namespace PritaNor.Blaise.Meta.Model
{
internal class Library : MetaEntity, ILibrary
{
	#region Read and write

	internal const string XmlElementName = "Library";

	protected internal override string XmlStartElementName
	{
		get { return XmlElementName; }
	}

	/// <summary>
	/// Returns whether the reader is on a Library start element; when it is not and the element is
	/// required, XmlReader.ReadStartElement is called so that it throws an XmlException rather than
	/// returning false.
	/// </summary>
	protected internal static bool ReadStartElement(XmlReader reader, bool isOptional)
	{
		bool ok = reader.IsStartElement(XmlElementName);
		if (!ok && !isOptional)
		{
			reader.ReadStartElement(XmlElementName);
		}
		return ok;
	}
	#endregion
	internal Library() : base()
	{
		texts = new TextCollection();
		// Definitions in a library are limited to the Type structure.
		definitions = new MetaDefinitionCollection(new DefinitionStructure[]{ DefinitionStructure.Type });

		// Texts resolve names against the library's own definitions, so the definitions collection
		// must be created before this call.
		texts.SetDefinitionsContext(definitions);
		roles = new RoleCollection();
	}

	#region Implement abstract properties & methods
	public override ITextCollection Texts
	{
		get { return texts; }
	}
	public override IRoleCollection Roles
	{
		get { return roles; }
	}
	public override void Validate()
	{
		base.Validate();
		// The numbers passed match the children slots, so each error is reported against the right
		// child.
		ValidateChild(Texts, "Texts", 0);

		ValidateChild(Definitions, "Definitions", 2);
		ValidateChild(roles, "Roles", 3);

		// Validate all children and set status of self.
		_isValidated = true;
	}
	#endregion
	#region ILibrary Members
	public IMetaDefinitionCollection Definitions
	{
		get { return definitions; }
	}
	#endregion
	#region properties Texts, Languages, Definitions, Roles, children
	protected TextCollection texts
	{
		get { return _children.GetItem(0) as TextCollection; }
		set { _children.SetItem(0, value); }
	}

	private MetaDefinitionCollection definitions
	{
		get { return _children.GetItem(2) as MetaDefinitionCollection; }
		set { _children.SetItem(2, value); }
	}
	private RoleCollection roles
	{
		get { return _children.GetItem(3) as RoleCollection; }
		set { _children.SetItem(3, value); }
	}
	#endregion
	protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
	{
		base.WriteXmlElements(writer, settings);
		texts.WriteXml(writer, settings, true);
		languages.WriteXml(writer, settings, true);
		definitions.WriteXml(writer, settings, true);
		roles.WriteXml(writer, settings, true);
	}
	protected internal override bool ReadXmlElements(XmlReader reader)
	{
		// Clears the validated flag because content that has just been read has not been checked
		// yet.
		_isValidated = false;
		base.ReadXmlElements(reader);
		texts.ReadXml(reader, true);
		languages.ReadXml(reader, true);
		definitions.ReadXml(reader, true);
		roles.ReadXml(reader, true);
		return true;
	}
	public override MetaEntityStructure EntityStructure
	{
		get { return MetaEntityStructure.Library; }
	}
}
}
