/*
 * Routing variant of an array field whose element fields are built through DataFactory, so each
 * element is a route-aware field.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// ArrayField class which implements an array backed field allocation and also implements all IRoutableField interface methods
    /// </summary>
    public class RouteArrayField : ArrayField, IRouteArrayField
    {
        protected internal RouteArrayField(string parentName, IFieldInformation definition, IArrayType unfoldedType, string atomicName)
            : base(parentName, definition, unfoldedType, atomicName)
        { 
        }

        protected internal RouteArrayField(string parentName, IFieldDefinition definition, IArrayType unfoldedType): base(parentName, definition, unfoldedType)
        { 
        }
        
        protected internal override Field CreateField()
        {
            // DataFactory.CreateField switches on the member type's structure, giving
            // RouteArrayField, RouteBlockField or RouteDataField elements, and throws
            // ArgumentException for any other structure.
            return DataFactory.CreateField(this.ParentName, Definition.GetItemInformation() as IFieldInformation, this.MemberType, this.LocalName);
        }
    }
}
