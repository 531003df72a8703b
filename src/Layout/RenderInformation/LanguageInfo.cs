using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;
namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// One available interview language; Name is matched case-insensitively by LayoutModelState.
    /// </summary>
    public class LanguageInfo : ObjectDefinition, IDataObject, IName
    {
        /// <summary>
        /// Name of the language (for example, English). This name is unique within the set of languages.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
        public string Description { get; set; }
        public string CultureID { get; set; }
        public bool IsLeftToRight { get; set; }
        /// <summary>
        /// Mapped language name (for example, Current (en)). This name is used at the server.
        /// </summary>
        [XmlAttribute]
        public string MappedLanguage { get; set; }
        public override ObjectDefinitionKind Kind
        {
            get { return ObjectDefinitionKind.Language; }
        }

        /// <summary>
        /// Explicit implementation keeps the data kind separate from the object definition kind
        /// returned by Kind.
        /// </summary>
        DataKind IDataObject.Kind
        {
            get { return DataKind.LanguageInfo; }
        }
    }
}
