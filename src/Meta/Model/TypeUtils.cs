/*
 * Static helpers for type objects. Unfold swaps a Name-structured type for whatever its INameType
 * resolves to and passes every other type through unchanged. IndexCount gives the number of
 * elements in a bounded index type. ContainsBlockType checks whether a type, or the member type of
 * an array at any depth of nesting, names a block.
 */
using PritaNor.Blaise.Runtime;

namespace PritaNor.Blaise.Meta.Model
{
    public static class TypeUtils
    {
        /// <summary>
        /// Casts the result back to BlaiseType; if the unfolded result is an IBlaiseType that is
        /// not a BlaiseType, the as-cast yields null.
        /// </summary>
        internal static BlaiseType Unfold(BlaiseType value)
        {
            return Unfold((IBlaiseType) value) as BlaiseType;
        }

        public static IBlaiseType Unfold(IBlaiseType value)
        {
            if (value != null)
            {
                TypeStructure ts = value.TypeStructure;
                // Only Name types are replaced; a null argument gives null.
                switch (ts)
                {
                    case TypeStructure.Name:
                        {
                            return ((INameType) value).Unfold();
                        }
                    default:
                        {
                            return value;
                        }
                }
            }
            return null;
        }

        public static int IndexCount(IBlaiseType t)
        {
            int result = 0;
            if (t == null)
                return result;
            if (t.IsIndexType)
            {
                var indexType = (IIndexType) t;
                // An index type with no MaxIndex counts as 0, as does a null or non-index type;
                // for MinIndex 1 and MaxIndex 5 the count is 5 + 1 - 1 = 5.
                if (indexType.MaxIndex.HasValue)
                    result = indexType.MaxIndex.Value + 1 - indexType.MinIndex;
            }
            return result;
        }

        public static bool ContainsBlockType(IBlaiseType t)
        {
            TypeStructure ts;
            if (t != null)
            {
                ts = t.TypeStructure;
                // A Name type is checked directly, without unfolding. An array recurses into its
                // member type, so an array of arrays of a named block gives true. Every other
                // structure, or null, gives false.
                switch (ts)
                {
                    case TypeStructure.Name:
                        {
                            return ((INameType) t).BlockType != null;
                        }
                    case TypeStructure.Array:
                        {
                            return ContainsBlockType(((IArrayType) t).MemberType);
                        }
                }
            }
            return false;
        }
    }
}
