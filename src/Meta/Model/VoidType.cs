/*
 * Meta-model type for the absence of a value: it reports the Void structure and says it is not a
 * value type.
 */
namespace PritaNor.Blaise.Meta.Model
{
    internal class VoidType : BlaiseType
    {
        internal VoidType()
        {
        }

        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Void; }
        }

        public override bool IsValueType
        {
            get { return false; }
        }
    }
}
