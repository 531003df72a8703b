/*
 * Named data object of kind Dummy with an empty key, whose expression status is set to Erroneous
 * when it is constructed.
 */
using System;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Data.DataStructure
{
    class DummyNamedObject : NamedDataObject
    {
        internal DummyNamedObject()
        {
            this.ExpressionStatus =  ExpressionStatus.Erroneous;
        }

        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.Dummy; }
        }

        public override string Key
        {
            get { return String.Empty; }
        }
    }
}
