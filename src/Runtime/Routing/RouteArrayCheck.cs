/*
 * Routing variant of an array check: element checks it creates are again routing checks, either
 * nested RouteArrayCheck instances or RouteBaseCheck instances tied to the owning RouteDataBlock.
 */
using System;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.Routing
{
    internal class RouteArrayCheck : ArrayCheck
    {
        protected internal RouteArrayCheck(string parentName, ICheckDefinition definition, int? preceedingBaseCheckCount)
            : base(parentName, definition, preceedingBaseCheckCount)
        {
        }

        protected internal RouteArrayCheck(string parentName, ICheckInformation definition, int? preceedingBaseCheckCount, string atomicName)
            : base(parentName, definition, preceedingBaseCheckCount, atomicName)
        {
        }

        protected internal override Check CreateCheck()
        {
            ICheckInformation definition = Definition.GetItemInformation() as ICheckInformation;
            // The item type picks the result: an array of arrays recurses one level deeper with
            // the same parent and atomic name, and any other item type ends the recursion with a
            // base check.
            if (definition.TypeName.TypeStructure == TypeStructure.Array)
               return new RouteArrayCheck(this.ParentName, definition, this.GetItemPreceedingBaseCheckCount(), this.AtomicName);
            else
               return new RouteBaseCheck(this.ParentName, definition, this.GetItemPreceedingBaseCheckCount(), this.AtomicName, this.Parent as RouteDataBlock);
        }
}
}
