/*
 * Holds one member type in child slot 0. The member type is written inside a MemberType element
 * and read back through MetaFactory. Setting the member type, or setting the definitions context,
 * passes the current context on to the member. Validation checks the member under child index 0.
 */
using PritaNor.Blaise.API.Meta;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Defines the base for composed types.
	/// </summary>

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T")]
	public abstract class ComposedType : BlaiseType, IComposedType
	{
		private const string XmlMemberTypeName = "MemberType";


		#region children

		protected virtual BlaiseType memberType
		{
			get { return this._children.GetItem (0) as BlaiseType;}
			set { this._children.SetItem (0, value);}
		}

		#endregion

		#region XML file stuff

		protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlElements(writer, settings);
			if (memberType != null)
			{
				writer.WriteStartElement(XmlMemberTypeName);
				memberType.WriteXml(writer, settings);
				writer.WriteEndElement();
			}
		}


		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
		}


		/// <summary>
		/// Returns true only when a MemberType element is present; otherwise the member type stays
		/// unchanged. A factory result that is not a BlaiseType is stored as null.
		/// </summary>
		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			bool result = false;
			base.ReadXmlElements(reader);

			if (reader.IsStartElement(XmlMemberTypeName))
			{
				result = true;
				reader.ReadStartElement();
				memberType = MetaFactory.ReadBlaiseType(reader, false) as BlaiseType;
				reader.ReadEndElement();
			}
			return result;
		}
		#endregion 

		#region IComposedType Members

		public virtual IBlaiseType MemberType
		{
			get {return memberType ;}
			// Any value that is not a BlaiseType is stored as null, and no context is passed on.
			set 
			{ 
				this.memberType = value as BlaiseType; 
				if (memberType != null)
					memberType.SetDefinitionsContext(DefinitionsContext);
			}
		}

		#endregion

		public override void SetDefinitionsContext(IDefinitionsContext value)
		{
			base.SetDefinitionsContext(value);
			if (MemberType != null)
				memberType.SetDefinitionsContext(value);
		}

		protected ComposedType():base()
		{
			InitChildren();
		}

		internal override void Validate(bool skipTexts)
		{
			base.Validate(skipTexts);
		    ValidateChild (this.memberType, XmlMemberTypeName, 0, skipTexts);
		}
	}
}
