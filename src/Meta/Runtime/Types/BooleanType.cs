/*
 * Marks the Boolean built-in type. Only its structure value is supplied here; serialization and
 * checksum behaviour are inherited.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using System.Diagnostics.CodeAnalysis;
    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// This type represents the Boolean type.
    /// </summary>
    internal class BooleanType : SimpleType
    {
        public override TypeStructure TypeStructure
        {
            [ExcludeFromCodeCoverage]
            get { return TypeStructure.Boolean; }
        }
    }
}
