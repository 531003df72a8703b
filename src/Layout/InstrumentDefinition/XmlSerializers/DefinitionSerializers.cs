using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.XmlSerializers
{
	/// <summary>
	/// The XmlSerializer of the streamed page definitions. It is made once and then shared,
	/// because making one is slow; the app makes it ahead on a worker thread for that reason.
	/// </summary>
	public static class PageDefinitionSerializer
	{
		private static XmlSerializer _serializer;

		public static XmlSerializer GetXmlSerializer()
		{
			return _serializer ?? (_serializer = new XmlSerializer(typeof(PageDefinition)));
		}
	}

	/// <summary>
	/// The XmlSerializer of the streamed custom page definitions, made once and then shared.
	/// </summary>
	public static class CustomPageDefinitionSerializer
	{
		private static XmlSerializer _serializer;

		public static XmlSerializer GetXmlSerializer()
		{
			return _serializer ?? (_serializer = new XmlSerializer(typeof(CustomPageDefinition)));
		}
	}

	/// <summary>
	/// The XmlSerializer of the streamed datamodel definition, made once and then shared.
	/// </summary>
	public static class DatamodelDefinitionSerializer
	{
		private static XmlSerializer _serializer;

		public static XmlSerializer GetXmlSerializer()
		{
			return _serializer ?? (_serializer = new XmlSerializer(typeof(DatamodelDefinition)));
		}
	}
}
