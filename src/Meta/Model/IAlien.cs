using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Enumerators;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// The kind of external class an alien describes.
    /// </summary>
    public enum AlienKind
    {
        COM = 1,
        Manipula = 2,
        WcfService = 3
    }
    /// <summary>
    /// <para>Provides an interface to the IAlien class. It is a container for information about an external (non-Blaise) class.</para>
    /// <para>Classes which are created 'outside', completely in another application, to be called from Blaise are specifiedby the IAlien interface.</para>
    /// </summary>
    public  interface IAlien : IMetaObject, IXmlSerializable
    {
        /// <summary>
        /// Tells which kind of external class this alien refers to.
        /// </summary>
        AlienKind Kind{ get; }
    }
}
