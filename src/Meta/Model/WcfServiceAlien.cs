/*
 * Stands for the WCF service kind of alien. Its one working member is the explicitly implemented
 * IAlien.Kind, which returns AlienKind.WcfService. Every IMetaObject, INodeIdObject and
 * IXmlSerializable member is implemented explicitly and throws NotSupportedException, so the
 * object has no owner, siblings, children, validation data, node id or XML form.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    public class WcfServiceAlien : IAlien
    {
        #region Implementation of IAlien

        /// <summary>
        /// Because the implementation is explicit, the kind can be read only through an IAlien
        /// reference.
        /// </summary>
        AlienKind IAlien.Kind
        {
            get { return AlienKind.WcfService; }
        }

        #endregion

        #region Implementation of IMetaObject

        /// <summary>
        /// Code that walks or validates meta objects generically gets NotSupportedException here
        /// and from every member below. Telling this object apart by its kind before touching these
        /// members avoids that.
        /// </summary>
        bool IMetaObject.IsWellDefined
        {
            get { throw new NotSupportedException(); }
        }

        IList<IValidationError> IMetaObject.ValidationErrors
        {
            get { throw new NotSupportedException(); }
        }

        IDefinitionsContext IMetaObject.DefinitionsContext
        {
            get { throw new NotSupportedException(); }
        }

        IMainContext IMetaObject.MainContext
        {
            get { throw new NotSupportedException(); }
        }

        IMetaObject IMetaObject.Owner
        {
            get { throw new NotSupportedException(); }
        }

        IMetaObject IMetaObject.Successor
        {
            get { throw new NotSupportedException(); }
        }

        IMetaObject IMetaObject.Predecessor
        {
            get { throw new NotSupportedException(); }
        }

        IMetaObject IMetaObject.FirstChild
        {
            get { throw new NotSupportedException(); }
        }

        IChildren IMetaObject.Children
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Writing the meta tree to XML fails at this object, the same as the IXmlSerializable
        /// methods below.
        /// </summary>
        void IMetaObject.WriteXml(XmlWriter writer, IDocumentSettings settings)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Implementation of INodeIdObject

        INodeId INodeIdObject.NodeId
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Implementation of IXmlSerializable

        /// <summary>
        /// Any serializer going through IXmlSerializable gets NotSupportedException from GetSchema,
        /// ReadXml and WriteXml alike.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            throw new NotSupportedException();
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
