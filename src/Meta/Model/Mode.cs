/*
 * A named data model mode that owns one role texts collection, kept in slot 0 of the inherited
 * child list. XML reading and writing pass that collection through with the flag true, and
 * validation checks it as child 0.
 */
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Model
{
	using Identification;
	
	internal class Mode : NamedMetaObject, IMode
	{
		#region Constructor

		internal Mode()
		{
			this.InitChildren();

			// InitChildren must run first, since this setter writes into _children at index 0.
			roleTextsCollection = new RoleTextsCollection(RoleTextsOwner.Mode);
		}
		#endregion

		private RoleTextsCollection roleTextsCollection {
			get { return this._children.GetItem(0) as RoleTextsCollection; }
			set { this._children.SetItem(0, value); }
		}

		public IRoleTextsCollection RoleTextsCollection {
			get { return this.roleTextsCollection; }
		}

		#region ReadWrite Xml
		
		private const string XmlElementName = "Mode";

		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}
		
		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);		
		}	
		
		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
  			base.WriteXmlElements(writer, settings);
			roleTextsCollection.WriteXml(writer, settings, true);
		}
		
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
		    // The non-short-circuit | makes the role texts be read even when the base read returns
		    // false; the result is true if either read returns true.
		    return base.ReadXmlElements(reader) | roleTextsCollection.ReadXml(reader, true);
		}
		
		#endregion

		#region Check
		public override void Validate()
		{
			base.Validate();
			ValidateChild(this.RoleTextsCollection, "RoleTextsCollection", 0);
		}
		#endregion 
	}
}
