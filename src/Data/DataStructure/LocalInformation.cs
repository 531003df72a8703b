/*
 * Gives the indexed-object information base a local's definition and its defined type.
 */
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal class LocalInformation : IndexedObjectInformation
    {
        private ILocalDefinition _definition;

        internal LocalInformation(ILocalDefinition definition)
        {
            this._definition = definition;
        }

        protected override IObjectDefinition MetaDefinition
        {
            get
            {
                return this._definition;
            }
        }

        protected override IBaseType DefinedType
        {
            get
            {
                // Not cached: the type is looked up by the definition's TypeName through its
                // MetaEntity on each read.
                return this._definition.MetaEntity.GetType(this._definition.TypeName);
            }
        }
    }
}
