using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
	#region ManipulaAlien
	
	/// <summary>
	/// An alien pointing at a procedure in a Manipula code file.
	/// </summary>
	internal class ManipulaAlien : Alien, IManipulaAlien
	{
		private string _fileName;
		private string _procedureName;

		private const string XmlFileNameName = "FileName";
		private const string XmlProcedureName = "Method";

		#region Properties
		public override AlienKind Kind
		{
			get
			{
				return AlienKind.Manipula;
			}
		}
		#endregion Properties

		internal ManipulaAlien()
		{
			_fileName = string.Empty;
			_procedureName = string.Empty;
		}
		#region IManipulaAlien implementation
		
		/// <summary>
		/// Gets or sets the file name of the manipula code file.
		/// </summary>
		/// <value>The file name of the manipula code file.</value>
		public string FileName
		{
			get
			{
				return _fileName;
			}
			set
			{
				// Null is ignored, so FileName and ProcedureName are never null and can be written
				// as attributes directly.
				if ( value != null )
					_fileName = value;
			}
		}

		/// <summary>
		/// Gets or sets the procedure name in the manipula code file.
		/// </summary>
		/// <value>The procedure name in the manipula code file.</value>
		public string ProcedureName
		{
			get
			{
				return _procedureName;
			}
			set
			{
				if ( value != null )
					_procedureName = value;
			}
		}

		#endregion IManipulaAlien implementation

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlFileNameName, FileName);
			writer.WriteAttributeString(XmlProcedureName, ProcedureName);
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes(reader);
			// Assigning through the properties means a null result leaves the current value
			// unchanged.
			FileName = XmlMetaConvert.GetAttribute(reader, XmlFileNameName);
			ProcedureName = XmlMetaConvert.GetAttribute(reader, XmlProcedureName);
		}

	}
	#endregion ManipulaAlien
}
