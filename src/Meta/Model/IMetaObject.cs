/*
 * Contract for a node in the meta model tree. Each node exposes its owner, first child, children
 * and neighbouring siblings for navigation. It also gives its definitions context, its main
 * context and its validation state, and can be written as XML through IXmlSerializable.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
    public interface IMetaObject : INodeIdObject, IXmlSerializable
    {
        IDefinitionsContext DefinitionsContext
        {
            get;
        }
        IMetaObject FirstChild
        {
            get;
        }
        IChildren Children
        {
            get;
        }
        IMainContext MainContext
        {
            get;
        }
        IMetaObject Owner
        {
            get;
        }
        IMetaObject Predecessor
        {
            get;
        }
        IMetaObject Successor
        {
            get;
        }
        bool IsWellDefined
        {
            get;
        }
        IList<IValidationError> ValidationErrors
        {
            get;
        }

        /// <summary>
        /// Overload of IXmlSerializable's WriteXml that also takes document settings for the
        /// output.
        /// </summary>
        void WriteXml(XmlWriter writer, IDocumentSettings settings);
    }
}
