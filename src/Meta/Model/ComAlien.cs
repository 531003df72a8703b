/*
 * COM-kind alien holding a ProgID and a method name, written as attributes after the base Kind.
 * Both start empty and the setters ignore null, so neither is ever null.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal class ComAlien : Alien, IComAlien
	{
		public override AlienKind Kind
		{
			get { return AlienKind.COM; }
		}

		internal ComAlien()
		{
			_progID = string.Empty;
			_methodName = string.Empty;
		}

		public string ProgID
		{
			get { return _progID; }
			set
			{
				if (value != null)
				{
					_progID = value;
				}
			}
		}

		public string MethodName
		{
			get { return _methodName; }
			set
			{
				if (value != null)
				{
					_methodName = value;
				}
			}
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			// Both attributes are written even when they are empty strings.
			writer.WriteAttributeString(XmlProgIDName, ProgID);
			writer.WriteAttributeString(XmlMethodName, MethodName);
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// This goes through the setters, so a null from GetAttribute keeps the current value
			// instead of storing null.
			ProgID = XmlMetaConvert.GetAttribute(reader, XmlProgIDName);
			MethodName = XmlMetaConvert.GetAttribute(reader, XmlMethodName);
		}

		private string _progID;
		private string _methodName;

		private const string XmlProgIDName = "ProgID";
		private const string XmlMethodName = "Method";
	}
}
