/*
 * Internal contract for collections that step between children, returning the child after or
 * before the given current child.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
namespace PritaNor.Blaise.Meta.Model
{
    internal interface IMetaObjectCollection
    {
        IMetaObject NextChild(IMetaObject current);
        IMetaObject PreviousChild(IMetaObject current);
    }
}
